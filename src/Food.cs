/*
 * Models one food tile on the grid: it holds a food type or powerup, draws it through a child
 * ImageView, and runs a TSM<FoodState> whose per-frame Update drives tweens, slides, tornado
 * spirals, mowing and shaking, then hands results back to the grid, board and level. ExitState
 * runs when a state is left and often rerolls the tile's type, so callers set the new State before
 * calling ReloadImage. MouseDown fires the effect of a clicked powerup tile, and MakePowerup and
 * MakeGold decide what a tile becomes. GetLightScore builds a bit mask that picks the underlay
 * image from how the tile's wave borders its neighbours.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class Food : GUIView
{
	public const float FOOD_POP = 0.5f;
	public const float ALMOST_SCALAR = 0.25f;
	/// <summary>
	/// Distance in frame units from target at which SLIDING hands over to ALMOST_SLID. The tile
	/// stays edible from that point while it finishes moving.
	/// </summary>
	public const float ALMOST_SLID = 8.0f;
	/// <summary>
	/// Edible accepts a tile in POPPING, SHUFFLE_GROW or BLUE_POTION_MUTATE_POP once the image's x
	/// scale passes this value.
	/// </summary>
	public const float EDIBLE_SIZE = 0.25f;
	public const float EDIBLE_ALPHA = 0.25f;
	/// <summary>
	/// Slide speeds are in units per second and are scaled by FTTime.deltaTime. Velocity is clamped
	/// to [175, 700] and grows by 600 per second; for example, it goes from 175 to 475 after 0.5 s.
	/// </summary>
	public const float SLIDE_MIN_SPEED = 175.0f;
	public const float SLIDE_MAX_SPEED = 700.0f;
	public const float SLIDE_ACCELERATION = 600.0f;
	/// <summary>
	/// In SHAKING the image's y offset steps by 1 every 0.03 s and turns back at ±SHAKE_MAX_OFFSET.
	/// </summary>
	public const float SHAKE_FREQUENCY = 0.03f;
	public const float SHAKE_MAX_OFFSET = 1.0f;
	public Grid grid;
	public FoodType type;
	public TSM<FoodState> tsm;
	public PowerupType powerup;
	public FoodType mutator;
	public CellView scalarGlow;
	public ImageView image;
	public int row;
	public int column;
	/// <summary>
	/// In a mowing tile this counts the steps left, starting at 10. GetLightScore and its helpers
	/// compare it between cells as a group id. It defaults to -1.
	/// </summary>
	public int wave;
	/// <summary>
	/// Id of the board squadron this tile belongs to, or -1. The shrink states look it up to decide
	/// when FoodGone is called.
	/// </summary>
	public int squadron;
	public Dir direction;
	public float velocity;
	/// <summary>
	/// Destination Origin for sliding and mowing. For a mower it is in grid-offset space (food
	/// Origin plus grid.Origin).
	/// </summary>
	public Vector2 target;
	public Vector2 previousLink;
	public Post flightPost;
    /// <summary>
    /// Tornado spiral centre. It starts as Util.NEGATIVE_VECTOR, and the spiral step is skipped
    /// whenever it equals Center.
    /// </summary>
    public Vector2 flightRotationCenter;
    public Vector2 flightOrigin;
    public float flightRadius;
    public float flightAngle;
	public Vector2 shakeOffset;
	public Pol shakePolarity;
	public bool shaking;
	public bool gold;
	public int goldNumber;
	public bool jokerLink;
	public bool flightReaction;
    /// <summary>
    /// Seconds since the last lawnmower exhaust puff; it is reset every 0.1 s.
    /// </summary>
    public float time_mowing;

	/// <summary>
	/// Parameterless form: DEBUG type, no grid, row and column -1.
	/// </summary>
	public Food() : this(null, FoodType.DEBUG, Dir.NONE, -1, -1) {}

	public Food(Grid _grid, FoodType _type, Dir _direction, int _row, int _column) : base()
	{
		grid = _grid;
		type = _type;
		direction = _direction;
		row = _row;
		column = _column;
		wave = -1;
		squadron = -1;
		powerup = PowerupType.DEBUG;
		gold = false;
		goldNumber = 0;
		jokerLink = false;
		flightReaction = false;
		mutator = FoodType.DEBUG;
		previousLink = Util.NEGATIVE_VECTOR;
		flightPost = null;
		flightRotationCenter = Util.NEGATIVE_VECTOR;

		// Cells are Const.HEADING_FONT square, so row 2, column 3 starts at (3·H, 2·H).
		Rect frame = new Rect(column * Const.HEADING_FONT, row * Const.HEADING_FONT, Const.HEADING_FONT, Const.HEADING_FONT);
		Frame = frame;

		// target starts at the tile's own position, so a tile that has not been told to slide is
		// already at its destination.
		target = Origin;

		// gold is still false here, so this loads the plain name. ReloadImage at the end loads it
		// again and also sizes the view.
		image = new ImageView(GUIImage.Load((type.ToString() + (!gold ? "" : "_gold")).ToLower()));
		AddSubview(image);

		tsm = new TSM<FoodState>();
		// The enter and exit delegates are wired before State is first assigned.
		tsm.EnterStateDelegate = new TSM<FoodState>.TSMDelegate(EnterState);
		tsm.ExitStateDelegate = new TSM<FoodState>.TSMDelegate(ExitState);
		tsm.State = FoodState.DEFAULT;

		ReloadImage();
	}

	/// <summary>
	/// Copy constructor, used for mower links. It copies the grid, cell, flags, flight and motion
	/// fields. Tornado spiral fields, shake state and the image's own angle are not copied; the
	/// mower code sets link.image.Angle itself.
	/// </summary>
	public Food(Food _food) : base()
	{
		grid = _food.grid;
		type = _food.type;
		direction = _food.direction;
		row = _food.row;
		column = _food.column;
		gold = _food.gold;
		goldNumber = _food.goldNumber;
		jokerLink = _food.jokerLink;
		powerup = _food.powerup;
		mutator = _food.mutator;
		wave = _food.wave;
		squadron = _food.squadron;
		previousLink = _food.previousLink;
		flightPost = _food.flightPost;
		target = _food.target;
		velocity = _food.velocity;

		Frame = _food.Frame;
		Angle = _food.Angle;

		if (type == FoodType.POWERUP)
		{
			// A powerup copy starts with an empty image; ReloadImage below picks the name from
			// powerup and mutator.
			image = new ImageView();
		}
		else
		{
			image = new ImageView(GUIImage.Load((type.ToString() + (!gold ? "" : "_gold")).ToLower()));
		}
		AddSubview(image);

		tsm = new TSM<FoodState>();
		tsm.EnterStateDelegate = new TSM<FoodState>.TSMDelegate(EnterState);
		tsm.ExitStateDelegate = new TSM<FoodState>.TSMDelegate(ExitState);
		// Writes the source's raw state and timer straight into the TSM, not through State, so the
		// copy resumes at the same point.
		tsm.m_state = _food.tsm.m_state;
		tsm.m_state_time = _food.tsm.m_state_time;

		ReloadImage();
	}

	/// <summary>
	/// Runs on leaving a state. This is where a used or eaten tile gets its next type, so code that
	/// switches away from these states must reload the image afterwards.
	/// </summary>
	public void ExitState(FoodState state)
	{
		switch (state)
		{
			case FoodState.EMPTY_SHRINK:
			case FoodState.MOWER_SHRINK:
			case FoodState.BEING_EATEN:
			{
				image.SetScale(1.0f);
				image.Alpha = 1.0f;
				// Refill with a random type suited to this cell and clear any powerup, so the tile
				// comes back as plain food.
				type = grid.GetRandomFood(row, column);
				powerup = PowerupType.DEBUG;
				break;
			}

			case FoodState.ALMOST_SLID:
			{
				velocity = 0.0f;
				// Arriving ends the slide: speed resets and the directional squish plays.
				Squish();
				break;
			}

			case FoodState.SHUFFLE_SHRINK:
			{
				image.SetScale(1.0f);
				type = grid.GetRandomFood(row, column, 0.985f);
				powerup = PowerupType.DEBUG;
				break;
			}

			case FoodState.SNOWBALL_SHRINK:
			{
				// A snowballed tile keeps its type; only the scale and powerup are reset.
				image.SetScale(1.0f);
				powerup = PowerupType.DEBUG;
				break;
			}

			case FoodState.TORNADO_OUT:
			{
				powerup = PowerupType.DEBUG;
				break;
			}

			case FoodState.GONE:
			{
				image.Hidden = false;
				break;
			}

			case FoodState.SHAKING:
			{
				// Undo the jitter so the image sits back at its rest position.
				image.Origin = Vector2.zero;
				shakeOffset = Vector2.zero;
				shakePolarity = Pol.DEFAULT;
				break;
			}

			case FoodState.MOWING:
			{
				Audio.stream_mowing.Stop();
				break;
			}

			default: break;
		}
	}

	/// <summary>
	/// Per-frame driver. Each case waits on a tween, a timer or a position, then moves the TSM on
	/// or calls back into the grid.
	/// </summary>
	protected override void Update()
	{
		switch (tsm.State)
		{
			case FoodState.POPPING:
			case FoodState.SHUFFLE_GROW:
			{
				Vector2 size = image.Scale;
				float threshold = 0.25f;
				// From the frame the grow tween reaches a quarter scale, the tile counts for
				// adjacent-wave checks, matching the threshold in Edible.
				if (size.x >= threshold)
				{
					if (gold)
					{
						Audio.PlaySound(SFX.GOLD_SPAWN);
					}
					grid.CheckAdjacentWaves(this);
				}
				break;
			}

			case FoodState.TORNADO_OUT:
			{
				if (!image.Tweener.IsTweening())
				{
					// When the out tween ends the tile switches to TORNADO_IN and reloads, so any
					// type set during the flight shows on the way back.
					tsm.State = FoodState.TORNADO_IN;
					ReloadImage();
				}
				else
				{
					if (flightRotationCenter != Center)
					{
						float dt = image.Tweener.CheckProgress();
						// Spiral outward-in: over tween progress dt from 0 to 1 the angle sweeps
						// 1.5π and the radius shrinks from flightRadius to 10% of it. For example,
						// dt 0.5 gives angle flightAngle + 0.75π and radius 0.55·flightRadius.
						float angle = flightAngle + (dt * Mathf.PI * 1.5f);
						float tilt = 0.9f;
						float newX = flightRotationCenter.x + (flightRadius * (1.0f - (dt * tilt)) * Mathf.Cos(angle));
						float newY = flightRotationCenter.y + (flightRadius * (1.0f - (dt * tilt)) * Mathf.Sin(angle));
						Vector2 point = new Vector2(newX, newY);

						Center = point;
					}
				}
				break;
			}

			case FoodState.TORNADO_IN:
			{
				if (!image.Tweener.IsTweening())
				{
					// Snap exactly to the starting point so rounding in the spiral leaves no
					// drift.
					Center = flightOrigin;
					grid.CheckAdjacentWaves(this);
				}
				else
				{
					if (flightRotationCenter != Center)
					{
						float dt = image.Tweener.CheckProgress();
						// Mirror of TORNADO_OUT: the angle runs from flightAngle − 1.5π up to
						// flightAngle and the radius grows from 0.1 to 1.0 of flightRadius, ending
						// where the outward spiral began.
						float angle = flightAngle + ((1.0f - dt) * -Mathf.PI * 1.5f);
						float tilt = 0.9f;
						float newX = flightRotationCenter.x + (flightRadius * (0.1f + (dt * tilt)) * Mathf.Cos(angle));
						float newY = flightRotationCenter.y + (flightRadius * (0.1f + (dt * tilt)) * Mathf.Sin(angle));
						Vector2 point = new Vector2(newX, newY);

						Center = point;
					}
				}
				break;
			}

			case FoodState.POWERUP_POP:
			case FoodState.BLUE_POTION_MUTATE_POP:
			{
				if (!image.Tweener.IsTweening())
				{
					if (gold)
					{
						Audio.PlaySound(SFX.GOLD_SPAWN);
					}
					tsm.State = FoodState.DEFAULT;
				}
				break;
			}

			case FoodState.SLIDING:
			{
				// Timer reads as time elapsed since its stored mark. A mark set in the future (see
				// TransformThroughPotion) reads negative, so this waits out any start delay.
				if (tsm.Timer >= 0.0f)
				{
					bool closeEnough = Vector2.Distance(Origin, target) < ALMOST_SLID;
					if (closeEnough)
					{
						tsm.State = FoodState.ALMOST_SLID;
					}
					else
					{
						Origin = Util.Move(Origin, target, velocity * FTTime.deltaTime);
						if (velocity < SLIDE_MAX_SPEED)
						{
							velocity = Mathf.Clamp(velocity + (SLIDE_ACCELERATION * FTTime.deltaTime), SLIDE_MIN_SPEED, SLIDE_MAX_SPEED);
						}
					}
				}
				break;
			}

			case FoodState.ALMOST_SLID:
			{
				// Util.Move is expected to land exactly on target; only exact arrival triggers the
				// wave check.
				if (Origin == target)
				{
					grid.CheckAdjacentWaves(this);
				}
				else
				{
					Origin = Util.Move(Origin, target, velocity * FTTime.deltaTime);
					if (velocity < SLIDE_MAX_SPEED)
					{
						velocity = Mathf.Clamp(velocity + (SLIDE_ACCELERATION * FTTime.deltaTime), SLIDE_MIN_SPEED, SLIDE_MAX_SPEED);
					}
				}
				break;
			}

			case FoodState.FLAGGED: break;

			case FoodState.BEING_EATEN:
			{
				if (!image.Tweener.IsTweening())
				{
					tsm.State = FoodState.GONE;
					grid.FoodGone(this);
				}
				break;
			}

			case FoodState.EMPTY_SHRINK:
			{
				if (!image.Tweener.IsTweening())
				{
					tsm.State = FoodState.GONE;
					// Only the last finished member of a squadron removes the squadron and reports
					// FoodGone. A tile with no matching squadron goes GONE without reporting.
					Squadron squadron = grid.board.GetSquadron(this.squadron);
					if ((squadron != null))
					{
						squadron.RemoveFood(this);
						if (squadron.IsFinished())
						{
							grid.board.RemoveSquadron(this.squadron);
							grid.FoodGone(this);
						}
					}
				}
				break;
			}

			case FoodState.MOWER_SHRINK:
			{
				if (!image.Tweener.IsTweening())
				{
					tsm.State = FoodState.GONE;
					Squadron squadron = grid.board.GetSquadron(this.squadron);
					if ((squadron != null))
					{
						squadron.RemoveFood(this);
						if (squadron.IsFinished())
						{
							grid.board.RemoveSquadron(this.squadron);
							grid.FoodGone(this);
						}
					}
				}
				break;
			}

			case FoodState.SHUFFLE_SHRINK:
			{
				if (!image.Tweener.IsTweening())
				{
					// Setting State first runs ExitState, which rerolls type, so the reload
					// afterwards shows the new food.
					tsm.State = FoodState.SHUFFLE_GROW;
					ReloadImage();
				}
				break;
			}

			case FoodState.SNOWBALL_SHRINK:
			{
				if (!image.Tweener.IsTweening())
				{
					tsm.State = FoodState.SHUFFLE_GROW;
				}
				break;
			}

			case FoodState.RED_POTION_DELAY:
			{
				// Potion delay states wait for the start delay from TransformThroughPotion, then
				// puff in the potion's colour and show the type it set.
				if (tsm.Timer >= 0.0f)
				{
					tsm.State = FoodState.POPPING;
					FX.EventPotionMutate(Superview, Center, 0.0f, Colours.CRIMSON);
					Audio.PlaySound(SFX.POWERUP_POTION_POOF);
					ReloadImage();
				}
				break;
			}

			case FoodState.BLUE_POTION_DELAY:
			{
				if (tsm.Timer >= 0.0f)
				{
					tsm.State = FoodState.BLUE_POTION_MUTATE_POP;
					FX.EventPotionMutate(Superview, Center, 0.0f, Colours.DENIM);
					Audio.PlaySound(SFX.POWERUP_POTION_POOF);
					ReloadImage();
				}
				break;
			}

			case FoodState.YELLOW_POTION_DELAY:
			{
				if (tsm.Timer >= 0.0f)
				{
					tsm.State = FoodState.POPPING;
					FX.EventPotionMutate(Superview, Center, 0.0f, Colours.GOLD);
					Audio.PlaySound(SFX.POWERUP_POTION_POOF);
					ReloadImage();
				}
				break;
			}

			case FoodState.GREEN_POTION_DELAY:
			{
				if (tsm.Timer >= 0.0f)
				{
					tsm.State = FoodState.POPPING;
					FX.EventPotionMutate(Superview, Center, 0.0f, Colours.EMERALD);
					Audio.PlaySound(SFX.POWERUP_POTION_POOF);
					ReloadImage();
				}
				break;
			}

			case FoodState.BOMB_BLOW:
			{
				if (tsm.Timer >= 0.0f)
				{
					// Gold points for a bombed tile pop up one tile up and to the left of it.
					Vector2 offset = new Vector2(-Const.HEADING_FONT, -Const.HEADING_FONT);
					AddGoldPoints(offset);
					tsm.State = FoodState.BOMB_FLY;
				}
				break;
			}

			case FoodState.BOMB_FLY:
			{
				// The flight uses the view's own Tweener, not the image's. When it lands, an
				// available post reacts with a NOM popup before the tile shrinks away.
				if (!Tweener.IsTweening())
				{
					if (flightReaction && flightPost.Available())
					{
						grid.board.AddSubview(new PopupView(PopupType.NOM, Origin, 0.0f, null, flightPost.GetAnimalColour(), false));
						Audio.PlaySound(SFX.ANIMAL_CHOMP);
					}
					tsm.State = FoodState.EMPTY_SHRINK;
				}

				break;
			}

			case FoodState.MOWER_FLY:
			{
				if (!Tweener.IsTweening())
				{
					if (flightReaction && flightPost.Available())
					{
						grid.board.AddSubview(new PopupView(PopupType.NOM, Origin, 0.0f, null, flightPost.GetAnimalColour(), false));

						// The chomp animation and sound play only when the post's mask type is
						// DEBUG.
						if(flightPost.maskType == AnimalType.DEBUG)
						{
							flightPost.animation.ChangeAnim(Anim.EATING_SINGLE);
							Audio.PlaySound(SFX.ANIMAL_CHOMP);
						}
					}
					tsm.State = FoodState.EMPTY_SHRINK;
				}
				break;
			}

			case FoodState.MOWING_START:
			{
				// Passes straight through so MOWING starts on the next frame.
				tsm.State = FoodState.MOWING;
				break;
			}

			case FoodState.MOWING:
			{
				time_mowing += FTTime.deltaTime;
				if(time_mowing >= 0.1f)
				{
					FX.EventLawnmowerProducesExhaust(Superview, Center, direction);
					time_mowing = 0;
				}
				if (Origin == target)
				{
					// Here `target` is a local Food and shadows the field; `this.target` is the
					// Vector2 destination.
					wave--;
					Dir oldDirection = direction;
					Food target = GetNewMowTarget();

					if (wave == 0 || target == null)
					{
						// Dir's integer value is used as quarter turns: 0 is unrotated and 1 is
						// −π/2.
						image.Angle = -(int)oldDirection * Mathf.PI * 0.5f;
						tsm.State = FoodState.MOWER_SHRINK;
						
						// Score grows with steps taken: a full run ending at wave 0 gives 10·75 +
						// 100 = 850, and a mower stopped at wave 7 gives 3·75 + 100 = 325.
						int points = ((10 - wave) * 75) + 100;
						if (points > 75)
						{
							grid.board.level.AddPoints(points);
							grid.board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, grid.board.Origin + Origin + Const.HALF_TILE, points.ToString(), true));

							if (jokerLink)
							{
								grid.board.level.scoreJokerBadge = points;
								grid.board.level.CheckAllGoals();
							}
						}

						// The board shakes only when the mower stops early with no target.
						if (wave != 0)
						{
							grid.shaker.Shake(ShakeType.MOWER);
						}
						Audio.stream_mowing.Stop();
					}
					else
					{
						target.AddGoldPoints(Const.VECTOR_ZERO);
						row = target.row;
						column = target.column;
						this.target = target.Origin + grid.Origin;

						// The eaten tile is copied into a link that flies to the nearest post as
						// part of this squadron, while the original cell is refilled below.
						Food link = new Food(target);
						link.Origin = link.Origin;
						link.squadron = squadron;
						link.flightPost = grid.GetClosestPost(link);
						link.target = link.flightPost.Origin - grid.Origin;
						link.flightReaction = false;
						grid.board.level.RegisterAnimal(link.type);

						grid.board.GetSquadron(squadron).AddFood(link);
						grid.board.GetSquadron(squadron).PruneFlightReactions();

						link.tsm.State = FoodState.MOWER_FLY;

						target.type = this.mutator;
						// The refill waits longer for later steps: at wave 9 the delay is (10 − 9
						// + 1)·0.075 + 0.65 = 0.8 s.
						float delay = ((10 - wave + 1) * 0.075f) + 0.65f;
						target.image.Tweener.Wait(delay);
						target.tsm.State = FoodState.SHUFFLE_GROW;
						target.ReloadImage();
					}
				}
				else
				{
					// The mower moves at 307 units per second.
					float speed = 307f * FTTime.deltaTime;
					Origin = Util.Move(Origin, target, speed);
					float scaleVariance = 0.25f;
					float frequency = 8f * 2f;
					// Wobble: x = 1.25 + 0.25·sin(16t) ranges from 1.0 to 1.5, and y uses cos, so
					// the axes pulse out of phase.
					float x = 1 + scaleVariance + Mathf.Sin(tsm.Timer * frequency) * scaleVariance;
					float y = 1 + scaleVariance + Mathf.Cos(tsm.Timer * frequency) * scaleVariance;
					image.Scale = new Vector2(x, y);
				}
				break;
			}

			case FoodState.SHAKING:
			{
				if (tsm.Timer >= SHAKE_FREQUENCY)
				{
					// Storing the current time restarts the step interval.
					tsm.Timer = FTTime.time;

					// With polarity DEFAULT the offset never moves, so shaking only runs once a
					// polarity is set.
					if (shakePolarity == Pol.POSITIVE)
					{
						shakeOffset.y += 1.0f;
					}
					else if (shakePolarity == Pol.NEGATIVE)
					{
						shakeOffset.y -= 1.0f;
					}

					if (shakeOffset.y == SHAKE_MAX_OFFSET)
					{
						shakePolarity = Pol.NEGATIVE;
					}
					else if (shakeOffset.y == -SHAKE_MAX_OFFSET)
					{
						shakePolarity = Pol.POSITIVE;
					}

					image.Origin = shakeOffset;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Only an edible powerup tile on a level that allows clicks fires here; any other click goes
	/// on to NextResponder.
	/// </summary>
	public override void MouseDown(GUIEvent state)
	{
		if ((type == FoodType.POWERUP) && Edible() && grid.board.level.AllowClick())
		{
			grid.board.level.RegisterPowerup(powerup);
			PowerUpper.PowerupUsed(powerup);

			if (FTModel.Player.badge == BadgeType.ROOKIE &&
				grid.board.hintPowerupGlow != null &&
				grid.board.hintPowerupGlow.Matches(this))
			{
				grid.board.level.hintUses++;
				grid.board.level.CheckAllGoals();
			}

			// A comment with priority 100005 is closed once a rookie player who has not completed
			// GETTING_STARTED uses a powerup.
			if (FTModel.Player.badge == BadgeType.ROOKIE &&
				!FTModel.Player.IsGoalCompleted(GoalID.GETTING_STARTED) && 
				(grid.board.level.comment != null && 
				grid.board.level.comment.priority == 100005))
			{
				grid.board.level.comment.Exit();
			}

			grid.board.RemoveAnimalHint(null);
			grid.board.RemovePowerupHint();
			grid.board.level.AddComment(PowerupModel.GetComment(powerup), 100000);
			
			switch (powerup)
			{
				case PowerupType.MASK:
				{
					// The board mask is turned on; direction comes from the tile's quadrant, and
					// the shrink rerolls the tile's type on exit.
					grid.board.PowerupMask(true, int.MinValue);

					direction = grid.GetQuadrantDir(this);
					tsm.State = FoodState.SHUFFLE_SHRINK;
					Audio.PlaySound(SFX.MASK);
					break;
				}

				case PowerupType.BOMB:
				{
					grid.PowerupBomb(this);
					direction = Dir.DOWN;
					// BEING_EATEN ends in FoodGone, and leaving it refills the cell.
					tsm.State = FoodState.BEING_EATEN;
					break;
				}

				case PowerupType.MOWER:
				{
					FoodType mutatorType = grid.GetRandomFood(row, column);
					// The squadron id is taken from the board's counter before AddSquadron.
					this.squadron = grid.board.squadronsCounter;
					Squadron squadron = grid.board.AddSquadron(this.squadron);

					// The copy becomes the moving mower with 10 steps and the shared mutator type.
					// The clicked tile stays in its cell, turns into that mutator and pops in
					// after 0.65 s.
					Food link = new Food(this);
					link.mutator = mutatorType;
					link.image.Angle = image.Angle;
					link.wave = 10;
					link.tsm.State = FoodState.MOWING_START;
					link.ReloadImage();

					squadron.AddFood(link);

					type = mutatorType;
					powerup = PowerupType.DEBUG;
					image.Tweener.Wait(0.65f);
					direction = Dir.NONE;
					tsm.State = FoodState.POPPING;
					ReloadImage();

					Audio.PlaySound(SFX.LAWNMOWER_START);

					break;
				}

				case PowerupType.TORNADO:
				{
					grid.PowerupTornado(this);
					Audio.PlaySound(SFX.TORNADO);	
					break;
				}

				case PowerupType.SNOWBALL:
				{
					grid.PowerupSnowball(this);
					Audio.PlaySound(SFX.COLD);
					break;
				}

				case PowerupType.SHUFFLE:
				{
					grid.PowerupShuffle(this);
					Audio.PlaySound(SFX.SHUFFLE);
					break;
				}

				case PowerupType.RED_POTION:
				{
					Audio.PlaySound(SFX.POWERUP_POTION);
					FX.EventPotionActivate(Superview, Center, powerup);
					grid.PowerupRedPotion();
					tsm.State = FoodState.SHUFFLE_SHRINK;
					break;
				}

				case PowerupType.BLUE_POTION:
				{
					Audio.PlaySound(SFX.POWERUP_POTION);
					FX.EventPotionActivate(Superview, Center, powerup);

					int mutateCount = 2;
					int banes = 0;
					banes += PowerUpper.powerupCounters[8];
					banes += PowerUpper.powerupCounters[7];

					for (int i = 0; i < mutateCount; i++)
					{
						// Two delayed calls to PowerupBluePotion, at 0.5 s and 1.0 s.
						Timer timer = new Timer(grid.PowerupBluePotion, 0.5f + (0.5f * i));
						timer.Start();
					}

					tsm.State = FoodState.SHUFFLE_SHRINK;
					break;
				}

				case PowerupType.YELLOW_POTION:
				{
					Audio.PlaySound(SFX.POWERUP_POTION);
					FX.EventPotionActivate(Superview, Center, powerup);
					grid.PowerupYellowPotion(this);
					break;
				}

				case PowerupType.GREEN_POTION:
				{
					Audio.PlaySound(SFX.POWERUP_POTION);
					FX.EventPotionActivate(Superview, Center, powerup);
					grid.PowerupGreenPotion(this);
					break;
				}

				case PowerupType.PAUSE:
				{
					Audio.PlaySound(SFX.PAUSE_IN);
					
					int points;
					// During FINAL_TOUCH the pause gives 1000 points and stops nothing. Otherwise
					// the level timer pauses for 5 s and it gives 500.
					if (grid.board.level.tsm.State == LevelState.FINAL_TOUCH)
					{
						points = 1000;
					}
					else
					{
						grid.board.level.pauseTimer = 5.0f;
						grid.board.level.timerView.Pulsate(true);
                        ((SlamView)grid.board.level.zoneBG).Paused = true;

						FX.CreateTimerSparkEffect(grid.board.level);
						Audio.PlayTickTock();
						grid.board.timerHighlights.Tweener.Paused = true;

						points = 500;
					}

					tsm.State = FoodState.SHUFFLE_SHRINK;
					grid.board.level.AddPoints(points);
					grid.board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, grid.board.Origin + grid.Origin + Origin + Const.HALF_TILE, points.ToString(), 0.3f));
					break;
				}

				default: break;
			}
		}
		else
		{
			NextResponder(state);
		}
	}

	/// <summary>
	/// Builds the asset name from the current fields: plain food loads the lowercase type with
	/// "_gold" appended when gold, a bomb loads "&lt;mutator&gt;_bomb", a DEBUG powerup loads
	/// "debug", and other powerups load their lowercase name. The view is then sized to the
	/// texture.
	/// </summary>
	public void ReloadImage()
	{
		string imageString;

		if (type != FoodType.POWERUP)
		{
			imageString = type.ToString().ToLower() + (!gold ? "" : "_gold");
		}
		else
		{
			switch (powerup)
			{
				case PowerupType.BOMB:
				{
					imageString = mutator.ToString().ToLower() + "_bomb";
					break;
				}

				case PowerupType.DEBUG:
				{
					imageString = "debug";
					break;
				}

				default: imageString = powerup.ToString().ToLower(); break;
			}
		}

		image.Image = GUIImage.Load(imageString);
		image.Width = image.Image.Width;
		image.Height = image.Image.Height;
	}

	/// <summary>
	/// Fully edible at rest, while shaking or when almost slid; growing tiles count once past
	/// EDIBLE_SIZE.
	/// </summary>
	public bool Edible()
	{
		return (tsm.State == FoodState.DEFAULT ||
		        tsm.State == FoodState.SHAKING ||
				tsm.State == FoodState.ALMOST_SLID ||
				(image.Scale.x > EDIBLE_SIZE &&
		        (tsm.State == FoodState.POPPING ||
		        tsm.State == FoodState.SHUFFLE_GROW ||
		        tsm.State == FoodState.BLUE_POTION_MUTATE_POP)));
	}

	/// <summary>
	/// Chooses the mower's next cell and may change direction. It goes straight ahead when that
	/// cell is edible plain food. Otherwise it turns to a random edible perpendicular side, or
	/// failing that it reverses, accepting only an edible non-powerup cell there. A null result
	/// ends the run.
	/// </summary>
	public Food GetNewMowTarget()
	{
		Food target = null;
		bool validTarget = false;

		target = grid.GetAdjacentFood(this, direction);
		if (target == null || !target.Edible() || target.type == FoodType.POWERUP)
		{
			// Despite the name, true here means the straight-ahead cell was rejected and a turn is
			// needed.
			validTarget = true;
		}

		if (validTarget) // NOTE Hack to make sure there are ALWAYS 10 links.
		{
			Dir back = Util.GetOppositeDir(direction);
			List<Dir> sides = GetPerpendiculars(direction);

			if (sides.Count == 0)
			{
				direction = back;
				target = grid.GetAdjacentFood(this, direction);
				if(target != null)
				{
					if (!target.Edible() || target.type == FoodType.POWERUP)
					{
						target = null;
					}
				}
			}
			else
			{
				direction = sides[Util.GetRand(sides.Count)];
				target = grid.GetAdjacentFood(this, direction);
			}

			// The image is re-rotated only when the direction changed.
			image.Angle = -(int)direction * Mathf.PI * 0.5f;
		}

		return target;
	}

	/// <summary>
	/// Lists the perpendicular sides whose neighbour is edible plain food. Directions other than
	/// the four cardinal ones give an empty list.
	/// </summary>
	public List<Dir> GetPerpendiculars(Dir direction)
	{
		List<Dir> sides = new List<Dir>();
		Food link = null;

		if (direction == Dir.UP || direction == Dir.DOWN)
		{
			link = grid.GetAdjacentFood(this, Dir.LEFT);
			if (link != null && link.Edible() && link.type != FoodType.POWERUP)
			{
				sides.Add(Dir.LEFT);
			}

			link = grid.GetAdjacentFood(this, Dir.RIGHT);
			if (link != null && link.Edible() && link.type != FoodType.POWERUP)
			{
				sides.Add(Dir.RIGHT);
			}
		}
		
		if (direction == Dir.LEFT || direction == Dir.RIGHT)
		{
			link = grid.GetAdjacentFood(this, Dir.UP);
			if (link != null && link.Edible() && link.type != FoodType.POWERUP)
			{
				sides.Add(Dir.UP);
			}

			link = grid.GetAdjacentFood(this, Dir.DOWN);
			if (link != null && link.Edible() && link.type != FoodType.POWERUP)
			{
				sides.Add(Dir.DOWN);
			}
		}

		return sides;
	}

	/// <summary>
	/// Only edible tiles change. A powerup hit by a potion is counted as used, adds to the yellow
	/// or green morph tally, and scores 1000, the value returned (otherwise 0). The timer is marked
	/// `delay` seconds ahead so the delay state waits that long.
	/// </summary>
	public int TransformThroughPotion (PowerupType potionType, FoodType newType, FoodState state, float delay)
	{
		int points = 0;

		if (Edible())
		{
			if (type == FoodType.POWERUP)
			{
				PowerUpper.PowerupUsed(powerup);

				if (potionType == PowerupType.YELLOW_POTION)
				{
					grid.board.level.yellowMorphs++;
				}

				if (potionType == PowerupType.GREEN_POTION)
				{
					grid.board.level.greenMorphs++;
				}

				points = 1000;
				grid.board.level.AddPoints(points);
				grid.board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, grid.board.Origin + Const.FULL_TILE + Origin + new Vector2(16, Const.HEADING_FONT), points.ToString(), true));
				grid.board.level.CheckAllGoals();
			}

			type = newType;
			tsm.State = state;
			tsm.Timer = FTTime.time + delay;
		}

		return points;
	}

	public void MakeGold()
	{
		float threshold = Util.GetRand();
		bool badge = FTModel.Player.badge == BadgeType.GOLDER;
		// This local shadows the field and means "is ordinary food".
		bool type = this.type != FoodType.POWERUP && this.type != FoodType.DEBUG;
		bool corrected = FTTime.time - grid.lastGold >= 6.5f; // NOTE Increases the chance the next tile will turn gold.
		bool increased = threshold < 0.15f; // NOTE Makes jackpot rare-ish.
		bool enough = FTTime.time - grid.lastGold >= 15.5f; // NOTE Guarantees gold after a long wait.
		bool tutorial = grid.board.level.tsm.State == LevelState.TUTORIAL;

		// Only for GOLDER players and ordinary food. For example, 10 s after the last gold the
		// roll succeeds 15% of the time, after 15.5 s gold is certain, and in the tutorial it
		// always happens.
		if (badge && type && ((corrected && increased) || (enough || tutorial)))
		{
			gold = true;
			grid.lastGold = FTTime.time;
		}
		else
		{
			gold = false;
		}
	}

	/// <summary>
	/// Pays out once: gold is cleared after scoring, and the return value tells whether points were
	/// given. The first payout during PLAY also uses up the badge comment.
	/// </summary>
	public bool AddGoldPoints(Vector2 offset)
	{
		if (gold)
		{
			if ((grid.board.level.tsm.State == LevelState.PLAY) &&
				(!grid.board.level.badgeUsed))
			{
				grid.board.level.AddBadgeComment(BadgeType.GOLDER);
				grid.board.level.badgeUsed = true;
			}

			int points = PowerUpper.GetGoldPoints();
			grid.board.level.RegisterGold();

			grid.board.level.AddPoints(points);
			grid.board.level.AddSubview(new PopupView(PopupType.POWERUP_SCORE, grid.board.Origin + Const.FULL_TILE + Origin + new Vector2(16, Const.HEADING_FONT) + offset, points.ToString(), true));

			grid.board.level.goldMost = goldNumber;
			grid.board.level.CheckAllGoals();
			gold = false;

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Convenience form with failSwap, reloadImage and spawnEffect all true.
	/// </summary>
	public void MakePowerup(int count)
	{
	    MakePowerup(count, true, true, true);
	}

	public void MakePowerup(int count, bool failSwap, bool reloadImage, bool spawnEffect)
	{
	    PowerupType powerup;

		// No powerup while the level timer is at zero (unless an unused FINISHER or CLOCKER badge
		// applies), before tutorial 100004 has been played, or before 100005 when a powerup
		// already exists.
		if (((grid.board.level.levelTimer == 0.0f) &&
				(grid.board.level.badgeUsed ||
				(!grid.board.level.badgeUsed && FTModel.Player.badge != BadgeType.FINISHER && FTModel.Player.badge != BadgeType.CLOCKER)))
			|| (!FTModel.Player.PlayedTutorial(100004)
				|| (!FTModel.Player.PlayedTutorial(100005)
				&& PowerUpper.currentPowerupsCount > 0)))
		{
			powerup = PowerupType.DEBUG;
		}
		else if (PowerUpper.currentPowerupsCount < (FTModel.Player.badge == BadgeType.JOKER && Util.Heads() ? 4 : PowerUpper.maxPowerups))
		{
			// SHUFFLE is forced for small early counts when the counter at index 4 is zero, the
			// longest combo is under 6 and the player is not ALCHEMIST, and also for the first
			// powerup before tutorial 100005.
			if (((count < PowerUpper.powerupSpawnStart) &&
				(count > 1) &&
				(PowerUpper.powerupCounters[4] == 0) &&
				(grid.board.level.longestCombo < 6) &&
				(FTModel.Player.badge != BadgeType.ALCHEMIST)) ||
				(!FTModel.Player.PlayedTutorial(100005) &&
				PowerUpper.currentPowerupsCount == 0))
			{
				powerup = PowerupType.SHUFFLE;
			}
			else if (count >= PowerUpper.powerupSpawnStart)
			{
				powerup = PowerUpper.GetPowerup();
			}
			else
			{
				powerup = PowerupType.DEBUG;
			}
		}
		else
		{
			powerup = PowerupType.DEBUG;
		}

		if (powerup != PowerupType.DEBUG)
		{
			if (FTModel.Player.badge == BadgeType.ALCHEMIST && !grid.board.level.badgeUsed)
			{
				grid.board.level.AddBadgeComment(BadgeType.ALCHEMIST);
				grid.board.level.badgeUsed = true;
			}

			switch (powerup)
			{
				case PowerupType.BOMB: mutator = grid.GetBombMutator(false); break;
				case PowerupType.MOWER:
				{
					// A mower gets a random heading, and its image must reload for the rotation to
					// show.
					direction = (Dir)Util.GetRand(4);
					image.Angle = -(int)direction * Mathf.PI * 0.5f;
					reloadImage = true;
					break;
				}
			}

			PowerupTransform(powerup, spawnEffect, reloadImage);
		}
		else
		{
			// When no powerup is chosen the tile is eaten normally.
			tsm.State = FoodState.BEING_EATEN;
		}

	}

	public void PowerupTransform(PowerupType newPowerup, bool spawnEffect, bool reloadImage)
	{
		gold = false;
		type = FoodType.POWERUP;
		powerup = newPowerup;
		if (spawnEffect)
		{
			tsm.State = FoodState.POWERUP_POP;
		}
		if (reloadImage)
		{
			ReloadImage();
		}

		// Gold is dropped because a powerup cannot also be gold. PowerUpper is told of every
		// spawn, whether or not the pop effect or image reload runs.
		PowerUpper.PowerupSpawned(powerup);
	}

	/// <summary>
	/// Snaps to target and sets the new type. Before POPPING it queues an image tween lasting
	/// ALMOST_SCALAR plus _timer, so _timer 0.5 gives 0.75 s.
	/// </summary>
	public void GenerateFood(FoodType _type, float _timer)
	{
		type = _type;
		Origin = target;
		float delay = ALMOST_SCALAR;
		image.Tweener.ForDuration(delay + (_timer * 1)).Tween();
		tsm.State = FoodState.POPPING;
		ReloadImage();
	}

	/// <summary>
	/// Bit mask for the underlay frame. Edges are 1 left, 2 up, 4 right and 8 down, set when the
	/// neighbour is off the 8×8 board or in another wave. Corners are 16, 32, 64 and 128, set only
	/// when both adjoining edges are clear and the diagonal is on the board and in another wave.
	/// For example, a top-left board cell whose right and bottom neighbours share its wave and
	/// whose diagonal does not scores 1 + 2 + 64 = 67.
	/// </summary>
	public int GetLightScore(Dir startDir, int startRow, int startColumn)
	{
		int score = 0;

		int left = GetNeighbourLightScore(row, column - 1, Dir.LEFT); // NOTE Left
		score += left;

		int top = GetNeighbourLightScore(row - 1, column, Dir.UP); // NOTE Top
		score += top;

		int right = GetNeighbourLightScore(row, column + 1, Dir.RIGHT); // NOTE Right
		score += right;

		int bottom = GetNeighbourLightScore(row + 1, column, Dir.DOWN); // NOTE Bottom
		score += bottom;

		if ((left == 0) && (top == 0) && CornerLight(row - 1, column - 1))
		{
			score += 16; // NOTE Top Left
		}

		if ((right == 0) && (top == 0) && CornerLight(row - 1, column + 1))
		{
			score += 32; // NOTE Top Right
		}

		if ((right == 0) && (bottom == 0) && CornerLight(row + 1, column + 1))
		{
			score += 64; // NOTE Bottom Right
		}
		
		if ((left == 0) && (bottom == 0) && CornerLight(row + 1, column - 1))
		{
			score += 128; // NOTE Bottom Left
		}

		// At the chain's start cell the edge bit facing startDir is subtracted, and corners are
		// added where the side cells share this wave.
		if ((row == startRow) && (column == startColumn))
		{
			Dir dir = startDir;
			switch (dir)
			{
				case Dir.LEFT:
				{
					score -= 1;
					if (SideLight(row - 1, column))
					{
						score += 16; // NOTE Top Left
					}
					if (SideLight(row + 1, column))
					{
						score += 128; // NOTE Bottom Left
					}
					break;
				}
				
				case Dir.UP: 
				{
					score -= 2;
					if (SideLight(row, column - 1))
					{
						score += 16; // NOTE Top Left
					}
					if (SideLight(row, column + 1))
					{
						score += 32; // NOTE Top Right
					}
					break;
				}
				
				case Dir.RIGHT:
				{
					score -= 4;
					if (SideLight(row - 1, column))
					{
						score += 32; // NOTE Top Right
					}
					if (SideLight(row + 1, column))
					{
						score += 64; // NOTE Bottom Right
					}
					break;
				}
				
				case Dir.DOWN: // NOTE Bottom
				{
					score -= 8;
					if (SideLight(row, column - 1))
					{
						score += 128; // NOTE Bottom Left
					}
					if (SideLight(row, column + 1))
					{
						score += 64; // NOTE Bottom Right
					}
					break;
				}
			}
		}

		return score;
	}

	public int GetNeighbourLightScore(int newRow, int newColumn, Dir side)
	{
		int score = 0;

		bool useful = false;
		
		// The board is treated as 8×8. Off-board neighbours count as edges, but CornerLight treats
		// off-board diagonals as unlit.
		if (newRow >= 0 && newRow < 8 && newColumn >= 0 && newColumn < 8)
		{
			Food food = grid.foods[newRow, newColumn];
			if (food.wave != this.wave)
			{
				useful = true;
			}
		}
		else
		{
			useful = true;
		}

		if (useful)
		{
			Dir dir = side;
			switch (dir)
			{
				case Dir.LEFT: score += 1; break;
				case Dir.UP: score += 2; break;
				case Dir.RIGHT: score += 4; break;
				case Dir.DOWN: score += 8; break;
			}
		}

		return score;
	}

	public bool CornerLight(int newRow, int newColumn)
	{
		if (newRow >= 0 && newRow < 8 && newColumn >= 0 && newColumn < 8)
		{
			if (grid.foods[newRow, newColumn].wave != this.wave)
			{
				return true;
			}
		}

		return false;
	}

	public bool SideLight(int newRow, int newColumn)
	{
		if (newRow >= 0 && newRow < 8 && newColumn >= 0 && newColumn < 8)
		{
			if (grid.foods[newRow, newColumn].wave == this.wave)
			{
				return true;
			}
		}

		return false;
	}

	public void LightUnderlay(Dir startDir, int startRow, int startColumn)
	{
		CellView underlay = grid.underlays[row, column];
		int lightScore = GetLightScore(startDir, startRow, startColumn);
		// The score selects the frame "combo<score>", tinted with the colour of the animal for
		// this food.
		underlay.Start(AnimalModel.GetColour(AnimalModel.GetAnimalForFood(type)), "combo" + lightScore);
	}
	
	/// <summary>
	/// Squashes the image across its direction of travel, nudges it 4 units forward, then restores
	/// it; each half lasts 0.2 s.
	/// </summary>
	public void Squish()
	{
		float dx = 0.0f;
		float dy = 0.0f;
		Vector2 scale = Vector2.zero;
		float squash = 4.0f;
		switch (direction)
		{
			case Dir.RIGHT:
			case Dir.LEFT: scale = new Vector2(0.75f, 1.3f); break;
			case Dir.UP:
			case Dir.DOWN: scale = new Vector2(1.3f, 0.75f); break;
		}
		
		switch (direction)
		{
			case Dir.LEFT: dx = -squash; break;
			case Dir.RIGHT: dx = squash; break;
			case Dir.UP: dy = -squash; break;
			case Dir.DOWN: dy = squash; break;
		}
		
		image.Tweener.ForDuration(0.2f).Using(Interpolation_SquishIn).ScaleTo(scale).MoveTo(dx, dy).Tween();
		// image.X and image.Y are read now, before the first tween runs, so the image returns to
		// its pre-squish spot.
		image.Tweener.ForDuration(0.2f).Using(Interpolation_SquishOut).ScaleTo(new Vector2(1.0f, 1.0f)).MoveTo(image.X, image.Y).Tween();
	}

	void BombFlyStartChompCallback()
	{
		flightPost.animation.ChangeAnim(Anim.EATING_SINGLE);
	}

	public void TweenCallback_SnowballLaunched(Tweenable obj)
	{
        Audio.PlaySound(SFX.SNOWBALL_WHOOSH);
	}

	public void TweenCallback_SnowballLanded(Tweenable obj)
	{
        Audio.PlaySound(SFX.SNOWBALL_SPLAT);
		grid.shaker.Shake(ShakeType.SNOWBALL);
	}

	public void TweenCallback_SnowballedFoodFaded(Tweenable obj)
	{
		// Puts the tile back at its grid cell, clears it to plain DEFAULT food and fades it in
		// over 0.25 s.
		Vector2 oldOrigin = new Vector2(column * Const.HEADING_FONT, row * Const.HEADING_FONT);
		Origin = oldOrigin;
		tsm.State = FoodState.DEFAULT;
		powerup = PowerupType.DEBUG;
		ReloadImage();

		Tweener.ForDuration(0.25f).Using(Interpolation.smoothStep).FadeTo(1.0f).Tween();
	}

	float InterpolationSineEaseIn(float x0, float x1, float t)
	{
		// Computes 1 − (1 − t)^4, which rises fast and settles; t = 0.5 gives 0.9375.
		float x = 1.0f - (((1.0f - t) * (1.0f - t)) * ((1.0f - t) * (1.0f - t)));
		return Mathf.Lerp(x0, x1, x);
	}

	float InterpolationSineEaseOut(float x0, float x1, float t)
	{
		// The increment is undone by the subtraction, so this is a plain linear lerp.
		t++;
		return Mathf.Lerp(x0, x1, t - 1);
	}

	float Interpolation_SquishIn(float x0, float x1, float t)
	{
		t = Mathf.Clamp01(t);
		// Log curve fitted to pass through the ends: t = 0 gives about 0 and t = 1 gives about 1,
		// with most of the change early.
		float x = ((0.285967f * Mathf.Log((t * 13.2688f) + 0.41448f)) + 0.25186f);
		return x0 + ((x1 - x0) * x);
	}

	float Interpolation_SquishOut(float x0, float x1, float t)
	{
		// Mirror of Interpolation_SquishIn, running slow first and fast at the end, with the same
		// end points.
		t = 1.0f - Mathf.Clamp01(t);
		float x = 1.0f - ((0.285967f * Mathf.Log((t * 13.2688f) + 0.41448f)) + 0.25186f);
		return x0 + ((x1 - x0) * x);
	}

	float Interpolation_SuperEaseOutBack(float r0, float r1, float t)
	{
		float tension = 5.70158f;
		float multiplier;
		float t2 = t - 1;
		// At t = 0 this gives 0 and at t = 1 it gives 1; in between it overshoots past r1 before
		// settling, more strongly as tension grows.
		multiplier = (t2 * t2) * ((tension + 1) * t2 + tension) + 1;
		return ((r1 - r0) * multiplier) + r0;
	}

	public void Print()
	{
		Debug.Log(ToString());
	}

	public void PrintPowerup()
	{
		if (type == FoodType.POWERUP)
		{
			Debug.Log(ToString());
		}
	}

	public void PrintGold()
	{
		if (gold)
		{
			Debug.Log(ToString());
		}
	}

	public override string ToString ()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(GetType().ToString());
		builder.Append(", Row: ");
		builder.Append(row);
		builder.Append(", Column: ");
		builder.Append(column);
		builder.Append(", Type: ");
		builder.Append(type);
		// The TSM text follows the type with no separator.
		builder.Append(tsm.ToString());
		builder.Append(", Powerup: ");
		builder.Append(powerup);
		return builder.ToString();
	}
}
