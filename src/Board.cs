/*
 * Runs an 8x8 food grid ringed by four walls of animal posts. It turns a post tap into an eating
 * wave, scoring and a new powerup, and it drives idle hints, mask fades and a pulsing timer glow.
 * SetupBoard must run before anything that walks posts or masks, since both stay empty until then.
 * A tap goes from PostPressed through grid.SetupEating and LightPath into AddWave; each arriving
 * animal then calls AnimalReachedDestination, and RemoveWave drops the wave once it reports
 * finished. Hint timers advance only while ExtrasDone holds, and ResetHints rewinds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Board:GUIView
{
	public SnackAttack level;
	public AnimalType[] animalChoices;
	public Grid grid;
	/// <summary>
	/// Indexed as posts[wall][index]; after SetupBoard each of the four walls holds eight posts.
	/// </summary>
	public Post[][] posts;
	/// <summary>
	/// Parallel to posts: masks[w][i] lies under posts[w][i] and is faded in while that post is
	/// masked.
	/// </summary>
	public ImageView[][] masks;
	
	public const float HINT_ANIMAL_DELAY = 2.5f;
	public const float HINT_POWERUP_DELAY = 6.5f;
	/// <summary>
	/// Live eating waves; wavesCounter only grows and supplies the id of the next wave, so a board
	/// never reuses a wave id.
	/// </summary>
	public List<Wave> waves;
	public int wavesCounter;
	public GUIView wavesHolder;
	/// <summary>
	/// Live squadrons, looked up by id the same way as waves.
	/// </summary>
	public List<Squadron> squadrons;
	public int squadronsCounter;
	public GUIView squadronsHolder;
	/// <summary>
	/// Seconds of idle time counted toward each hint; a hint fires once, when its timer first
	/// reaches its delay.
	/// </summary>
	public float hintAnimalTimer, hintPowerupTimer;
	public CellView hintAnimalGlow, hintSecondGlow, hintPowerupGlow;
	public GUIView timerHighlights;
	public const float PULSATE_MIN_ALPHA = 0.5f;
	public const float PULSATE_MAX_ALPHA = 1.0f;
	public const float PULSATE_DURATION = 0.6f;
	/// <summary>
	/// Read by TweenCallback_Pulsate to choose between alternating and winding down.
	/// </summary>
	public bool pulsating;
//--------------------------------------------------------------------------------------------------
	public Board () : this(null,new Rect()){
		
	}
//--------------------------------------------------------------------------------------------------
	public Board(SnackAttack _level, Rect _frame){
		level = _level;
		Frame = _frame;
		ClipSubviews = false;
		
		// Only the outer arrays are allocated here; SetupBoard fills each wall.
		posts = new Post[4][];
		
		timerHighlights = new GUIView();
		// The four glow strips form a frame: top at the origin, right below the top's right end,
		// left below its left end, bottom below the top plus right heights.
		timerHighlights.Frame = ZoneModel.GetHighlight(FTModel.Player.zone);
		timerHighlights.HandlesEvents = false;
		timerHighlights.Alpha = 0;
		
		ImageView midTop = new ImageView(GUIImage.Load("image.board_glow_" +FTModel.Player.zone.ToString().ToLower()+"_top"));
		timerHighlights.AddSubview(midTop);
		ImageView midRight = new ImageView(GUIImage.Load("image.board_glow_" +FTModel.Player.zone.ToString().ToLower()+"_right"));
		// E.g. a 400x20 top and a 20x360 right put the right strip at (380,20), the left at (0,20)
		// and the bottom at (0,380).
		midRight.Origin = new Vector2(midTop.Width-midRight.Width,midTop.Height);
		timerHighlights.AddSubview(midRight);
		ImageView midBottom = new ImageView(GUIImage.Load("image.board_glow_" +FTModel.Player.zone.ToString().ToLower()+"_bottom"));
		midBottom.Origin = new Vector2(0,midTop.Height+midRight.Height);
		timerHighlights.AddSubview(midBottom);
		ImageView midLeft = new ImageView(GUIImage.Load("image.board_glow_" +FTModel.Player.zone.ToString().ToLower()+"_left"));
		midLeft.Origin = new Vector2(0,midTop.Height);
		timerHighlights.AddSubview(midLeft);
		
		// Added first, so it draws beneath the grid and the wave and squadron holders added after
		// it.
		AddSubview(timerHighlights);
		
		pulsating = false;
		
		masks = new ImageView[4][];
		waves = new List<Wave>();
		wavesCounter = 0;
		squadrons = new List<Squadron>();
		squadronsCounter = 0;
		
		// The order of AddSubview sets the drawing order: grid under waves, waves under squadrons.
		grid = new Grid(this);
		AddSubview(grid);
		wavesHolder = new GUIView();
		AddSubview(wavesHolder);
		squadronsHolder = new GUIView();
		AddSubview(squadronsHolder);
		hintAnimalTimer = 0;
		hintPowerupTimer = 0;
		
	}
//--------------------------------------------------------------------------------------------------
	public static float FOOD_FADE_DISTANCE = 158.3919f;
	public static float FOOD_FADE_DURATION = 0.5f;
	
	public void SetupBoard(AnimalType[] _animals, FoodType[] _foods){
		animalChoices = _animals;
		
		// Posts from an earlier setup are detached and cleared so that repeat calls don't stack
		// views.
		for(int i=0;i<4;i++){
			if(posts[i]!=null){
				for(int j=0;j<posts[i].Length;j++){
					if(posts[i][j]!=null){
						posts[i][j].RemoveFromSuperview();
						posts[i][j] = null;
					}
				}
				posts[i] = null;
			}
		}
		
		// Animals are dealt round-robin, the index carrying across walls with one extra skip after
		// wall 1. With three animals wall 0 gets 0,1,2,0,1,2,0,1; wall 1 starts at 2 and leaves
		// the index at 1; the skip makes wall 2 start at 2.
		int goThroughAnimals = 0;
		for(int i=0;i<4;i++){
			posts[i] = new Post[ i%2 != 0 ? 8 : 8];
			for(int j=0;j<posts[i].Length;j++){
				AnimalType animalType = animalChoices[ Util.GetRand(animalChoices.Length)];
				animalType = animalChoices[goThroughAnimals];
				goThroughAnimals++;
				if(goThroughAnimals == animalChoices.Length){
					goThroughAnimals = 0;
				}
				posts[i][j] = new Post(this,animalType,i,j);
				AddSubview(posts[i][j]);
			}
			if(i==1){
				goThroughAnimals++;
				if(goThroughAnimals == animalChoices.Length){
					goThroughAnimals = 0;
				}
			}
		}
		for(int i=0;i<4;i++){
			// Mask arrays are kept across setups, so the null check below finds and removes masks
			// from an earlier setup.
			if(masks[i] == null) masks[i] = new ImageView[ i%2 != 0 ? 8 : 8];
				
			for(int j=0;j<posts[i].Length;j++){
				if(masks[i][j]!=null){
					masks[i][j].RemoveFromSuperview();
					masks[i][j] = null;
				}
				// Each mask copies its post's frame and starts transparent; inserting it below the
				// post keeps it behind the post's animation.
				masks[i][j] = new ImageView(posts[i][j].Frame, GUIImage.Load("mask"));
				masks[i][j].Alpha = 0;
				masks[i][j].IsKeyResponder = false;
				AddSubviewBelowSubview(masks[i][j],posts[i][j]);
			}
		}
		// Posts and masks were added above the holders, so the squadrons are raised back to the
		// top.
		SendSubviewToFront(squadronsHolder);
		
		grid.SetupGrid(_foods);
	}
//--------------------------------------------------------------------------------------------------
	public Wave GetWave(int wave){
		// Linear search by wave id; null when no live wave has that id, e.g. after RemoveWave.
		Wave ret = null;
		for(int i=0;i<waves.Count && ret == null;i++){
			if(waves[i].wave == wave){
				ret = waves[i];
			}
		}
		return ret;
	}
//--------------------------------------------------------------------------------------------------
	public void AddWave(int wave, Post post, Dir orientation,List<Vector2> foodNodes, int row, int column){
		// Does nothing if a wave with this id exists. A masked post's wave uses its mask type,
		// which PostPressed sets to the eaten food's type; an unmasked post uses its own type. The
		// combo is registered with the wave's animal count, whether the post was masked and the
		// live wave count including this wave.
		Wave currentWave = GetWave(wave);
		if(currentWave == null){
			AnimalType animalType = post.maskType != AnimalType.DEBUG ? post.maskType : post.type; 
			currentWave = new Wave(this, post,wave, animalType, orientation,row,column,foodNodes);
			wavesHolder.AddSubview(currentWave);
			waves.Add(currentWave);
			level.RegisterCombo(currentWave.animals.Count, animalType, !(post.maskType == AnimalType.DEBUG),waves.Count);
			level.CommentOnWave(currentWave.animals.Count);
			wavesCounter++;
		}
	}
//--------------------------------------------------------------------------------------------------
	public void RemoveWave(int wave){
		// Unfinished waves are kept, which keeps ExtrasDone false. On removal a masked post is
		// unmasked unless the player has the SHAPER badge, its state returns to DEFAULT, and the
		// underlays under the post and under each animal's cell are stopped.
		Wave currentWave = GetWave(wave);
		if(currentWave!=null){
			if(currentWave.IsFinished()){
				Post post = currentWave.post;
				if(post.maskType!=AnimalType.DEBUG && FTModel.Player.badge != BadgeType.SHAPER){
					MaskOff(post);
				}
				post.tsm.State = PostState.DEFAULT;
				post.underlay.Stop();
				foreach(Animal a in currentWave.animals){
					grid.underlays[a.row,a.column].Stop();
				}
				waves.Remove(currentWave);
				wavesHolder.RemoveSubview(currentWave);
			}
		}
	}
//--------------------------------------------------------------------------------------------------
	public Squadron GetSquadron(int id){
		for(int i=0;i<squadrons.Count;i++){
			if(squadrons[i].id == id){
				return squadrons[i];
			}
		}
		return null;
	}
//--------------------------------------------------------------------------------------------------
	public Squadron AddSquadron(int id){
		// Returns the live squadron with this id if there is one; otherwise a new one is built
		// with squadronsCounter as its id rather than the argument.
		Squadron ret = GetSquadron(id);
		if(ret == null){
			ret = new Squadron(this,squadronsCounter);
			squadronsHolder.AddSubview(ret);
			squadrons.Add(ret);
			squadronsCounter++;
		}
		return ret;
	}
//--------------------------------------------------------------------------------------------------
	public void RemoveSquadron(int id){
		Squadron squadron = GetSquadron(id);
		if(squadron!=null){
			if(squadron.IsFinished()){
				squadrons.Remove(squadron);
				squadronsHolder.RemoveSubview(squadron);
			}
		}
	}
//--------------------------------------------------------------------------------------------------
	public bool ExtrasDone(){
		// True when every wave and squadron is finished, including when both lists are empty.
		for(int i=0;i<waves.Count;i++){
			if(!waves[i].IsFinished()){
				return false;
			}
		}
		for(int i=0;i<squadrons.Count;i++){
			if(!squadrons[i].IsFinished()){
				return false;
			}
		}
		return true;
	}
//--------------------------------------------------------------------------------------------------
	public Food GetFoodForPost(Post post){
		// Takes the grid cell beside the post: row 0 for wall 0, column 7 for wall 1, row 7 for
		// wall 2, column 0 for wall 3, at the post's index. Any other wall gives null.
		Food food = null;
		switch(post.wall){
		case 0:
			food = grid.foods[0,post.index];
			break;
		case 1:
			food = grid.foods[post.index,7];
			break;
		case 2:
			food = grid.foods[7,post.index];
			break;
		case 3:
			food = grid.foods[post.index,0];
			break;
		}
		return food;
	}
	
//--------------------------------------------------------------------------------------------------
	public void PostPressed(Post post){
		// Maps the post to its adjacent cell, the eating direction and a start cell one step
		// outside the grid. E.g. wall 1, index 3 gives cell (3,7), direction LEFT and start (3,8).
		int startRow = -1, startColumn = -1;
		int row = -1, column = -1;
		Dir direction = Dir.UP;
		switch(post.wall){
		case 0:
			row = 0;
			column = post.index;
			direction = Dir.DOWN;
			startRow = row-1;
			startColumn = column;
			break;
		case 1:
			row = post.index;
			column = 7;
			startRow = row;
			startColumn = column+1;
			direction = Dir.LEFT;
			break;
		case 2:
			row = 7;
			column = post.index;
			startRow = row+1;
			startColumn = column;
			direction = Dir.UP;
			break;
		case 3:
			row = post.index;
			column = 0;
			startRow = row;
			startColumn = column-1;
			direction = Dir.RIGHT;
			break;
		}
		
		// A tap only succeeds when the adjacent food is edible and FoodMatch accepts it.
		if(grid.foods[row,column].Edible() && FoodMatch(post,grid.foods[row,column])){
			level.FinalTouch();
			level.combosSides[post.wall]++;
			// For rookies who haven't completed GETTING_STARTED, an idle comment of priority
			// 100003 or 100004 is dismissed by a successful tap.
			if(FTModel.Player.badge == BadgeType.ROOKIE && !FTModel.Player.IsGoalCompleted(GoalID.GETTING_STARTED) && this.level.comment != null && this.level.comment.tsm.State == BaseState.IDLE){
                if(this.level.comment.priority == 100003 || this.level.comment.priority == 100004){
                    this.level.comment.Exit();
                }
            }
			
			// Hint uses are only counted for rookies, who are shown the hints; a tap can match both
			// glows and count twice.
			if(FTModel.Player.badge == BadgeType.ROOKIE){
				if(hintAnimalGlow!=null && hintAnimalGlow.Matches(post)){
					level.hintUses++;
				}
				if(hintSecondGlow!=null && hintSecondGlow.Matches(post)){
					level.hintUses++;
				}
			}
			// While a priority 100006 comment shows, only glows on this post are stopped;
			// otherwise null stops both animal glows.
			RemoveAnimalHint(level.comment!=null && level.comment.priority == 100006 ? post : null);
			// A masked post takes the eaten food's type, so both the wave and the sound follow
			// what was eaten.
			if(post.maskType != AnimalType.DEBUG){
				post.maskType = (AnimalType) grid.foods[row,column].type;
				Audio.PlaySound(AnimalModel.GetSound(post.maskType));
			}else{
				Audio.PlaySound(AnimalModel.GetSound(post.type));
			}
			
			post.tsm.State = PostState.PRESSED;
			// Without the SHAPER badge, a successful tap unmasks every available masked post.
			if(FTModel.Player.badge != BadgeType.SHAPER){
				PowerupMask(false,post.wall);
			}
			// wavesCounter is the id for both the eaten cells and the wave; AddWave increments it,
			// so it must run after SetupEating. Underlays light toward the post, the opposite of
			// the eating direction.
			List<Vector2> nodes = grid.SetupEating(wavesCounter,direction,row,column);
			LightPath(nodes,Util.GetOppositeDir(direction),row,column);
			AddWave(wavesCounter,post,direction,nodes,startRow,startColumn);
		}else{
			// A powerup cell gets its own message, and a mismatch gets the animal's wrong-food
			// message. An inedible but matching cell only plays the sound and the sad animation.
			Audio.PlaySound(SFX.CANNOT_EAT);
			post.animation.ChangeAnim(Anim.SAD_SINGLE);
			if(grid.foods[row,column].type == FoodType.POWERUP){
				level.AddComment("Powerups are tapped, not eaten!",100000);
			}else if(!FoodMatch(post,grid.foods[row,column])){
				level.AddComment(AnimalModel.GetWrongFood(post.type),100000);
			}
		}
	}

//--------------------------------------------------------------------------------------------------
	public void AnimalReachedDestination(Animal animal){
		// Called as each animal arrives. Rookies get 15 extra per animal. The FINISHER badge adds
		// 2500 on the last animal only if the badge was used. The bonus is also added to the wave
		// total.
		animal.tsm.State = AnimalState.EATING;
		Food food = grid.foods[animal.row,animal.column];
		// The food is turned to face back toward the post the wave came from.
		food.direction = Util.GetOppositeDir(GetWave(animal.wave).direction);
		int points = animal.points;
		int pwrOver = GetWave(animal.wave).animals.Count;
		
		switch(FTModel.Player.badge){
		case BadgeType.ROOKIE:
			points+=15;
			GetWave(animal.wave).pointsTotal+=15;
			break;
		case BadgeType.FINISHER:
			if(level.badgeUsed && animal.lastAnimal){
				points+=2500;
				GetWave(animal.wave).pointsTotal+=2500;
			}
			break;
		}
		level.AddPoints(points);

		level.RegisterAnimal(animal.type);
		Audio.PlaySound(SFX.EAT,animal.pitch);
		Audio.PlaySound(SFX.ANIMAL_CHOMP);
		
		// The last animal turns the food into a powerup sized by the wave's animal count and pops
		// up the wave total, 0.5 s late if gold points were added; other animals only mark the
		// food as being eaten.
		if(animal.lastAnimal){
			int totalPoints = GetWave(animal.wave).pointsTotal;
			
			float delay = food.AddGoldPoints(Const.VECTOR_ZERO) ? 0.5f : 0.0f;
			
			food.MakePowerup(pwrOver);
			
			PopupType popType = PopupView.GetPointsSize(totalPoints);
			level.AddSubviewBelowSubview(new PopupView(popType,Origin+animal.position+Const.HALF_TILE,delay,totalPoints.ToString(),Color.white,food.powerup == PowerupType.DEBUG),level.scoreView);	
		}else{
			food.tsm.State = FoodState.BEING_EATEN;
		}
	}
//--------------------------------------------------------------------------------------------------
	public bool FoodMatch(Post post, Food food){
		// A post matches its own animal's food; a masked post also matches any food except a
		// powerup.
		return AnimalModel.GetFoodType(post.type) == food.type ||(post.maskType != AnimalType.DEBUG && food.type != FoodType.POWERUP);
	}
//--------------------------------------------------------------------------------------------------
	public bool FoodMatch(Animal animal, Food food){
		// Animals match only their own food type; masks play no part here.
		return AnimalModel.GetFoodType(animal.type) == food.type;
	}
//--------------------------------------------------------------------------------------------------
	public void PhasePosts(Pol polarity, float delay, bool reset){
		//animating posts in/out
		Post post;
		// Each post moves by its wall's offset from GetPostOffset.
		for(int i=0;i<4;i++){
			for(int j=0;j<posts[i].Length;j++){
				post = posts[i][j];
				PhasePost(post,polarity,delay,reset,GetPostOffset(i));
			}
		}
	}
	
	/// <summary>
	/// A 32-unit step along the axis facing the wall: y-32 for wall 0, x+32 for 1, y+32 for 2, x-32
	/// for 3.
	/// </summary>
	public Vector2 GetPostOffset ( int wall ) {
		Vector2 offset = Const.VECTOR_ZERO;
		switch ( wall ) {
		case 0:
			offset.y-=32f;
			break;
		case 1:
			offset.x+=32f;
			break;
		case 2:
			offset.y+=32f;
			break;
		case 3:
			offset.x-=32f;
			break;
		}
		return offset;
	}
	
	/// <summary>
	/// Phasing in with reset jumps the post out by the offset and phases it back to where it was.
	/// Without reset it phases inward from its current spot; phasing out moves it outward. E.g. a
	/// wall 1 post at x=500 jumps to 532 and returns to 500.
	/// </summary>
	public void PhasePost(Post post, Pol polarity, float delay, bool reset, Vector2 offset){
		Vector2 location = post.Origin;
		// The delay is queued on the tweener before the Phase motion.
		post.Tweener.Wait(delay);
		if(polarity == Pol.POSITIVE){
			if(reset){
				post.Origin = new Vector2(post.X+offset.x,post.Y+offset.y);
			}else{
				location = new Vector2(post.X-offset.x,post.Y-offset.y);
			}
			post.Phase(polarity,location);
		}else{
			location = new Vector2(post.X+offset.x,post.Y+offset.y);
			post.Phase(polarity, location);
		}
	}
//--------------------------------------------------------------------------------------------------
	public void PhaseFoods(Pol polarity, float delay){
		//animating foods in/out
		Food food;
		// Foods scale to 1 or 0 in a ripple from Grid.CENTRE, the extra delay growing with
		// distance up to FOOD_FADE_DISTANCE. E.g. a food at half that distance waits 0.5/1.75 ≈
		// 0.29 s more, one at or past it ≈ 0.57 s; each scale lasts ≈ 0.29 s.
		float distance;
		float foodDelay;
		Vector2 scale = polarity == Pol.POSITIVE ? Const.VECTOR_ONE : Const.VECTOR_ZERO;
		for(int i=0;i<8; i++){
			for(int j=0;j<8; j++){
				food = grid.foods[i,j];
				// Flagged foods keep their scale while phasing out.
				if(polarity == Pol.POSITIVE || food.tsm.State != FoodState.FLAGGED){
					distance = Vector2Aux.Magnitude(food.Center - Grid.CENTRE);
					foodDelay = Mathf.Clamp01(distance/FOOD_FADE_DISTANCE)/(1.75f);
					food.Tweener.Wait(delay+foodDelay);
					food.Tweener.Using(Mathf.Lerp).ForDuration(FOOD_FADE_DURATION/(1.75f)).ScaleTo(scale).Tween();
				}
			}
		}
	}
//--------------------------------------------------------------------------------------------------
	public void PowerupMask(bool on, int wall){
		// Turning on masks every available post; turning off unmasks only available posts that are
		// masked. Posts that aren't available are left as they are.
		Post post = null;
		for(int i=0;i<4;i++){
			for(int j=0;j<posts[i].Length;j++){
				post = posts[i][j];
				if(on && post.Available()){
					MaskOn(post);
				}else if(post.maskType!=AnimalType.DEBUG && post.Available()){
					MaskOff(post);
				}
			}
		}
	}
	
	/// <summary>
	/// True only when every post is unmasked and its animation is at full alpha, so a MaskOff fade
	/// still in progress counts as not done.
	/// </summary>
	public bool MasksDone(){
		Post post = null;
		for(int i=0;i<4;i++){
			for(int j=0;j<posts[i].Length;j++){
				post = posts[i][j];
				if(post.animation.Alpha != 1 || post.maskType != AnimalType.DEBUG){
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// DOG marks a masked post and DEBUG an unmasked one; the animation and mask cross-fade over
	/// 0.75 s.
	/// </summary>
	public void MaskOn(Post tmpPost){
		tmpPost.maskType = AnimalType.DOG;
		tmpPost.animation.Tweener.ForDuration(0.75f).Using(Interpolation.linear).FadeTo(0).Tween();
		masks[tmpPost.wall][tmpPost.index].Tweener.ForDuration(0.75f).Using(Interpolation.linear).FadeTo(1).Tween();
	}
	
	public void MaskOff(Post tmpPost){
		tmpPost.maskType = AnimalType.DEBUG;
		tmpPost.animation.Tweener.ForDuration(0.75f).Using(Interpolation.linear).FadeTo(1).Tween();
		masks[tmpPost.wall][tmpPost.index].Tweener.ForDuration(0.75f).Using(Interpolation.linear).FadeTo(0).Tween();
	}
	
//--------------------------------------------------------------------------------------------------
	
	public void LightPath(List<Vector2> lights, Dir startDir, int startRow, int startColumn){
		foreach(Vector2 v in lights){
			grid.foods[(int)v.x,(int)v.y].LightUnderlay(startDir,startRow,startColumn);
		}
	}

//--------------------------------------------------------------------------------------------------
	public Post GetPossibleChain( Pol polarity, int chainLimit ){
		// Checks every border cell from its post, the side columns first, then the top and bottom
		// rows. It keeps the chain under chainLimit that is longest for POSITIVE or shortest for
		// NEGATIVE, starting from 0 or int.MaxValue. Strict comparison keeps the first of equal
		// chains, and null means no cell beat the start.
		Post ret = null, post = null;
		int chainLength = 0, microChainLength = polarity == Pol.POSITIVE ? 0 : int.MaxValue;
		for(int i=0;i<8;i++){
			post = grid.GetPost(i,0);
			chainLength = GetChainLength(true,microChainLength,post, grid.foods[i,0]);
			if(chainLength<chainLimit){
				if( (polarity == Pol.POSITIVE && chainLength > microChainLength ) 
					|| (polarity == Pol.NEGATIVE && chainLength < microChainLength )){
					microChainLength = chainLength;
					ret = post;
				}
			}
			
			post = grid.GetPost(i,7);
			chainLength = GetChainLength(true,microChainLength,post, grid.foods[i,7]);
			if(chainLength<chainLimit){
				if( (polarity == Pol.POSITIVE && chainLength > microChainLength ) 
					|| (polarity == Pol.NEGATIVE && chainLength < microChainLength )){
					microChainLength = chainLength;
					ret = post;
				}
			}
		}
		for(int i=0;i<8;i++){
			post = grid.GetPost(0,i);
			chainLength = GetChainLength(true,microChainLength,post, grid.foods[0,i]);
			if(chainLength<chainLimit){
				if( (polarity == Pol.POSITIVE && chainLength > microChainLength ) 
					|| (polarity == Pol.NEGATIVE && chainLength < microChainLength )){
					microChainLength = chainLength;
					ret = post;
				}
			}
			
			post = grid.GetPost(7,i);
			chainLength = GetChainLength(true,microChainLength,post, grid.foods[7,i]);
			if(chainLength<chainLimit){
				if( (polarity == Pol.POSITIVE && chainLength > microChainLength ) 
					|| (polarity == Pol.NEGATIVE && chainLength < microChainLength )){
					microChainLength = chainLength;
					ret = post;
				}
			}
		}
		return ret;
	}
//--------------------------------------------------------------------------------------------------
	public int GetChainLength(bool mustMatch, int original, Post tmpPost, Food tmpFood){
		// Runs a trial eat from tmpFood and returns its node count; mustMatch false looks for
		// non-matching food. An ineligible cell returns original, so it can't beat the caller's
		// best. E.g. a powerup cell with original 3 returns 3.
		if(tmpFood.Edible() && tmpFood.type != FoodType.POWERUP && (mustMatch && FoodMatch(tmpPost,tmpFood) || (!mustMatch && !FoodMatch(tmpPost,tmpFood)))){
			List<Vector2> nodes = grid.SetupEating(0,Dir.DOWN,tmpFood.row,tmpFood.column);
			int ret = nodes.Count;
			foreach(Vector2 node in nodes){
				// Restoring DEFAULT state and wave -1 undoes the marking from the trial eat.
				grid.foods[(int)node.x,(int)node.y].tsm.State = FoodState.DEFAULT;
				grid.foods[(int)node.x,(int)node.y].wave=-1;
			}
			return ret;
		}
		return original;
	}
//--------------------------------------------------------------------------------------------------
	public int GetLongestCombo(){
		// The same border scan with no limit; 0 when no matching edible chain exists.
		int longestCombo = 0, currentCombo = 0;
		for(int i=0;i<8;i++){
			currentCombo = GetChainLength(true,longestCombo,grid.GetPost(i,0),grid.foods[i,0]);
			if(currentCombo>longestCombo){
				longestCombo = currentCombo;
			}
			currentCombo = GetChainLength(true,longestCombo,grid.GetPost(i,7),grid.foods[i,7]);
			if(currentCombo>longestCombo){
				longestCombo = currentCombo;
			}
		}
		for(int i=0;i<8;i++){
			currentCombo = GetChainLength(true,longestCombo,grid.GetPost(0,i),grid.foods[0,i]);
			if(currentCombo>longestCombo){
				longestCombo = currentCombo;
			}
			currentCombo = GetChainLength(true,longestCombo,grid.GetPost(7,i),grid.foods[7,i]);
			if(currentCombo>longestCombo){
				longestCombo = currentCombo;
			}
		}
		return longestCombo;
	}
	
	/// <summary>
	/// Timers run only with no live wave or squadron and with GETTING_STARTED completed or the
	/// first goal achieved. The animal hint fires at 2.5 s; the powerup hint needs a current
	/// powerup and fires at 6.5 s.
	/// </summary>
	public void UpdateHints(float delta){
		if(ExtrasDone()){
			if(FTModel.Player.IsGoalCompleted(GoalID.GETTING_STARTED) || FTModel.Player.IsGoalAchieved(FTModel.Player.goalsCurrent[0],level.goalAmounts[0],level.goalTimes[0])){
				if(hintAnimalTimer < HINT_ANIMAL_DELAY){
					hintAnimalTimer+=delta;
					if(hintAnimalTimer>=HINT_ANIMAL_DELAY){
						LightAnimal(Pol.POSITIVE,int.MaxValue);
					}
				}
				if(PowerUpper.currentPowerupsCount>0 && hintPowerupTimer < HINT_POWERUP_DELAY){
					hintPowerupTimer+=delta;
					if(hintPowerupTimer>=HINT_POWERUP_DELAY){
						LightPowerup();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A real chainLimit uses the primary glow and posts a tap comment; int.MaxValue, as
	/// UpdateHints passes, uses the second glow. A glow is only replaced once its state value is 2
	/// or more, but the found post is still returned.
	/// </summary>
	public Post LightAnimal(Pol polarity, int chainLimit ){
		Post post = GetPossibleChain(polarity,chainLimit);
		if(post!=null){
			if(chainLimit<int.MaxValue && (hintAnimalGlow == null ||  (int) hintAnimalGlow.tsm.State >=2)){
				if(hintAnimalGlow != null){
					hintAnimalGlow.Stop();
				}
				this.hintAnimalGlow = new CellView(true,true,new Vector2(post.wall,post.index));
				this.hintAnimalGlow.Start();
				post.AddSubview(hintAnimalGlow);
				// Sent to the back so the glow sits behind the post's animation.
				post.SendSubviewToBack(hintAnimalGlow);
				level.AddComment("Tap an animal to eat!",100000);
			}else if(hintSecondGlow == null ||  (int) hintSecondGlow.tsm.State >=2){
				if(hintSecondGlow != null){
					hintSecondGlow.Stop();
				}
				this.hintSecondGlow = new CellView(true,true,new Vector2(post.wall,post.index));
				this.hintSecondGlow.Start();
				post.AddSubview(hintSecondGlow);
				post.SendSubviewToBack(hintSecondGlow);
			}
		}
		return post;
	}
	
	public void LightPowerup(){
		Food food = grid.GetRandomPowerup();
		if(food!=null){
			if(hintPowerupGlow!=null){
				hintPowerupGlow.Stop();
			}
			this.hintPowerupGlow = new CellView(true,true,new Vector2(food.row,food.column));
			this.hintPowerupGlow.Start();
			food.AddSubview(hintPowerupGlow);
			food.SendSubviewToBack(hintPowerupGlow);
			level.AddComment("Tap a powerup to activate it!",100000);
		}
	}
	
	public void RemoveAnimalHint(Post target){
		// Priority 100000 is the level used by this class's hint comments, so one is dismissed
		// along with the glow.
		if(level.comment!=null && level.comment.priority == 100000){
			level.comment.Exit();
		}
		if(this.hintAnimalGlow!=null){
			if(target == null || hintAnimalGlow.Matches(target)){
				hintAnimalGlow.Stop();
			}
		}
		if(this.hintSecondGlow!=null){
			if(target == null || hintSecondGlow.Matches(target)){
				hintSecondGlow.Stop();
			}
		}
		ResetHints(true,false);
	}
	
	public void RemovePowerupHint(){
		if(level.comment!=null && level.comment.priority == 100000){
			level.comment.Exit();
		}
		if(this.hintPowerupGlow!=null){
			hintPowerupGlow.Stop();
		}
		ResetHints(false,true);
	}
	
	public void ResetHints(bool animal, bool powerup){
		// The named timer always resets; the other resets only if its hint hasn't fired. E.g. an
		// animal timer at 3.0 stays at 3.0 through RemovePowerupHint, so that hint doesn't fire
		// again.
		if(animal || (!animal && hintAnimalTimer < HINT_ANIMAL_DELAY)){
			hintAnimalTimer = 0;
		}
		if(powerup || (!powerup && hintPowerupTimer < HINT_POWERUP_DELAY)){
			hintPowerupTimer = 0;
		}
	}
	
	public void SetAnimalFaces(Anim anim, bool overwrite){
		for(int i=0;i<4;i++){
			for(int j=0;j<posts[i].Length;j++){
				// With overwrite false, only posts in IDLE_LOOP change their animation.
				if(overwrite || posts[i][j].animation.animation == Anim.IDLE_LOOP){
					posts[i][j].animation.ChangeAnim(anim);
				}
			}
		}
	}
	
	public void Pulsate(bool on){
		// Start fades from 0 to the minimum and hands control to the callback; stop only clears
		// the flag.
		if(on){
			if(!pulsating){
				pulsating = true;
				timerHighlights.Alpha = 0;
				timerHighlights.Tweener.ForDuration(PULSATE_DURATION).Using(Interpolation.linear).FadeTo(PULSATE_MIN_ALPHA).Tween(TweenCallback_Pulsate);
			}
		}else{
			pulsating = false;
		}
	}

	private void TweenCallback_Pulsate ( Tweenable obj ) {
		// While pulsating, alpha alternates between 0.5 and 1 every 0.6 s. After a stop, a fade
		// that ended at 1 steps down to 0.5, then to 0.
		if(pulsating || timerHighlights.Alpha == PULSATE_MAX_ALPHA){
			timerHighlights.Tweener.ForDuration(PULSATE_DURATION).Using(Interpolation.linear).FadeTo(timerHighlights.Alpha==PULSATE_MIN_ALPHA ? PULSATE_MAX_ALPHA : PULSATE_MIN_ALPHA).Tween(TweenCallback_Pulsate);
		}else{
			timerHighlights.Tweener.ForDuration(PULSATE_DURATION).Using(Interpolation.linear).FadeTo(0).Tween(TweenCallback_Pulsate);
		}
	}
	
	public void Print(){
		Debug.Log(this.ToString());
	}
	
	public void PrintPosts(){
		for(int i=0;i<4;i++){
			for(int j=0;j<posts[i].Length;j++){
				posts[i][j].Print();
			}
		}
	}
	
	public void PrintGlows(){
		Debug.Log("PRINTING GLOWS");
		if(this.hintAnimalGlow!=null){
			Debug.Log("Animal Glow " + hintAnimalGlow.ToString());
		}else{
			Debug.Log("Animal Glow null");
		}
		if(this.hintSecondGlow!=null){
			Debug.Log("Secondary Glow " + hintSecondGlow.ToString());
		}else{
			Debug.Log("Second Glow null");
		}
		if(this.hintPowerupGlow!=null){
			Debug.Log("Powerup Glow " + hintPowerupGlow.ToString());
		}else{
			Debug.Log("Powerup Glow null");
		}
	}
	
	public override string ToString(){
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Only the class name is written, so Print logs "Board".
		sb.Append("Board");
		return sb.ToString();
	}
}
