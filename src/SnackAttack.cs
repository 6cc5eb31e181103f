/*
 * Runs one level of the food-matching board game as a full-screen view. A TSM state machine
 * carries the level from SETUP through the intro, goals, PLAY and the badge outro states, which
 * may detour into FINAL_TOUCH or EXTRA_TIME, then PLAY_OUTRO, GOALS_OUTRO and LEVEL_OUTRO.
 * EnterState does each state's one-time work and Update does the per-frame work. The board reports
 * play through AddPoints and the Register methods, which update level stats and call CheckAllGoals
 * to turn them into progress for three goal slots. Timers and tween callbacks move the state on
 * when animations end, and the fader ends the level by switching to nextState.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives fade, comment and button callbacks as their listener, and passes itself to the board,
/// timer, score and goals views.
/// </summary>
public class SnackAttack : GUIView, WidgetFader.Listener, CommentView.Listener, ButtonListener, GUIButton.Listener
{
	/// <summary>
	/// EnterState is registered as this machine's entry delegate, so the level's flow is written as
	/// State assignments that chain through EnterState.
	/// </summary>
	public TSM<LevelState> tsm;
	/// <summary>
	/// Destination chosen by the pause and goals menus through ContextChange; DEBUG means none is
	/// chosen yet, which PauseFinish checks before fading out.
	/// </summary>
	public AppContext nextState;
	
	public WidgetFader fader;
	
	//primary dimensions
	public const int GRID_W_TILES = 8;
	public const int GRID_H_TILES = 8;
	public const int GRID_HALF_W_TILES = 4;
	public const int GRID_HALF_H_TILES = 4;
	/// <summary>
	/// Equals GRID_W_TILES * GRID_H_TILES (8 * 8); the constructor also adds it to the board's y
	/// position as a pixel offset.
	/// </summary>
	public const int GRID_TOTAL_TILES = 64;
	
	//levels, times, etc.
	public const int GRID_UPPER = 2;
	public const int GRID_LOWER = 6;
	public const int GRID_MIDDLE = 4;
	public const int ANIMAL_WALLS = 4;
	public const int CLOCK_OFFSET = 8;
	public const int SCORE_OFFSET = 12;
	public const int FRENZY_OFFSET = 17;
	/// <summary>
	/// Update takes delta / LEVEL_SPEED off levelTimer each frame, so a 0.013 s frame removes 0.01
	/// s of level time.
	/// </summary>
	public const float LEVEL_TIME = 90f;
	/// <summary>
	/// Below this many seconds the level-end ticker starts. EXTRA_TIME also waits for levelTimer to
	/// equal it exactly, which works because ten whole-second increments from 0 reach 10.0.
	/// </summary>
	public const float LEVEL_TIME_LOW = 10f;
	public const float LEVEL_SPEED = 1.3f;
	public const int ANIMAL_MULTIPLYER = 20;
	public const int BASE_FOOD_SCORE = ANIMAL_MULTIPLYER;
	public const float DELAY_POSTS_SPAWN = 0f;
	public const float CRATE_DELAY = 0.5f;
	public const float CRATE_FADE = 0.25f;
	public const float CRATE_OPENED = 1.2f;
	/// <summary>
	/// Delay before Timer_LayerCrate moves the falling crate behind a row of foods.
	/// </summary>
	public const float FOODS_LAYER_SWAP = 1.8000001f;
	/// <summary>
	/// Start scale of the intro crate shadow and end scale of the outro one; its y is 0.25 smaller
	/// than its x.
	/// </summary>
	public static Vector2 SHADOW_SCALE = new Vector2(Const.SHADOW_SCALE, Const.SHADOW_SCALE - 0.25f);
	public const float SHADOW_MIN_ALPHA = 0.375f;
	public const float SHADOW_SCALE_X = 0.5f;
	public const float SHADOW_SCALE_Y = 0.25f;
	
	/// <summary>
	/// Smoke settings for TweenCallback_CreateCrateSmoke: count, life span, drift, start spread,
	/// alpha and scale range.
	/// </summary>
	public const int SMOKE_PARTICLES = 32;
	public const float SMOKE_DURATION_MIN = 0.25f;
	public const float SMOKE_DURATION_MAX = 0.4f;
	public const float SMOKE_OFFSET_MIN_X = 0.4f;
	public const float SMOKE_OFFSET_MAX_X = 0.8f;
	public const float SMOKE_OFFSET_MIN_Y = -16f;
	public const float SMOKE_OFFSET_MAX_Y = -32f;
	public const float SMOKE_DIR_MIN_X = -64f;
	public const float SMOKE_DIR_MAX_X = 64f;
	public const float SMOKE_DIR_Y = 52f;
	public const float SMOKE_ALPHA = 0.5f;
	public const float SMOKE_MIN_SCALE = 0.5f;
	public const float SMOKE_MAX_SCALE = 2f;
	
	/// <summary>
	/// The i-th food of the intro fades in over i * 0.005 s, so food 0 appears at once and food 63
	/// takes 0.315 s.
	/// </summary>
	public const float FOOD_SPAWN_DELAY = 0.005f;
	public const float FOOD_MOVE_DURATION = 1f;
	public const float FOOD_WOBBLE_DURATION = 0.125f;
	public const float FOOD_MIN_SCALE = 0.5f;
	public const float FOOD_MAX_SCALE = 1.5f;
	public const float FOOD_Y_OFFSET = 8f;
	public const float INTRO_DURATION = 2.77f;
	
	public const float BADGE_TIME_IN = 0.75f;
	public const float BADGE_TIME_WAIT = 0.25f;
	public const float BADGE_TIME_OUT = 1.5f;
	/// <summary>
	/// 0.75 + 0.25 + 1.5 = 2.5 s; used to time the crate fade-out and the tutorial hint timer.
	/// </summary>
	public const float BADGE_TIME_TOTAL = BADGE_TIME_IN + BADGE_TIME_WAIT + BADGE_TIME_OUT;
	public const float LAST_TOUCH_DELAY = 0.875f;
	public const float PLAY_OUTRO_DURATION = 1.75f;
	public const float UI_SLIDE_DELAY = 0.075f;
	public const float UI_SLIDE_DURATION = 0.45f;
	public const int COMMENTATOR_Y = 66;
	public const int COMMENTATOR_HEIGHT = 84;
	public const int MENU_FONT_SIZE = 48;
	
	//badges and powerups, etc.
	public const int POWERUP_START = 8;
	/// <summary>
	/// Indexes into combosHigh; each slot counts combos at least that long, and TOTAL_COMBOS is the
	/// array size.
	/// </summary>
	public const int COMBOS_10 = 0;
	public const int COMBOS_15 = 1;
	public const int COMBOS_20 = 2;
	public const int COMBOS_25 = 3;
	public const int COMBOS_30 = 4;
	public const int COMBOS_35 = 5;
	public const int COMBOS_40 = 6;
	public const int TOTAL_COMBOS = 7;

	public GUIView zoneBG;
	public ButtonView menuButton;
	public SnackScore scoreView;
	public SnackTimer timerView;
	public CommentView comment;
	public Board board;

	public WinPause pauseMenu;
	public SlamView m_level_celebration;
	public SlamView m_view_new_crate;
	public ImageView m_view_crate;
	public ImageView m_view_crate_shadow;
	public GUIView m_view_in_front_of_crate;
	public GUIImage[] m_image_particle_list;
	public GUIImage m_image_box_closed;
	public GUIImage m_image_box_open;
	public WinGoals goalsMenu;
	
	/// <summary>
	/// levelTimer counts the seconds left, and the clock stands still while pauseTimer is above
	/// zero. levelSpeed is written to FTTime.timeScale on each frame of PLAY, FINAL_TOUCH and
	/// EXTRA_TIME.
	/// </summary>
	public float levelTimer, totalLevelTime, pauseTimer, levelSpeed;
	/// <summary>
	/// Marks that the badge's one-time effect has fired. JOKER and SHAPER set it when their comment
	/// enters, CLOCKER on entering BADGE_OUTRO and FINISHER through FinalTouch. It also gates the
	/// post-badge stats.
	/// </summary>
	public bool badgeUsed;
	public bool countdownStarted;
	
	/// <summary>
	/// Play time since longestCombo was last read from the board; Update refreshes it every 7.5 s.
	/// </summary>
	public float longestComboTimer;
	public int longestCombo;
	
	/// <summary>
	/// The goal arrays are indexed by slot 0 to 2. goalAmounts and goalTimes hold the slot's
	/// running progress, seeded from stored progress by SetupGoals. goalsTracker marks slots met
	/// during this level. goalFills goes to the goals menu as the previous fill.
	/// </summary>
	public float[] goalFills;
	public int[] goalAmounts;
	public int[] goalTimes;
	public bool[] goalsTracker;
	
	//Level stats
	public int score;
	public int scoreJokerBadge;
	public int scorePostBadge;
	/// <summary>
	/// Per-type counters are indexed by the enum's int value and sized one less than the enum's
	/// member count.
	/// </summary>
	public int[] animalsFed;
	public int animalsTotal;
	public int animalsTotalMasked;
	public int[] combosAnimal;
	public int[] combosHigh;
	public int combosLongest;
	/// <summary>
	/// Starts at int.MaxValue so the first combo always sets it; it stays there if no combo is
	/// made.
	/// </summary>
	public int combosShortest;
	public int combosSimultaneous;
	public int combosMasked;
	public int combosLongestMasked;
	public int combosPostBadge;
	public int combosPostLongest;
	public int combosTotal;
	public int[] combosSides;
	public int goldEaten;
	public int goldMost;
	public int[] powerupsUsed;
	public int powerupsTotal;
	public int[] powerupsUsedPostBadge;
	public int powerupsPostBadge;
	public int[] bombedFoods;
	public int bombLongest;
	public int yellowMorphs;
	public int greenMorphs;
	public int pausedFed;
	public int hintUses;
	
	/// <summary>
	/// m_time_last and m_time_accumulator measure real time with realtimeSinceStartup, so timeScale
	/// does not affect it. Only frames in PLAY with time left are added, and the total goes to
	/// FinishedLevel.
	/// </summary>
	private float m_time_last;
	private float m_time_accumulator;
	/// <summary>
	/// Effects volume saved by OpenPause before muting, restored by GainedFocus.
	/// </summary>
	static float s_prev_volume;

	public SnackAttack()
	{				
		// The delegate is set first and State is set last, so SETUP only runs after every view it
		// touches exists.
		tsm = new TSM<LevelState>();
		tsm.EnterStateDelegate = EnterState;
		
		// Starts with DEBUG, meaning no destination yet.
		ContextChange(AppContext.DEBUG);
		
		Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);

		goalFills = new float[Avatar.CURRENT_GOALS];

		zoneBG = new ImageView(new Rect(0f, 0f, Const.SCREEN_W, Const.SCREEN_H), GUIImage.Load("image.debug"));
		AddSubview(zoneBG);

		// Centres the 320-pixel board horizontally, then shifts it 64 pixels down from the
		// vertical centre; a 480-wide screen would give gridX = 80.
		float gridX = (Const.SCREEN_W - 320) / 2;
		float gridY = (Const.SCREEN_H - 320) / 2 + GRID_TOTAL_TILES;
		board = new Board(this, new Rect(gridX, gridY, 320f, 320f));
		AddSubview(board);

		//crate stuffs
		m_image_box_closed = GUIImage.Load("image.box_closed");
		m_image_box_open = GUIImage.Load("image.box_opened");
		m_view_crate_shadow = new ImageView(GUIImage.Load("shadow"));
		
		//these smoke particles are for popping boxes when the level ends. 
		//there are 3 given so as to better disguise any rotational symmetry.
		m_image_particle_list = new GUIImage[3];
		m_image_particle_list[0] = GUIImage.Load("particle_smoke_1");
		m_image_particle_list[1] = GUIImage.Load("particle_smoke_2");
		m_image_particle_list[2] = GUIImage.Load("particle_smoke_4"); //this one is asymmetric around its axis of rotation.
		
		//level celebration confetti
		m_level_celebration = new SlamView(IGSlam.Load("fx.confetti.slamc"));
		m_level_celebration.Runtime.Loop = false;
		m_level_celebration.Hidden = true;
		m_level_celebration.Y += 30f;
		AddSubview(m_level_celebration);

		//hud stuff
		menuButton = new ButtonView(GUIImage.Load("image.menu_button_idle"), GUIImage.Load("image.menu_button_down"));
		menuButton.X = Const.MENU_PADDING;
		menuButton.Y = Const.MENU_PADDING;
		menuButton.AddListener(this);
		AddSubview(menuButton);

		timerView = new SnackTimer(this);
		AddSubview(timerView);

		scoreView = new SnackScore(this);
		scoreView.X = Const.SCREEN_W - Const.MENU_PADDING - scoreView.Width;
		scoreView.Y = SCORE_OFFSET;
		AddSubview(scoreView);

		// Three goal slots, filled in by SetupGoals and CheckAllGoals.
		goalTimes = new int[3];
		goalAmounts = new int[3];
		goalsTracker = new bool[3];
		goalsMenu = new WinGoals(this);
		// The goals menu reports its entering, idle and exiting steps to GoalsFinish, and a chosen
		// destination to ContextChange.
		goalsMenu.m_finish_state = GoalsFinish;
		goalsMenu.m_new_context = ContextChange;
		AddSubview(goalsMenu);
		
		fader = new WidgetFader(this);
		AddSubview(fader);

		// The pause menu is not added as a subview; OpenPause pushes it through GameState and
		// refreshes it first.
		pauseMenu = new WinPause();
		pauseMenu.m_finish_state = PauseFinish;
		pauseMenu.m_new_context = ContextChange;
		
		tsm.State = LevelState.SETUP;
	}

	public void EnterState(LevelState state) {
		// Each state entry resets the time scale to 1; states that need the level speed set it
		// again in Update.
		FTTime.timeScale = 1f;

		switch(state) {
			case LevelState.SETUP: {
				// - setup the board and state variables for a new level
				SlamView slam;
				string slamPath = null;	

				string new_crate_path = null;
				// Picks the background and crate-fall animations for the zone. For any other zone
				// both paths stay null, so the constructor's background is kept and no new crate
				// view is built.
				switch (FTModel.Player.zone) {
				case ZoneType.BACKYARD:
					//load backyard bg
					slamPath = "backyard.bg.slamc";
					new_crate_path = "fx.cratefall.grass.slamc";
					break;
				case ZoneType.SAFARI:
					//load safari bg
					slamPath = "safari.bg.slamc";
					new_crate_path = "fx.cratefall.safari.slamc";
					break;
				case ZoneType.TUNDRA:
					//load tundra bg
					slamPath = "tundra.bg.slamc";
					new_crate_path = "fx.cratefall.tundra.slamc";
					break;
				}
				
				if (slamPath != null)
				{
					slam = new SlamView(IGSlam.Load(slamPath));

					// zoneBG becomes the SlamView here, which Update relies on when it casts
					// zoneBG back to unpause the background.
					zoneBG = ReplaceSubviewWithSubview(zoneBG, slam);
					zoneBG.X = (FTRuntime.WIDTH - slam.Width) / 2f;
					zoneBG.Y = (FTRuntime.HEIGHT - slam.Height) / 2f;

					m_view_new_crate = new SlamView (IGSlam.Load (new_crate_path));
					m_view_new_crate.Runtime.Loop = false;
					m_view_new_crate.Runtime.Mixer = Audio.sfx_mixer;
					m_view_new_crate.X = 80f;
					m_view_new_crate.Y = 102f;
				}
				// SetupZone chooses the animals and builds the board, SetupStats zeroes timers and
				// counters, and SetupGoals loads carried goal progress; the score and timer views
				// are refreshed after these resets.
				SetupZone();
				SetupStats();
				SetupGoals();

				scoreView.Reset();
				timerView.UpdateTimer();
									
				countdownStarted = false;

				// Enters LEVEL_INTRO at once, inside this same EnterState call.
				tsm.State = LevelState.LEVEL_INTRO;
				
				break; }
				
			case LevelState.LEVEL_INTRO: {

				fader.FadeIn();

				//fall a crate from the sky onto the first food
				m_view_crate = new ImageView(m_image_box_closed);
				m_view_crate.Frame = new Rect(0f, 0f, 200f, 96f);
				m_view_crate.Hidden = true;

				board.grid.foods[0, 0].Superview.AddSubview(m_view_crate);

				//timers
				new Timer(Timer_addNewCrate, BADGE_TIME_IN, false).Start();
				new Timer(Timer_fadeOutCrate, BADGE_TIME_TOTAL, false).Start();

				// The shadow starts under the grid centre at low alpha. Over 1 s it eases to 0.5 x
				// 0.25 and full alpha, then TweenCallback_RemoveView removes it.
				m_view_crate_shadow.Center = Grid.CENTRE + new Vector2(0f, Const.HEADING_FONT);
				m_view_crate_shadow.Alpha = SHADOW_MIN_ALPHA;
				m_view_crate_shadow.Scale = SHADOW_SCALE;
				m_view_crate_shadow.Tweener.Using(new Interpolation.Delegate(Interpolation.easeInExpo)).ForDuration(1f).ScaleX(SHADOW_SCALE_X).ScaleY(SHADOW_SCALE_Y).FadeTo(1f).Tween(TweenCallback_RemoveView);
				
				m_view_crate.Superview.AddSubviewBelowSubview(m_view_crate_shadow, m_view_crate);

				// Places the grid layer directly above the last post of the fourth wall for the
				// drop; TweenCallback_PopupGoalsIntro later moves it below wavesHolder.
				board.AddSubviewAboveSubview(board.grid, board.posts[3][board.posts[3].Length - 1]);
				
				//reveal all the foods and have them drop into place
				int totalWidth = GRID_W_TILES;
				int totalHeight = GRID_H_TILES;
				int totalTiles = totalWidth * totalHeight;
				int clumps = totalWidth + totalHeight;
				int[] indices = Util.CreateRandomIntArray(totalTiles);

				for (int i = 0; i < totalTiles; i++)
				{
					int iter = indices[i];
					int a = iter / GRID_W_TILES;
					int b = iter % GRID_W_TILES;
					
					Food food = board.grid.foods[a, b];
					
					// Every food starts from a shared point at the grid centre, 16 pixels higher,
					// and returns to its saved origin.
					Vector2 dropPoint = Grid.CENTRE - new Vector2(food.Width / 2f, food.Height / 2f + 16f);
					Vector2 foodPoint = food.Origin;

					food.Origin = dropPoint;
					food.Alpha = 0f;
					// Each tween step starts after the one before. The food waits 1.2 s, fades in
					// over i * 0.005 s, arcs home over 1 s, then squashes and restores for 0.125 s
					// each.
					food.Tweener.Wait(CRATE_OPENED);
					food.Tweener.Using(new Interpolation.Delegate(Mathf.Lerp)).ForDuration(i * FOOD_SPAWN_DELAY).FadeTo(1f);
					if (i % clumps == 0)
					{
						food.Tweener.Tween(TweenCallback_FoodSpawned);
					}
					else
					{
						food.Tweener.Tween();
					}
					food.Tweener.ForDuration(FOOD_MOVE_DURATION);
					food.Tweener.Using(new Interpolation.Delegate(Interpolation_food_x)).MoveX(foodPoint.x);
					food.Tweener.Using(new Interpolation.Delegate(Interpolation_food_y)).MoveY(foodPoint.y);
					if (i % clumps == 0)
					{
						food.Tweener.Tween(TweenCallback_FoodLanded);
					}
					else
					{
						food.Tweener.Tween();
					}
					food.Tweener.Using(new Interpolation.Delegate(Mathf.Lerp)).ForDuration(FOOD_WOBBLE_DURATION).ScaleX(FOOD_MAX_SCALE).ScaleY(FOOD_MIN_SCALE).MoveY(foodPoint.y + FOOD_Y_OFFSET).Tween();
					food.Tweener.Using(new Interpolation.Delegate(Mathf.Lerp)).ForDuration(FOOD_WOBBLE_DURATION).ScaleX(1f).ScaleY(1f).MoveY(foodPoint.y);
					// Food 32 finishes at 1.2 + 0.16 + 1 + 0.25 = 2.61 s, and its callback opens
					// the goals intro.
					if (i == totalTiles / 2)
					{
						food.Tweener.Tween(TweenCallback_PopupGoalsIntro);
					}
					else
					{
						food.Tweener.Tween();
					}
				}

				// Food at row 6, column 0; Timer_LayerCrate puts the falling crate just below it
				// at 1.8 s.
				m_view_in_front_of_crate = board.grid.foods[GRID_W_TILES - 2, 0];
				new Timer(Timer_LayerCrate, FOODS_LAYER_SWAP, false).Start();

				board.PhasePosts(Pol.POSITIVE, CRATE_OPENED, true);
				Audio.PlaySound(SFX.CRATE_FALL_GAMESTATE);
				break; }

			case LevelState.GOALS_INTRO: {
				// Passing true opens the menu in intro mode, and GoalsFinish branches on that
				// mode.
				goalsMenu.Refresh(true, FTModel.Player.goalsCurrent, goalFills, goalFills);
				goalsMenu.Open();
				board.SetAnimalFaces(Anim.IDLE_LOOP, true);
				break; }

			case LevelState.PLAY: {
				// Resetting the clock mark keeps time spent outside PLAY, such as extra-time
				// setup, out of m_time_accumulator.
				m_time_last = Time.realtimeSinceStartup;
				longestCombo = board.GetLongestCombo();
				break; }

			case LevelState.BADGE_OUTRO: {
				// Entered each time the clock reaches zero and the board settles. Once badgeUsed
				// is set, entering again goes straight to PLAY_OUTRO, so each badge effect runs at
				// most once.
				if (badgeUsed) {
					tsm.State = LevelState.PLAY_OUTRO;
				} else {
					board.Pulsate(false);
					switch (FTModel.Player.badge) {
					// FINISHER clears the board and, after the fade delay, shows its comment.
					// CommentFinished then brings the foods back and enters FINAL_TOUCH, where
					// clicks are allowed until FinalTouch sets badgeUsed.
					case BadgeType.FINISHER: {
						board.PhaseFoods(Pol.NEGATIVE, 0f);
						// The distance of foods[0, 0] from the grid centre over FOOD_FADE_DISTANCE
						// is clamped to 0..1 and divided by 1.75. A ratio of 0.7 gives 0.4 s, and
						// the most is about 0.571 s.
						float introDelay = Mathf.Clamp01(Vector2Aux.Magnitude(board.grid.foods[0, 0].Center - Grid.CENTRE) / Board.FOOD_FADE_DISTANCE) / PLAY_OUTRO_DURATION;
						new Timer(Timer_FinalTouchIntro, introDelay, false).Start();
						board.PhasePosts(Pol.NEGATIVE, 0f, false);
						break; }
					case BadgeType.CLOCKER: {
						// CLOCKER sets badgeUsed at once, so when the extra time runs out the next
						// BADGE_OUTRO goes to PLAY_OUTRO.
						badgeUsed = true;
						board.PhaseFoods(Pol.NEGATIVE, 0f);
						timerView.alertView.Alpha = 0f;
						timerView.alertView.Scale = Const.VECTOR_ONE;
						float introDelay = Mathf.Clamp01(Vector2Aux.Magnitude(board.grid.foods[0, 0].Center - Grid.CENTRE) / Board.FOOD_FADE_DISTANCE) / PLAY_OUTRO_DURATION;
						new Timer(Timer_ClockMasterIntro, introDelay, false).Start();
						board.PhasePosts(Pol.NEGATIVE, 0f, false);
						break; }
					default:
						tsm.State = LevelState.PLAY_OUTRO;
						badgeUsed = true;
						break;
					}
				}
				break; }

			case LevelState.EXTRA_TIME: {
				// Ten timers each add one second, at 0.75 s then every 0.15 s, with the last at
				// 2.1 s; the clock goes from 0 to exactly 10.
				for (int i = 0; i < 10; i++) {
					new Timer(Timer_ClockMasterIncrement, BADGE_TIME_IN + i * 0.15f, false).Start();
				}
				break; }

			case LevelState.PLAY_OUTRO: {
				FTTime.timeScale = 1f;
				Audio.StopMusic();
				Audio.PlaySound(SFX.LEVEL_COMPLETE);
				m_level_celebration.Hidden = false;
				timerView.alertView.Hidden = true;
				board.Pulsate(false);
				board.RemoveAnimalHint(null);
				board.RemovePowerupHint();
				// The food fade waits 0.75 s when the board reports its masks unfinished.
				// PowerupMask(false, ...) then clears them.
				float delay = board.MasksDone() ? 0f : BADGE_TIME_IN;
				board.PowerupMask(false, int.MinValue);
				board.PhaseFoods(Pol.NEGATIVE, delay);
				float outroDelay = delay + Mathf.Clamp01(Vector2Aux.Magnitude(board.grid.foods[0, 0].Center - Grid.CENTRE) / Board.FOOD_FADE_DISTANCE) / PLAY_OUTRO_DURATION;
				new Timer(Timer_GoalsOutro, outroDelay, false).Start();
				board.PhasePosts(Pol.NEGATIVE, delay, false);
				// Checked here because some goals, such as STEADY_CLIMBER, UNAIDED, LEFT_OUT, the
				// shortest-combo goals and the zone play goals, only count while the state reads
				// PLAY_OUTRO.
				CheckAllGoals();
				break; }

			case LevelState.GOALS_OUTRO: {
				// A comment still on screen is told to exit before the goals menu covers the
				// level.
				if (comment != null) {
					comment.Exit();
				}
				float[] goalRatios = new float[3];
				for (int i = 0; i < 3; i++) {
					// A slot met this level shows as full; otherwise the player model turns its
					// running amount and times into a ratio.
					goalRatios[i] = goalsTracker[i] ? 1f : FTModel.Player.GetGoalRatio(FTModel.Player.goalsCurrent[i], goalAmounts[i], goalTimes[i]);
				}
				goalsMenu.Refresh(false, FTModel.Player.goalsCurrent, goalFills, goalRatios);
				goalsMenu.Open();
				break; }

			case LevelState.LEVEL_OUTRO: {
				for (int i = 0; i < 3; i++) {
					Goal goal = FTModel.Player.goalsCurrent[i];
					// A slot met this level stores the goal's full target, while any other slot
					// stores its running progress. Achieved goals then add their points and are
					// finished.
					if (goalsTracker[i]) {
						FTModel.Player.SetGoal(goal.id, goal.amount, goal.times);
					} else {
						FTModel.Player.SetGoal(goal.id, goalAmounts[i], goalTimes[i]);
					}
					if (FTModel.Player.IsGoalAchieved(goal)) {
						FTModel.Player.score.AddGoalScore(goal.points);
						FTModel.Player.FinishGoal(goal.id);
					}
				}
				FTModel.Player.FinishedLevel(score, combosLongest, animalsFed, powerupsUsed, m_time_accumulator);

				// This crate is the one GoalsFinish placed at the grid centre. It squashes for 0.2
				// s and releases smoke, restores for 0.2 s with the rise sound, then rises by
				// CRATE_HIGH_OFFSET over 1.2 s and is removed.
				Vector2 crateOrigin = m_view_crate.GetOriginForCenter(Grid.CENTRE);
				Vector2 crateTarget = new Vector2(crateOrigin.x, crateOrigin.y - Const.CRATE_HIGH_OFFSET);
				m_view_crate.Tweener.Using(new Interpolation.Delegate(Mathf.SmoothStep)).ForDuration(0.2f).MoveY(crateOrigin.y + 32f).ScaleX(1.5f).ScaleY(0.5f).Tween(TweenCallback_CreateCrateSmoke);
				m_view_crate.Tweener.Using(new Interpolation.Delegate(Mathf.SmoothStep)).ForDuration(0.2f).MoveY(crateOrigin.y).ScaleX(1f).ScaleY(1f).Tween(TweenCallback_CrateRiseSound);
				m_view_crate.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutExpo)).ForDuration(CRATE_OPENED).MoveTo(crateTarget).Tween(TweenCallback_CrateAscended);
				// The shadow's 0.4 s wait matches the crate's two 0.2 s squash steps, so it
				// shrinks and fades as the crate lifts.
				m_view_crate_shadow.Tweener.Wait(0.4f);
				m_view_crate_shadow.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutExpo)).ForDuration(CRATE_OPENED).ScaleTo(SHADOW_SCALE).FadeTo(0f).Tween(TweenCallback_RemoveView);
				// When the fade-out reaches full alpha, FadeFinished switches to nextState.
				fader.FadeOut(1f);
				break; }
		}
	}

	protected override void Update() {
		// Coming back from suspension opens the pause menu at once.
		if (FTSceneController.WasSuspended()) {
			OpenPause(true);
		}
		// With a time scale of zero, nothing in the level moves on.
		if (FTTime.timeScale == 0f) {
			return;
		}

		switch (tsm.State) {
			case LevelState.PLAY:
				if (levelTimer > 0f) {
					float now = Time.realtimeSinceStartup;
					m_time_accumulator += now - m_time_last;
					m_time_last = now;
					float delta = FTTime.deltaTime;

					if (FTModel.Player.badge == BadgeType.ROOKIE) {
						// Tutorial hints, only for ROOKIE. When a tutorial comment is idle and the
						// foods are still, the hint for its ID is lit unless one is already
						// showing.
						if (comment != null && comment.tsm.State == BaseState.IDLE) {
							if (board.grid.AllFoodsIdle()) {
								switch (comment.priority) {
									case 100003:
										if (board.hintAnimalGlow == null || board.hintAnimalGlow.tsm.State == GlowState.GONE) {
											board.LightAnimal(Pol.NEGATIVE, int.MaxValue);
										}
										break;
									case 100004:
										if (board.hintAnimalGlow == null || board.hintAnimalGlow.tsm.State == GlowState.GONE) {
											board.LightAnimal(Pol.POSITIVE, int.MaxValue);
										}
										break;
									case 100006:
										if (board.waves.Count == 0) {
											Post post = board.LightAnimal(Pol.POSITIVE, int.MaxValue);
											// Lights an animal, then lights again using the chain
											// length from that animal's post to its food.
											board.LightAnimal(Pol.POSITIVE, board.GetChainLength(true, int.MaxValue, post, board.GetFoodForPost(post)));
										}
										break;
								}
							}
							if (comment.priority == 100006 && !board.grid.AllFoodsStanding()) {
								board.RemoveAnimalHint(null);
							}
						}
						// A second wave at the same time completes the last tutorial. Its comment
						// exits, slot 0 advances by one, and the closing comment follows 0.5 s
						// later.
						if (comment != null && comment.priority == 100006 && board.waves.Count > 1) {
							comment.Exit();
							IncrementGoal(0);
							new Timer(Timer_FinishedTutorialsComment, 0.5f, false).Start();
							board.RemoveAnimalHint(null);
						}
						// Each tutorial is offered only after the one before it is flagged, and
						// 100005 also needs a powerup on the board. The IDs double as priorities,
						// so each new tutorial outranks the one before.
						if (board.ExtrasDone() && board.grid.AllFoodsIdle()) {
							if (FTModel.Player.PlayedTutorial(100003) && !FTModel.Player.PlayedTutorial(100004)) {
								AddTutorialComment(100004, "Eating lots of food in a row awards more points and creates powerups!");
							}
							if (FTModel.Player.PlayedTutorial(100004) && !FTModel.Player.PlayedTutorial(100005) && PowerUpper.currentPowerupsCount > 0) {
								AddTutorialComment(100005, "Tap powerups to activate them!");
							}
							if (FTModel.Player.PlayedTutorial(100005) && !FTModel.Player.PlayedTutorial(100006)) {
								AddTutorialComment(100006, "You can start multiple eating sprees at the same time!");
							}
						}
						board.UpdateHints(delta);
					}

					longestComboTimer += delta;
					if (longestComboTimer > 7.5f) {
						longestComboTimer = 0f;
						longestCombo = board.GetLongestCombo();
					}

					// During a pause-powerup period the level clock stays frozen, the music and
					// ticker stop, and the countdown runs on pauseTimer. When it ends, the
					// background, the timer highlights and the sounds are restored.
					if (pauseTimer > 0f) {
						Audio.levelEndTicker.Stop();
						if (Audio.IsMusicPlaying()) {
							Audio.StopMusic(false);
						}
						pauseTimer -= delta;
						if (pauseTimer <= 0f) {
							timerView.Pulsate(false);
							((SlamView)zoneBG).Paused = false;
							Audio.PlaySound(SFX.PAUSE_OUT);
							Audio.StopTickTock();
							board.timerHighlights.Tweener.Paused = false;
						}
					} else {
						// The zone name lowercased after "music.", so BACKYARD plays
						// "music.backyard"; it restarts if stopped or a different track is
						// playing.
						string musicName = ("music." + FTModel.Player.zone).ToLower();
						if (!Audio.IsMusicPlaying() || Audio.musicName != musicName) {
							Audio.PlayMusic(musicName, 1f);
						}
						if (levelTimer < LEVEL_TIME_LOW && !Audio.levelEndTicker.IsPlaying) {
							Audio.PlayStreamedSound(Audio.levelEndTicker);
						}
						// The upper bound is the current value, so the clamp only floors at zero.
						// A timer at 0.005 with a 0.01 step lands on exactly 0, which the check
						// below and the END_MULTI goals rely on.
						levelTimer = Mathf.Clamp(levelTimer - delta / LEVEL_SPEED, 0f, levelTimer);
						if (levelTimer == 0f) {
							CheckAllGoals();
						}
						FTTime.timeScale = levelSpeed;
					}
					timerView.UpdateTimer();
				} else {
					if (Audio.levelEndTicker.IsPlaying) {
						Audio.levelEndTicker.Stop();
					}
					// With no time left, the badge outro waits until foods are idle and the
					// board's extras are done.
					if (board.grid.AllFoodsIdle() && board.ExtrasDone()) {
						tsm.State = LevelState.BADGE_OUTRO;
					}
				}
				break;

			case LevelState.FINAL_TOUCH:
				FTTime.timeScale = levelSpeed;
				// FINAL_TOUCH ends once FinalTouch has set badgeUsed and the board has settled.
				if (badgeUsed && board.grid.AllFoodsIdle() && board.ExtrasDone()) {
					tsm.State = LevelState.BADGE_OUTRO;
				}
				break;

			case LevelState.EXTRA_TIME:
				FTTime.timeScale = levelSpeed;
				// After the ten increments bring the clock to exactly 10 and the badge comment is
				// idle, the board returns and PLAY resumes after the fade delay.
				if (levelTimer == LEVEL_TIME_LOW && comment != null && comment.tsm.State == BaseState.IDLE) {
					comment.Exit();
					board.PhaseFoods(Pol.POSITIVE, 0f);
					float outroDelay = Mathf.Clamp01(Vector2Aux.Magnitude(board.grid.foods[0, 0].Center - Grid.CENTRE) / Board.FOOD_FADE_DISTANCE) / PLAY_OUTRO_DURATION;
					new Timer(Timer_ClockMasterOutro, outroDelay, false).Start();
					board.PhasePosts(Pol.POSITIVE, 0f, false);
					Audio.PlaySound(SFX.PAUSE_OUT);
				}
				break;
		}
	}

	public void GUIButtonPressed(GUIButton button, GUIEvent evt) {
	}

	public void ButtonPressed(ButtonView button) {
		if (button == menuButton) {
			OpenPause(false);
		}
	}

	public void FrenzyChanged(AnimalType animal, Pol status) {
		if (status == Pol.POSITIVE) {
			Debug.Log("Frenzy has begun for " + animal + "!!!");
		} else if (status == Pol.NEGATIVE) {
			Debug.Log("Frenzy has ended for " + animal + ".");
		}
	}

	public void ContextChange(AppContext state) {
		nextState = state;
	}

	public void GoalsFinish(BaseState state) {
		// In intro mode the idle menu brings in the badge comment for JOKER and SHAPER, or the
		// first tutorial for a new ROOKIE; closing the menu starts PLAY.
		if (goalsMenu.m_intro) {
			switch (state) {
				case BaseState.IDLE:
					TransitionUI(true);
					if (FTModel.Player.badge == BadgeType.JOKER || FTModel.Player.badge == BadgeType.SHAPER) {
						AddBadgeComment(FTModel.Player.badge);
					} else if (FTModel.Player.badge == BadgeType.ROOKIE && !FTModel.Player.PlayedTutorial(100003)) {
						AddTutorialComment(100003, "Tap an animal beside its matching food to start eating!");
					}
					break;
				case BaseState.EXITING:
					board.SetAnimalFaces(Anim.IDLE_LOOP, true);
					tsm.State = LevelState.PLAY;
					break;
			}
		} else {
			switch (state) {
				case BaseState.ENTERING:
					// In outro mode a closed crate and a full-size shadow are placed at the grid
					// centre as the menu enters, matching where the intro left them, so
					// LEVEL_OUTRO can lift them away.
					m_view_crate = new ImageView(m_image_box_closed);
					m_view_crate.Frame = new Rect(0f, 0f, 200f, 96f);
					m_view_crate.Origin = m_view_crate.GetOriginForCenter(Grid.CENTRE);
					board.grid.foods[0, 0].Superview.AddSubview(m_view_crate);
					m_view_crate_shadow.Center = Grid.CENTRE + new Vector2(0f, Const.HEADING_FONT);
					m_view_crate_shadow.Alpha = 1f;
					m_view_crate_shadow.Scale = new Vector2(SHADOW_SCALE_X, SHADOW_SCALE_Y);
					m_view_crate.Superview.AddSubviewBelowSubview(m_view_crate_shadow, m_view_crate);
					break;
				case BaseState.IDLE:
					TransitionUI(false);
					break;
				case BaseState.EXITING:
					tsm.State = LevelState.LEVEL_OUTRO;
					break;
			}
		}
	}

	public void PauseFinish(BaseState state) {
		// The fader runs only when a destination was chosen; otherwise the level carries on
		// through GainedFocus.
		if (state == BaseState.EXITING && nextState != AppContext.DEBUG) {
			fader.FadeOut();
		}
	}

	public void FadeFinished() {
		// The fader also fades in, so only a finished fade-out, at alpha 1, leaves the level.
		if (fader.Alpha == 1f) {
			if (nextState == AppContext.TITLE) {
				SkyState.UnloadBundles();
				PlayState.UnloadBundles();
			}
			GameState.TransitionToState(nextState);
		}
	}

	public void CommentFinished(CommentView view, BaseState state) {
		switch (state) {
			case BaseState.ENTERING:
				// Badge effects fire when their comment has entered, and badgeUsed keeps JOKER and
				// SHAPER from firing twice.
				if (view.type == CommentType.BADGE) {
					switch (FTModel.Player.badge) {
						case BadgeType.JOKER:
							if (!badgeUsed) {
								badgeUsed = true;
								// JOKER turns one random tile into a powerup using the intro tier,
								// marks it jokerLink, then restores the badge's own tier.
								int x = Util.GetRand(GRID_W_TILES);
								int y = Util.GetRand(GRID_H_TILES);
								PowerUpper.SetupPowerupTier(BadgeModel.JOKER_INTRO);
								board.grid.foods[x, y].MakePowerup(PowerUpper.powerupSpawnStart, false, true, true);
								board.grid.foods[x, y].jokerLink = true;
								PowerUpper.SetupPowerupTier(BadgeModel.POWERUP_TIERS[(int)FTModel.Player.badge]);
							}
							break;
						case BadgeType.SHAPER:
							if (!badgeUsed) {
								badgeUsed = true;
								board.PowerupMask(true, int.MinValue);
								Audio.PlaySound(SFX.MASK);
							}
							break;
						case BadgeType.FINISHER:
							Audio.PlaySound(SFX.COMMENT_BADGE);
							board.PhaseFoods(Pol.POSITIVE, LAST_TOUCH_DELAY);
							// Same fade-delay formula as BADGE_OUTRO, plus LAST_TOUCH_DELAY: a
							// clamped ratio of 0.7 gives 0.875 + 0.4 = 1.275 s before FINAL_TOUCH.
							float outroDelay = LAST_TOUCH_DELAY + Mathf.Clamp01(Vector2Aux.Magnitude(board.grid.foods[0, 0].Center - Grid.CENTRE) / Board.FOOD_FADE_DISTANCE) / PLAY_OUTRO_DURATION;
							new Timer(Timer_FinalTouchOutro, outroDelay, false).Start();
							board.PhasePosts(Pol.POSITIVE, LAST_TOUCH_DELAY, false);
							break;
						case BadgeType.CLOCKER:
							Audio.PlaySound(SFX.COMMENT_BADGE);
							tsm.State = LevelState.EXTRA_TIME;
							break;
					}
				} else if (view.type == CommentType.TUTORIAL) {
					switch (view.priority) {
						case 100003:
						case 100004:
						case 100006:
							// Tutorial comments start the hint timers. The powerup hint runs 6.5 s
							// and only before that tutorial is flagged.
							board.hintAnimalTimer = BADGE_TIME_TOTAL;
							break;
						case 100005:
							if (!FTModel.Player.PlayedTutorial(100005)) {
								board.hintPowerupTimer = 6.5f;
								board.LightPowerup();
							}
							break;
					}
				}
				break;
			case BaseState.IDLE:
				// A tutorial is flagged as played only when its comment goes idle during PLAY,
				// which also advances slot 0.
				if (view.type == CommentType.TUTORIAL && tsm.State == LevelState.PLAY) {
					FTModel.Player.FlagTutorial(view.priority);
					IncrementGoal(0);
				}
				break;
			case BaseState.EXITING:
				// A newer comment may already have replaced this one, so the field is cleared only
				// when it still points to the exiting view.
				if (view == comment) {
					comment = null;
				}
				break;
		}
	}

	public void SetupZone() {
		// The zone's animals are filtered to the unlocked ones, and the player's animal is drawn
		// from those.
		List<AnimalType> possibleAnimals = new List<AnimalType>();
		List<AnimalType> animalTypes = new List<AnimalType>();

		foreach (AnimalType animal in ZoneModel.AnimalTypesForZone(FTModel.Player.zone)) {
			possibleAnimals.Add(animal);
		}
		foreach (AnimalType animal in possibleAnimals) {
			if (FTModel.Player.IsUnlocked(animal)) {
				animalTypes.Add(animal);
			}
		}
		possibleAnimals = new List<AnimalType>(animalTypes);
		animalTypes.Clear();

		FTModel.Player.animal = possibleAnimals[Util.GetRand(possibleAnimals.Count)];

		int extraPicks = 0;
		// A newly unlocked animal from this zone is forced onto the board once, then cleared to
		// DEBUG.
		if (FTModel.Player.unlocked_animal != AnimalType.DEBUG && FTModel.Player.zone == AnimalModel.GetZoneForAnimal(FTModel.Player.unlocked_animal)) {
			Debug.Log("Forcing unlocked animal: " + AnimalModel.GetTitle(FTModel.Player.unlocked_animal));
			animalTypes.Add(FTModel.Player.unlocked_animal);
			possibleAnimals.Remove(FTModel.Player.unlocked_animal);
			extraPicks++;
			FTModel.Player.unlocked_animal = AnimalType.DEBUG;
		}

		// Unmet goals naming an animal of this zone force that animal, and Contains keeps it from
		// being added twice.
		foreach (Goal goal in FTModel.Player.goalsCurrent) {
			if (FTModel.Player.IsGoalAchieved(goal)) {
				continue;
			}
			
			if (goal.animalLink != AnimalType.DEBUG &&
			!animalTypes.Contains(goal.animalLink) &&
			FTModel.Player.zone == AnimalModel.GetZoneForAnimal(goal.animalLink)) {
				Debug.Log("Forcing goal animal: " + AnimalModel.GetTitle(goal.animalLink));
				animalTypes.Add(goal.animalLink);
				possibleAnimals.Remove(goal.animalLink);
				extraPicks++;
			}
		}

		// Random picks fill the board to 4 animals, each removed from the pool so none repeats. If
		// forced picks already reach 4, no random ones are added.
		for (; extraPicks < 4; ++extraPicks) {
			int animalId = Util.GetRand(possibleAnimals.Count);
			AnimalType anim = possibleAnimals[animalId];

			animalTypes.Add(anim);
			possibleAnimals.Remove(anim);
		}

		// foodTypes runs parallel to animalTypes: entry i is the food of animal i.
		List<FoodType> foodTypes = new List<FoodType>();
		foreach (AnimalType animal in animalTypes) {
			foodTypes.Add(AnimalModel.GetFoodType(animal));
		}
		board.SetupBoard(animalTypes.ToArray(), foodTypes.ToArray());
	}

	public void SetupStats() {
		FTTime.timeScale = 1f;
		totalLevelTime = LEVEL_TIME;
		levelTimer = totalLevelTime;
		pauseTimer = 0f;
		levelSpeed = LEVEL_SPEED;
		goldEaten = 0;
		goldMost = 0;
		hintUses = 0;
		longestComboTimer = 0f;
		longestCombo = 0;
		FTModel.Player.score.Reset();
		badgeUsed = false;

		score = 0;
		scoreJokerBadge = 0;
		scorePostBadge = 0;

		// Counters sized one less than their enum's member count, indexed by (int) of the type.
		animalsFed = new int[Util.GetEnumSize(typeof(AnimalType)) - 1];
		for (int i = 0; i < animalsFed.Length; i++) {
			animalsFed[i] = 0;
		}
		animalsTotal = 0;
		animalsTotalMasked = 0;

		combosAnimal = new int[Util.GetEnumSize(typeof(AnimalType)) - 1];
		for (int i = 0; i < combosAnimal.Length; i++) {
			combosAnimal[i] = 0;
		}
		combosHigh = new int[TOTAL_COMBOS];
		for (int i = 0; i < TOTAL_COMBOS; i++) {
			combosHigh[i] = 0;
		}
		combosSides = new int[ANIMAL_WALLS];
		for (int i = 0; i < ANIMAL_WALLS; i++) {
			combosSides[i] = 0;
		}
		combosLongest = 0;
		combosShortest = int.MaxValue;
		combosSimultaneous = 0;
		combosMasked = 0;
		combosLongestMasked = 0;
		combosPostBadge = 0;
		combosPostLongest = 0;
		combosTotal = 0;

		powerupsUsed = new int[Util.GetEnumSize(typeof(PowerupType)) - 1];
		powerupsUsedPostBadge = new int[powerupsUsed.Length];
		for (int i = 0; i < powerupsUsed.Length; i++) {
			powerupsUsed[i] = 0;
			powerupsUsedPostBadge[i] = 0;
		}
		powerupsTotal = 0;
		powerupsPostBadge = 0;

		bombedFoods = new int[Util.GetEnumSize(typeof(FoodType)) - 1];
		for (int i = 0; i < bombedFoods.Length; i++) {
			bombedFoods[i] = 0;
		}
		bombLongest = 0;
		yellowMorphs = 0;
		greenMorphs = 0;
		pausedFed = 0;
	}

	public void OpenPause(bool instant) {
		// Pausing saves and mutes the effects mixer, mutes the pause-period tick-tock if one is
		// running, and stops this view handling events; GainedFocus undoes each step.
		pauseMenu.Refresh(FTModel.Player.goalsCurrent, goalsTracker);
		GameState.PushPause(pauseMenu);
		s_prev_volume = Audio.sfx_mixer.Volume;
		Audio.sfx_mixer.Volume = 0f;
		if (pauseTimer > 0f) {
			Audio.MuteTickTock(true);
		}
		HandlesEvents = false;
	}

	public void GainedFocus() {
		Audio.sfx_mixer.Volume = s_prev_volume;
		if (pauseTimer > 0f) {
			Audio.MuteTickTock(false);
		}
		HandlesEvents = true;
	}

	public void TransitionUI(bool entry) {
	}

	public bool AllowClick() {
		// Taps count during PLAY while time remains, or during FINAL_TOUCH until its one move has
		// been used.
		return (tsm.State == LevelState.PLAY && levelTimer > 0f) || (tsm.State == LevelState.FINAL_TOUCH && !badgeUsed);
	}

	public void FinalTouch() {
		// Ends the final touch by dismissing the FINISHER comment; Update then returns to
		// BADGE_OUTRO once the board settles.
		if (tsm.State == LevelState.FINAL_TOUCH && !badgeUsed) {
			comment.Exit();
			badgeUsed = true;
		}
	}

	public void AddPoints(int amount) {
		score += amount;
		scoreView.UpdateScore();
		// Post-badge score only counts for CLOCKER and FINISHER once their badge has fired.
		if (badgeUsed && (FTModel.Player.badge == BadgeType.CLOCKER || FTModel.Player.badge == BadgeType.FINISHER)) {
			scorePostBadge += amount;
		}
		CheckAllGoals();
	}

	public void RegisterCombo(int length, AnimalType animal, bool masked, int existingWaves) {
		// Buckets add up: a combo of 27 raises COMBOS_10, COMBOS_15, COMBOS_20 and COMBOS_25.
		if (length >= 40) {
			combosHigh[COMBOS_40]++;
		}
		if (length >= 35) {
			combosHigh[COMBOS_35]++;
		}
		if (length >= 30) {
			combosHigh[COMBOS_30]++;
		}
		if (length >= 25) {
			combosHigh[COMBOS_25]++;
		}
		if (length >= 20) {
			combosHigh[COMBOS_20]++;
		}
		if (length >= 15) {
			combosHigh[COMBOS_15]++;
		}
		if (length >= 10) {
			combosHigh[COMBOS_10]++;
		}
		combosAnimal[(int)animal]++;
		if (length > combosLongest) {
			combosLongest = length;
		}
		if (length < combosShortest) {
			combosShortest = length;
		}
		if (masked) {
			combosMasked++;
			animalsTotalMasked += length;
			if (length > combosLongestMasked) {
				combosLongestMasked = length;
			}
		}
		// Keeps the most waves seen running together.
		if (existingWaves > combosSimultaneous) {
			combosSimultaneous = existingWaves;
		}
		if (badgeUsed && (FTModel.Player.badge == BadgeType.CLOCKER || FTModel.Player.badge == BadgeType.FINISHER)) {
			combosPostBadge++;
			if (length > combosPostLongest) {
				combosPostLongest = length;
			}
		}
		combosTotal++;
		CheckAllGoals();
	}

	public void RegisterPowerup(PowerupType type) {
		powerupsUsed[(int)type]++;
		powerupsTotal++;
		// Post-badge powerups count during FINAL_TOUCH, or for CLOCKER after its badge fires.
		if (tsm.State == LevelState.FINAL_TOUCH || (badgeUsed && FTModel.Player.badge == BadgeType.CLOCKER)) {
			powerupsUsedPostBadge[(int)type]++;
			powerupsPostBadge++;
		}
		// For JOKER and ALCHEMIST, using a powerup dismisses a badge comment still on screen.
		if (FTModel.Player.badge == BadgeType.JOKER || FTModel.Player.badge == BadgeType.ALCHEMIST) {
			if (comment != null && comment.type == CommentType.BADGE) {
				comment.Exit();
				comment = null;
			}
		}
		CheckAllGoals();
	}

	public void RegisterAnimal(FoodType type) {
		RegisterAnimal(AnimalModel.GetAnimalForFood(type));
	}

	public void RegisterAnimal(AnimalType type) {
		animalsFed[(int)type]++;
		animalsTotal++;
		if (pauseTimer > 0f) {
			pausedFed++;
		}
		CheckAllGoals();
	}

	public void RegisterGold() {
		goldEaten++;
		CheckAllGoals();
	}

	public void CompleteNextGoalCheat() {
		// Marks only the first unmet slot, and LEVEL_OUTRO then stores that goal's full target.
		for (int i = 0; i < 3; i++) {
			if (!goalsTracker[i]) {
				goalsTracker[i] = true;
				break;
			}
		}
	}

	private void SetGoal(int goal, int amount) {
		SetGoal(goal, amount, 1);
	}

	private void SetGoal(int goal, int amount, int times) {
		goalAmounts[goal] = amount;
		goalTimes[goal] = times;
	}

	private void IncrementGoal(int goal) {
		// Adds one to the slot's amount and sets its times back to 1.
		SetGoal(goal, goalAmounts[goal] + 1, 1);
	}

	/// <summary>
	/// Opens the level's three goals: met or unavailable ones give way to the next open goal, and
	/// each slot starts from the progress its goal has carried over.
	/// </summary>
	private void SetupGoals() {
		FTModel.Player.RefreshGoals();
		for (int i = 0; i < 3; i++) {
			GoalID id = FTModel.Player.goalsCurrent[i].id;
			// A DEBUG id marks an empty slot, which starts at 0; other slots start from the stored
			// amount and times.
			goalAmounts[i] = id == GoalID.DEBUG ? 0 : FTModel.Player.GetGoalAmount(id);
			goalTimes[i] = id == GoalID.DEBUG ? 0 : FTModel.Player.GetGoalTimes(id);
			goalsTracker[i] = false;
		}
	}

	public void CheckAllGoals() {
		CheckGoalA();
		CheckGoalB();
		CheckGoalC();
	}

	private void CheckGoalA() {
		Goal goal = FTModel.Player.goalsCurrent[0];
		// Slot A stops updating once its running values meet the goal or the slot is empty, so its
		// completion comment appears once.
		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[0], goalTimes[0]) || goal.id == GoalID.DEBUG) {
			return;
		}

		int previousAmount = FTModel.Player.GetGoalAmount(goal.id);
		int previousTimes = FTModel.Player.GetGoalTimes(goal.id);
		switch (goal.id) {
			case GoalID.STEADY_CLIMBER:
				if (tsm.State == LevelState.PLAY_OUTRO) {
					IncrementGoal(0);
				}
				break;
			case GoalID.MULTI_2:
			case GoalID.MULTI_3:
			case GoalID.MULTI_4:
			case GoalID.MULTI_5:
			case GoalID.MULTI_6:
				SetGoal(0, combosSimultaneous);
				break;
			case GoalID.END_MULTI_2:
			case GoalID.END_MULTI_3:
			case GoalID.END_MULTI_4:
				// Counts waves at the moment the clock hits zero. With CLOCKER that is only after
				// the extra time, with FINISHER only before the final touch, and with other badges
				// at any zero.
				if (levelTimer == 0f) {
					BadgeType badge = FTModel.Player.badge;
					if ((badge == BadgeType.CLOCKER && badgeUsed) || (badge == BadgeType.FINISHER && !badgeUsed) || (badge != BadgeType.CLOCKER && badge != BadgeType.FINISHER)) {
						SetGoal(0, board.waves.Count);
					}
				}
				break;
			case GoalID.SHORTEST_COMBO_3:
			case GoalID.SHORTEST_COMBO_4:
			case GoalID.SHORTEST_COMBO_5:
			case GoalID.SHORTEST_COMBO_6:
				if (tsm.State == LevelState.PLAY_OUTRO) {
					SetGoal(0, combosShortest);
				}
				break;
			case GoalID.COMBO_1_15:
			case GoalID.COMBO_1_20:
			case GoalID.COMBO_1_25:
			case GoalID.COMBO_1_30:
			case GoalID.COMBO_1_35:
				// These goals keep the amount at goal.amount and count times from combosHigh at
				// that index; the cumulative group below adds the stored times.
				SetGoal(0, goal.amount, combosHigh[goal.amount]);
				break;
			case GoalID.COMBO_5_10:
			case GoalID.COMBO_5_15:
			case GoalID.COMBO_3_20:
			case GoalID.COMBO_3_25:
			case GoalID.COMBO_3_30:
				SetGoal(0, goal.amount, previousTimes + combosHigh[goal.amount]);
				break;
			case GoalID.COMBOS_50:
			case GoalID.COMBOS_100:
			case GoalID.COMBOS_150:
			case GoalID.COMBOS_250:
			case GoalID.COMBOS_500:
			case GoalID.COMBOS_750:
				// Cumulative goals add stored progress to this level's total, so repeated checks
				// never double-count: 60 stored plus 12 combos gives 72.
				SetGoal(0, previousAmount + combosTotal);
				break;
			case GoalID.EAT_750:
			case GoalID.EAT_1000:
			case GoalID.EAT_1250:
				SetGoal(0, previousAmount + animalsTotal);
				break;
			case GoalID.POINTS_30000:
			case GoalID.POINTS_40000:
			case GoalID.POINTS_50000:
			case GoalID.POINTS_60000:
			case GoalID.POINTS_70000:
			case GoalID.POINTS_80000:
				SetGoal(0, score);
				break;
			case GoalID.UNAIDED:
				if (tsm.State == LevelState.PLAY_OUTRO && powerupsTotal == 0) {
					SetGoal(0, 1);
				}
				break;
			case GoalID.LEFT_OUT:
				if (tsm.State == LevelState.PLAY_OUTRO) {
					// Counts animals with at least one combo; fewer than 4 meets the goal.
					int animalsUsed = 0;
					for (int i = 0; i < combosAnimal.Length; i++) {
						if (combosAnimal[i] > 0) {
							animalsUsed++;
						}
					}
					if (animalsUsed < 4) {
						SetGoal(0, 1);
					}
				}
				break;
			case GoalID.POWERUP_3:
			case GoalID.POWERUP_5:
			case GoalID.POWERUP_7:
			case GoalID.POWERUP_10:
				SetGoal(0, powerupsTotal);
				break;
			case GoalID.POWERUPS_15:
			case GoalID.POWERUPS_20:
			case GoalID.POWERUPS_30:
			case GoalID.POWERUPS_50:
				SetGoal(0, previousAmount + powerupsTotal);
				break;
		}

		// GETTING_STARTED is never marked or announced from slot A.
		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[0], goalTimes[0]) && goal.id != GoalID.GETTING_STARTED) {
			goalsTracker[0] = true;
			AddGoalComment(goal);
		}
	}

	private void CheckGoalB() {
		Goal goal = FTModel.Player.goalsCurrent[1];
		// Slot B follows the same pattern as slot A: return early when already met or empty, then
		// set the running value from this level's stats, adding stored progress for cumulative
		// goals.
		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[1], goalTimes[1]) || goal.id == GoalID.DEBUG) {
			return;
		}

		int previousAmount = FTModel.Player.GetGoalAmount(goal.id);
		switch (goal.id) {
			case GoalID.ROOKIE_3:
			case GoalID.ROOKIE_7:
			case GoalID.ROOKIE_10:
				SetGoal(1, previousAmount + hintUses);
				break;
			case GoalID.JOKER_1000:
				SetGoal(1, scoreJokerBadge);
				break;
			case GoalID.ROOKIE_POINTS_25000:
			case GoalID.ROOKIE_POINTS_30000:
			case GoalID.ROOKIE_POINTS_40000:
			case GoalID.JOKER_POINTS_35000:
			case GoalID.JOKER_POINTS_40000:
			case GoalID.JOKER_POINTS_50000:
				SetGoal(1, score);
				break;
			case GoalID.SHAPER_COMBOS_250:
			case GoalID.SHAPER_COMBOS_500:
			case GoalID.SHAPER_COMBOS_750:
				SetGoal(1, previousAmount + combosMasked);
				break;
			case GoalID.SHAPER_COMBO_1_10:
			case GoalID.SHAPER_COMBO_1_15:
			case GoalID.SHAPER_COMBO_1_20:
			case GoalID.SHAPER_COMBO_1_25:
			case GoalID.SHAPER_COMBO_1_30:
			case GoalID.MASK_COMBO_1_10:
			case GoalID.MASK_COMBO_1_15:
			case GoalID.MASK_COMBO_1_20:
				SetGoal(1, combosLongestMasked);
				break;
			case GoalID.SHAPER_EAT_750:
			case GoalID.SHAPER_EAT_1000:
			case GoalID.SHAPER_EAT_1250:
			case GoalID.MASK_EAT_50:
			case GoalID.MASK_EAT_75:
			case GoalID.MASK_EAT_100:
				SetGoal(1, previousAmount + animalsTotalMasked);
				break;
			case GoalID.GOLD_EAT_7:
			case GoalID.GOLD_EAT_10:
				SetGoal(1, goldEaten);
				break;
			case GoalID.GOLD_EAT_25:
			case GoalID.GOLD_EAT_50:
				SetGoal(1, previousAmount + goldEaten);
				break;
			case GoalID.GOLD_COMBO_2:
			case GoalID.GOLD_COMBO_3:
				SetGoal(1, goldMost);
				break;
			case GoalID.CLOCK_3000:
			case GoalID.CLOCK_5000:
			case GoalID.CLOCK_7500:
				SetGoal(1, scorePostBadge);
				break;
			case GoalID.CLOCK_HOUR_1:
			case GoalID.CLOCK_HOUR_2:
				SetGoal(1, powerupsUsedPostBadge[(int)goal.powerupLink]);
				break;
			case GoalID.FINAL_EAT_10:
			case GoalID.FINAL_EAT_15:
			case GoalID.FINAL_EAT_20:
				SetGoal(1, combosPostLongest);
				break;
			case GoalID.FINAL_POWERUP_2:
			case GoalID.FINAL_POWERUP_3:
				SetGoal(1, powerupsPostBadge);
				break;
			case GoalID.ALCHEMIST_BLUE_5:
			case GoalID.ALCHEMIST_BLUE_7:
			case GoalID.PAUSE_EXTRA_15:
			case GoalID.PAUSE_EXTRA_25:
				SetGoal(1, powerupsUsed[(int)goal.powerupLink]);
				break;
			case GoalID.ALCHEMIST_BLUE_20:
			case GoalID.SHUFFLE_USE_7:
			case GoalID.RED_POTION_USE_7:
			case GoalID.YELLOW_POTION_USE_7:
			case GoalID.GREEN_POTION_USE_7:
			case GoalID.PAUSE_EXTRA_100:
				SetGoal(1, previousAmount + powerupsUsed[(int)goal.powerupLink]);
				break;
			case GoalID.BOMB_SAME_FOOD_2: {
				// Most bombs used on any single food type.
				int mostBombed = 0;
				for (int i = 0; i < bombedFoods.Length; i++) {
					if (bombedFoods[i] > mostBombed) {
						mostBombed = bombedFoods[i];
					}
				}
				SetGoal(1, mostBombed);
				break; }
			case GoalID.BOMB_USE_10_FOODS:
			case GoalID.BOMB_USE_15_FOODS:
				SetGoal(1, bombLongest);
				break;
			case GoalID.POTION_USE_20: {
				// All four potion types used this level, added to stored progress.
				int potionsUsed = powerupsUsed[(int)PowerupType.BLUE_POTION] + powerupsUsed[(int)PowerupType.RED_POTION] + powerupsUsed[(int)PowerupType.YELLOW_POTION] + powerupsUsed[(int)PowerupType.GREEN_POTION];
				SetGoal(1, previousAmount + potionsUsed);
				break; }
			case GoalID.YELLOW_POTION_MORPH:
				SetGoal(1, yellowMorphs);
				break;
			case GoalID.GREEN_POTION_MORPH:
				SetGoal(1, greenMorphs);
				break;
			case GoalID.PAUSE_EAT_15:
			case GoalID.PAUSE_EAT_20:
			case GoalID.PAUSE_EAT_25:
				SetGoal(1, pausedFed);
				break;
		}

		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[1], goalTimes[1])) {
			goalsTracker[1] = true;
			AddGoalComment(goal);
		}
	}

	private void CheckGoalC() {
		Goal goal = FTModel.Player.goalsCurrent[2];
		// Slot C follows the same pattern, using per-animal, per-side and per-powerup counters.
		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[2], goalTimes[2]) || goal.id == GoalID.DEBUG) {
			return;
		}

		int previousAmount = FTModel.Player.GetGoalAmount(goal.id);
		switch (goal.id) {
			case GoalID.BACKYARD_PLAY_3:
			case GoalID.SAFARI_PLAY_3:
			case GoalID.TUNDRA_PLAY_3:
				if (tsm.State == LevelState.PLAY_OUTRO) {
					IncrementGoal(2);
				}
				break;
			case GoalID.BACKYARD_FEED_EACH_5:
			case GoalID.BACKYARD_FEED_EACH_7:
			case GoalID.SAFARI_FEED_EACH_5:
			case GoalID.SAFARI_FEED_EACH_7:
			case GoalID.TUNDRA_FEED_EACH_5:
			case GoalID.TUNDRA_FEED_EACH_7: {
				int animalsDone = 0;
				// Met when at least as many animals as the board offers each reach goal.amount
				// combos.
				for (int i = 0; i < combosAnimal.Length; i++) {
					if (combosAnimal[i] >= goal.amount) {
						animalsDone++;
					}
				}
				if (animalsDone >= board.animalChoices.Length) {
					SetGoal(2, goal.amount);
				}
				break; }
			case GoalID.BACKYARD_SIDES_3:
			case GoalID.BACKYARD_SIDES_5:
			case GoalID.SAFARI_SIDES_3:
			case GoalID.SAFARI_SIDES_5:
			case GoalID.TUNDRA_SIDES_3:
			case GoalID.TUNDRA_SIDES_5: {
				bool allSides = true;
				// Met when every one of the four walls has at least goal.amount combos.
				for (int i = 0; i < ANIMAL_WALLS; i++) {
					if (combosSides[i] < goal.amount) {
						allSides = false;
						break;
					}
				}
				if (allSides) {
					SetGoal(2, goal.amount);
				}
				break; }
			case GoalID.FEED_DOG_25:
			case GoalID.FEED_CAT_25:
			case GoalID.FEED_RABBIT_25:
			case GoalID.FEED_MOUSE_25:
			case GoalID.FEED_PARROT_25:
			case GoalID.FEED_DOG_50:
			case GoalID.FEED_CAT_50:
			case GoalID.FEED_RABBIT_50:
			case GoalID.FEED_MOUSE_50:
			case GoalID.FEED_PARROT_50:
			case GoalID.FEED_DOG_75:
			case GoalID.FEED_CAT_75:
			case GoalID.FEED_RABBIT_75:
			case GoalID.FEED_MOUSE_75:
			case GoalID.FEED_PARROT_75:
			case GoalID.FEED_LION_25:
			case GoalID.FEED_ELEPHANT_25:
			case GoalID.FEED_MONKEY_25:
			case GoalID.FEED_WARTHOG_25:
			case GoalID.FEED_FLAMINGO_25:
			case GoalID.FEED_LION_50:
			case GoalID.FEED_ELEPHANT_50:
			case GoalID.FEED_MONKEY_50:
			case GoalID.FEED_WARTHOG_50:
			case GoalID.FEED_FLAMINGO_50:
			case GoalID.FEED_LION_75:
			case GoalID.FEED_ELEPHANT_75:
			case GoalID.FEED_MONKEY_75:
			case GoalID.FEED_WARTHOG_75:
			case GoalID.FEED_FLAMINGO_75:
			case GoalID.FEED_BEAVER_25:
			case GoalID.FEED_FOX_25:
			case GoalID.FEED_BEAR_25:
			case GoalID.FEED_SQUIRREL_25:
			case GoalID.FEED_RAM_25:
			case GoalID.FEED_BEAVER_50:
			case GoalID.FEED_FOX_50:
			case GoalID.FEED_BEAR_50:
			case GoalID.FEED_SQUIRREL_50:
			case GoalID.FEED_RAM_50:
			case GoalID.FEED_BEAVER_75:
			case GoalID.FEED_FOX_75:
			case GoalID.FEED_BEAR_75:
			case GoalID.FEED_SQUIRREL_75:
			case GoalID.FEED_RAM_75:
				SetGoal(2, animalsFed[(int)goal.animalLink]);
				break;
			case GoalID.FEED_DOG_150:
			case GoalID.FEED_CAT_150:
			case GoalID.FEED_RABBIT_150:
			case GoalID.FEED_MOUSE_150:
			case GoalID.FEED_PARROT_150:
			case GoalID.FEED_DOG_250:
			case GoalID.FEED_CAT_250:
			case GoalID.FEED_RABBIT_250:
			case GoalID.FEED_MOUSE_250:
			case GoalID.FEED_PARROT_250:
			case GoalID.FEED_LION_150:
			case GoalID.FEED_ELEPHANT_150:
			case GoalID.FEED_MONKEY_150:
			case GoalID.FEED_WARTHOG_150:
			case GoalID.FEED_FLAMINGO_150:
			case GoalID.FEED_LION_250:
			case GoalID.FEED_ELEPHANT_250:
			case GoalID.FEED_MONKEY_250:
			case GoalID.FEED_WARTHOG_250:
			case GoalID.FEED_FLAMINGO_250:
			case GoalID.FEED_BEAVER_150:
			case GoalID.FEED_FOX_150:
			case GoalID.FEED_BEAR_150:
			case GoalID.FEED_SQUIRREL_150:
			case GoalID.FEED_RAM_150:
			case GoalID.FEED_BEAVER_250:
			case GoalID.FEED_FOX_250:
			case GoalID.FEED_BEAR_250:
			case GoalID.FEED_SQUIRREL_250:
			case GoalID.FEED_RAM_250:
				SetGoal(2, previousAmount + animalsFed[(int)goal.animalLink]);
				break;
			case GoalID.USE_MOWER_7:
			case GoalID.USE_MOWER_10:
			case GoalID.USE_TORNADO_7:
			case GoalID.USE_TORNADO_10:
			case GoalID.USE_SNOWBALL_7:
			case GoalID.USE_SNOWBALL_10:
				SetGoal(2, previousAmount + powerupsUsed[(int)goal.powerupLink]);
				break;
		}

		if (FTModel.Player.IsGoalAchieved(goal, goalAmounts[2], goalTimes[2])) {
			goalsTracker[2] = true;
			AddGoalComment(goal);
		}
	}

	public void CommentOnWave(int counter) {
		// The wave counter doubles as priority, so a longer wave's comment replaces a shorter
		// one's. Counters of 6 or less produce no comment.
		if (counter == 7 || counter == 8) {
			AddComment("Ravenous!", counter);
		} else if (counter == 9 || counter == 10) {
			AddComment("Food Rampage!", counter);
		} else if (counter == 11 || counter == 12) {
			AddComment("Unstoppable Hunger!!", counter);
		} else if (counter == 13) {
			AddComment("A Baker's Dozen!!", counter);
		} else if (counter == 14 || counter == 15) {
			AddComment("Gluttonous Spree!!!", counter);
		} else if (counter == 16 || counter == 17) {
			AddComment("Feeding Frenzy!!!!!!", counter);
		} else if (counter > 18) {
			AddComment("All You Can Eat!!!!!!", counter);
		}
	}

	public void AddComment(string _message, int _priority) {
		AddFullComment(CommentType.COMMENT, 0, _priority, null, _message, null, false);
	}

	public void AddGoalComment(Goal goal) {
		// Goal comments use priority 100002, below the tutorial IDs and above any wave counter of
		// normal length.
		AddFullComment(CommentType.GOAL, (int)goal.id, 100002, GUIImage.Load(goal.icon), "Goal Complete!", goal.description, goal.progressive);
	}

	public void AddBadgeComment(BadgeType _badge) {
		AddBadgeComment(_badge, 100001f);
	}

	public void AddBadgeComment(BadgeType _badge, float priority) {
		// Badge comments are posted at priority 999999, above every other kind.
		AddFullComment(CommentType.BADGE, (int)_badge, 999999, GUIImage.Load(BadgeModel.GetIconName(_badge)), BadgeModel.GetBadgeTitle(_badge), BadgeModel.GetBadgeComment(_badge), false);
	}

	public void AddTutorialComment(int tutorialID, string _message) {
		AddFullComment(CommentType.TUTORIAL, tutorialID, tutorialID, GUIImage.Load("tutorial"), "Hint!", _message, false);
	}

	public void AddFullComment(CommentType _type, int _id, int _priority, GUIImage _icon, string _heading, string _info, bool _progressive) {
		// Comments are accepted only in the states listed, so none appear during the outro.
		if (tsm.State != LevelState.PLAY && tsm.State != LevelState.GOALS_INTRO && tsm.State != LevelState.BADGE_OUTRO && tsm.State != LevelState.FINAL_TOUCH && tsm.State != LevelState.EXTRA_TIME) {
			return;
		}
		// A new comment replaces the current one if there is none, the current one is leaving, or
		// the new priority is strictly higher. At equal or lower priority the new one is dropped,
		// so a goal comment (100002) over tutorial 100003 is lost.
		if (comment == null || comment.tsm.State == BaseState.EXITING || comment.tsm.State == BaseState.GONE || _priority > comment.priority) {
			if (comment != null && (comment.tsm.State == BaseState.ENTERING || comment.tsm.State == BaseState.IDLE)) {
				comment.Exit();
			}
			comment = new CommentView(_type, _id, _priority, _icon, _heading, _info, true, _progressive, this);
			AddSubviewBelowSubview(comment, scoreView);
		}
	}

	private static float Interpolation_food_x(float x0, float x1, float t) {
		// Each axis is tweened alone. Zeroing the other coordinate lets one parabolic path with a
		// -128 arc supply x here and y below, and together they trace the food's arc.
		Vector2 point = Interpolation.Parabolic(new Vector2(x0, 0f), new Vector2(x1, 0f), -128f, t);
		return point.x;
	}

	private static float Interpolation_food_y(float y0, float y1, float t) {
		Vector2 point = Interpolation.Parabolic(new Vector2(0f, y0), new Vector2(0f, y1), -128f, t);
		return point.y;
	}

	private void Timer_addNewCrate() {
		board.grid.foods[0, 0].Superview.AddSubview(m_view_new_crate);
	}

	private void Timer_LayerCrate() {
		// Logs which piece is missing, then moves the falling crate just below the saved food.
		// Both crate views share the foods' superview, so the reordering happens there.
		GUIView crate = m_view_new_crate;
		if (crate == null) {
			Debug.Log("m_view_crate null!");
		}
		if (crate.Superview == null) {
			Debug.Log("m_view_crate.Superview null!");
		}
		if (m_view_in_front_of_crate == null) {
			Debug.Log("m_view_in_front_of_crate null!");
		}
		m_view_crate.Superview.AddSubviewBelowSubview(crate, m_view_in_front_of_crate);
	}

	private void Timer_FinishedTutorialsComment() {
		// The closing tutorial message reuses the goal priority and the first generic goal's icon.
		AddFullComment(CommentType.GOAL, 0, 100002, GUIImage.Load(GoalModel.GENERIC[0].icon), "Goal Complete!", "Great, you've finished the tutorial. Now eat as many foods as you can before time runs out!", false);
	}

	private void Timer_GoalsOutro() {
		tsm.State = LevelState.GOALS_OUTRO;
	}

	private void Timer_FinalTouchIntro() {
		AddBadgeComment(BadgeType.FINISHER, 999999f);
	}

	private void Timer_FinalTouchOutro() {
		tsm.State = LevelState.FINAL_TOUCH;
	}

	private void Timer_ClockMasterIntro() {
		AddBadgeComment(BadgeType.CLOCKER, 999999f);
	}

	private void Timer_ClockMasterIncrement() {
		// Floors a negative clock at 0 so that ten increments end at exactly 10.
		if (levelTimer < 0f) {
			levelTimer = 0f;
		}
		Audio.PlaySound(SFX.ANIMAL_CHOMP);
		levelTimer++;
		timerView.UpdateTimer();
	}

	private void Timer_ClockMasterOutro() {
		// Returning to PLAY resets the real-time clock mark in EnterState.
		tsm.State = LevelState.PLAY;
	}

	private void TweenCallback_RemoveView(Tweenable obj) {
		// Shared end callback that removes shadows and smoke particles after their tweens.
		GUIView view = obj as GUIView;
		view.RemoveFromSuperview();
	}

	private void TweenCallback_CrateRiseSound(Tweenable obj) {
		Audio.PlaySound(SFX.CRATE_RISE);
	}

	private void TweenCallback_CrateAscended(Tweenable obj) {
		m_view_crate.RemoveFromSuperview();
	}

	private void TweenCallback_CrateOpened(Tweenable obj) {
		m_view_crate.Image = m_image_box_open;
	}

	private void TweenCallback_CreateCrateSmoke(Tweenable obj) {
		for (int i = 0; i < SMOKE_PARTICLES; i++) {
			// Each particle picks a side, starts up to 64 pixels across on that side and 52 below
			// the crate's centre, then drifts, fades out and grows from 0.5 to 2 before removal.
			int side = Util.Heads() ? -1 : 1;
			float duration = Util.GetRand(SMOKE_DURATION_MIN, SMOKE_DURATION_MAX);
			float offsetX = side * Util.GetRand(SMOKE_OFFSET_MIN_X, SMOKE_OFFSET_MAX_X);
			float offsetY = Util.GetRand(SMOKE_OFFSET_MIN_Y, SMOKE_OFFSET_MAX_Y);
			ImageView particle = new ImageView(m_image_particle_list[Util.GetRand(m_image_particle_list.Length)]);
			if (side == -1) {
				particle.Center = m_view_crate.Center + new Vector2(Util.GetRand(SMOKE_DIR_MIN_X, 0f), SMOKE_DIR_Y);
			}
			if (side == 1) {
				particle.Center = m_view_crate.Center + new Vector2(Util.GetRand(0f, SMOKE_DIR_MAX_X), SMOKE_DIR_Y);
			}
			particle.Alpha = SMOKE_ALPHA;
			particle.SetScale(SMOKE_MIN_SCALE);
			particle.Tweener.Using(new Interpolation.Delegate(Mathf.Lerp)).ForDuration(duration).MoveX(particle.X + offsetX).MoveY(particle.Y + offsetY).FadeTo(0f).ScaleTo(SMOKE_MAX_SCALE).Tween(TweenCallback_RemoveView);
			m_view_crate.Superview.AddSubview(particle);
		}
	}

	private void TweenCallback_FoodLanded(Tweenable obj) {
		Audio.PlaySound(SFX.FOOD_LAND);
	}

	private void TweenCallback_FoodSpawned(Tweenable obj) {
		Audio.PlaySound(SFX.EAT);
	}

	private void TweenCallback_PopupGoalsIntro(Tweenable obj) {
		// Once the drop ends, the grid goes below the wave layer again before the goals intro
		// opens.
		board.AddSubviewBelowSubview(board.grid, board.wavesHolder);
		tsm.State = LevelState.GOALS_INTRO;
	}

	private void Timer_fadeOutCrate() {
		// Fades the falling crate over 0.5 s; a matching 0.5 s timer removes it.
		m_view_new_crate.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(0.5f).FadeTo(0f).Tween();
		new Timer(Timer_removeCrate, 0.5f, false).Start();
	}

	private void Timer_removeCrate() {
		m_view_new_crate.RemoveFromSuperview();
	}

	/// <summary>
	/// Logs the level summary followed by goal, combo, animal and powerup dumps.
	/// </summary>
	public void Print() {
		Debug.Log(ToString());
		PrintGoals();
		PrintCombos();
		PrintAnimals();
		PrintPowerups();
	}

	public void PrintComment() {
		if (comment != null) {
			Debug.Log(comment.ToString());
		}
	}

	public void PrintGoals() {
		for (int i = 0; i < Avatar.CURRENT_GOALS; i++) {
			if (FTModel.Player.goalsCurrent[i].id != GoalID.DEBUG) {
				// The slot index is cast to GoalType for its label.
				Debug.Log((GoalType)i + " goal " + (FTModel.Player.IsGoalAchieved(FTModel.Player.goalsCurrent[i]) ? "Complete!" : "Incomplete..."));
				FTModel.Player.goalsCurrent[i].Print();
			} else {
				Debug.Log((GoalType)i + " goal invalid!");
			}
		}
	}

	public void PrintAnimals() {
		Debug.Log("Animals, total fed: " + animalsTotal + ", total masked fed: " + animalsTotalMasked + ", paused fed: " + pausedFed + ", gold eaten: " + goldEaten);
		for (int i = 0; i < combosAnimal.Length; i++) {
			StringBuilder line = new StringBuilder();
			// Numbered from 1, pairing each animal's combo and fed counts.
			line.Append(i + 1);
			line.Append("). ");
			line.Append(((AnimalType)i).ToString());
			line.Append(" combos: ");
			line.Append(combosAnimal[i]);
			line.Append(", fed: ");
			line.Append(animalsFed[i]);
			Debug.Log(line);
		}
	}

	public void PrintPowerups() {
		Debug.Log("Powerups, total used: " + powerupsTotal);
		for (int i = 0; i < powerupsUsed.Length; i++) {
			StringBuilder line = new StringBuilder();
			line.Append(i + 1);
			line.Append("). ");
			line.Append(((PowerupType)i).ToString());
			line.Append(" used: ");
			line.Append(powerupsUsed[i]);
			Debug.Log(line);
		}
	}

	public void PrintCombos() {
		Debug.Log("Combos, total created: " + combosTotal + ", longest combo: " + combosLongest + ", simultaneous combos: " + combosSimultaneous + ", masked combos: " + combosMasked + ", longest masked combo " + combosLongestMasked + ", post-badge combos: " + combosPostBadge + ", longest post-badge combo: " + combosPostLongest);
		Debug.Log("10+ : " + combosHigh[COMBOS_10]);
		Debug.Log("15+ : " + combosHigh[COMBOS_15]);
		Debug.Log("20+ : " + combosHigh[COMBOS_20]);
		Debug.Log("25+ : " + combosHigh[COMBOS_25]);
		Debug.Log("30+ : " + combosHigh[COMBOS_30]);
	}

	public override string ToString() {
		StringBuilder text = new StringBuilder();
		// The type name, the state machine and the score counters, on two lines.
		text.Append(GetType().ToString());
		text.Append(tsm.ToString());
		text.Append("\n");
		text.Append("Score: ");
		text.Append(score);
		text.Append(", ScoreJokerBadge: ");
		text.Append(scoreJokerBadge);
		text.Append(", ScorePostBadge: ");
		text.Append(scorePostBadge);
		text.Append(", HintUses: ");
		text.Append(hintUses);
		return text.ToString();
	}
}
