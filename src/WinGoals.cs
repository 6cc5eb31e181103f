/*
 * Pop-in window that lists the level's goals below a clerk image and can hand over to a bonus
 * game. Refresh picks the clerk pose and idle sound from how the goal fills changed, decides
 * whether a bonus game follows, and passes the data to the goals filler. Reaching IDLE opens the
 * filler. When that filler exits, either the hidden bonus game filler is revealed or the window
 * closes. The bonus result is added to the player's score before closing, and an exit that is not
 * a level intro requests the SKY context.
 */
using UnityEngine;
using System.Text;

//! WinGoals
public class WinGoals : Win {
	//====================================
	//! WinGoals members
	//====================================
	public SnackAttack m_level;
	public bool m_intro;
	public bool m_bonus;
	public ImageView m_bg;
	public ImageView m_decoration;

	public GUIImage m_clerk_present;
	public GUIImage m_clerk_shrug;
	public GUIImage m_clerk_thumbs_up;
	public GUIImage m_clerk_cheer;

	public GUIImage m_transition_image;
	
	public FillerGoals m_filler;

	public FillerBonusGame m_bonus_game;
	public int m_bonus_points;
	
	//====================================
	//! WinGoals constants
	//====================================
	public static int FULL_WIDTH = 280;
	public static int FULL_HEIGHT = 432;
	public static int MENU_WIDTH = 280;
	public static int MENU_HEIGHT = 288;
	public static int DECORATION_WIDTH = 256;
	public static int DECORATION_HEIGHT = 220;
	public static int CENTER = FULL_WIDTH / 2;

	public static int X_OFFSET = (Const.SCREEN_W - FULL_WIDTH) / 2;
	public static int Y_OFFSET = (Const.SCREEN_H - FULL_HEIGHT) / 2;
	
	/// <summary>
	/// BG_Y = 432 - 288 = 144, so the menu background fills the lower part of the window and leaves
	/// the top for the clerk.
	/// </summary>
	public static int BG_Y = FULL_HEIGHT - MENU_HEIGHT;

	public static int FILLER_X = 16;
	public static int FILLER_Y = BG_Y + 14;
	
	//====================================
	//! WinGoals functions
	//====================================
	/// <summary>
	/// The clerk stands above the menu, whose filler lists the level's goals.
	/// </summary>
	public WinGoals(SnackAttack level) : base(WinType.GOALS, WinAnim.POPIN, false, true, new Rect(X_OFFSET, Y_OFFSET, FULL_WIDTH, FULL_HEIGHT)) {
		m_level = level;
		m_clerk_present = GUIImage.Load("image.clerk_present");
		m_clerk_shrug = GUIImage.Load("image.clerk_shrug");
		m_clerk_thumbs_up = GUIImage.Load("image.clerk_thumbs_up");
		m_clerk_cheer = GUIImage.Load("image.clerk_cheer");

		m_decoration = new ImageView(m_clerk_present);
		m_base.AddSubview(m_decoration);

		m_bg = new ImageView(new Rect(0, BG_Y, MENU_WIDTH, MENU_HEIGHT), GUIImage.Load("image.pause_bg"));
		m_base.AddSubview(m_bg);

		m_filler = new FillerGoals(new Vector2(FILLER_X, FILLER_Y));
		m_filler.m_finish_state = FillerFinish;
		m_base.AddSubview(m_filler);
		m_tsm.State = BaseState.SETUP;
	}

	public override void StateChanged(BaseState state) {
		switch (state) {
		case BaseState.SETUP:
			m_decoration.Tweener.CancelTweens();
			// Setup cancels running tweens first so none can overwrite the reset values, then
			// centres the clerk at the top at zero scale, ready to pop in on ENTERING.
			m_decoration.Origin = new Vector2((FULL_WIDTH - m_decoration.Width) / 2, 0);
			m_decoration.Scale = Const.VECTOR_ZERO;
			break;

		case BaseState.ENTERING:
			m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutBack)).ForDuration(0.5f).ScaleTo(Const.VECTOR_ONE).Tween();
			break;

		case BaseState.IDLE:
			m_filler.Open();
			break;

		case BaseState.EXITING:
			// Only a window shown after a level switches context on exit; the intro window does
			// not.
			if (!m_intro && m_new_context != null) {
				m_new_context.Invoke(AppContext.SKY);
			}
			// The clerk shrinks to nothing while moving down to the top of the menu.
			m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ForDuration(0.5f).MoveY(BG_Y).ScaleTo(Const.VECTOR_ZERO).Tween();
			break;

		case BaseState.GONE:
			break;
		}
	}

	public override void InsidePressed() {
		OutsidePressed();
	}
	
	public override void OutsidePressed() {
	}
	
	public void FillerFinish(Filler filler, BaseState state, float value) {
		if (filler == m_filler) {
			switch (state) {
			case BaseState.EXITING:				
				// When Refresh has queued a bonus game, its filler, added hidden at the same spot,
				// is revealed and opened. m_button_inside stays cleared until the game exits.
				if (m_bonus) {
					m_button_inside = false;
					m_bonus_game.Hidden = false;
					TransitionClerk(m_clerk_present);
					m_bonus_game.Open();
				} else {
					Close();
				}
				break;
			}
		} else if (filler == m_bonus_game) {
			switch (state) {
			case BaseState.EXITING:
				m_button_inside = true;
				// The bonus game's finish value is truncated to whole points; for example, 12.7
				// gives 12.
				m_bonus_points = (int)value;
				FTModel.Player.score.AddBonusScore(m_bonus_points);
				
				Close();
				break;
			}
		}
	}
	
	public void Refresh(bool levelIntro, Goal[] goals, float[] fills, float[] newFills) {
		m_intro = levelIntro;
		if (m_intro) {
			m_idle_sound = SFX.MAN_OFFER;
			m_decoration.Image = m_clerk_present;
			m_bonus = false;
		} else {
			int newGoals = 0;
			bool advancingGoals = false;
			// fills and newFills are indexed alongside goals and must be at least as long. Every
			// goal is marked seen. A new fill of 1 or more counts as completed, and a changed fill
			// on a progressive, non-debug goal counts as progress.
			for (int i = 0; i < goals.Length; i++) {
				FTModel.Player.GoalSeen(goals[i].id);
				if (newFills[i] >= 1)	newGoals++;
				if (!advancingGoals && goals[i].id != GoalID.DEBUG && goals[i].progressive && fills[i] != newFills[i])	advancingGoals = true;
			}
				
			// Completion outranks progress: any completed goal shows the cheering clerk even if
			// other goals only advanced.
			if (newGoals > 0) {
				m_idle_sound = SFX.MAN_EXTATIC;
				m_decoration.Image = m_clerk_cheer;
			} else if (advancingGoals) {
				m_idle_sound = SFX.MAN_PROUD;
				m_decoration.Image = m_clerk_thumbs_up;
			} else {
				m_idle_sound = SFX.MAN_SHRUG;
				m_decoration.Image = m_clerk_shrug;
			}
			
			// For example, 2 completed goals plus 3 bonus dots reach 5 and queue a bonus game.
			if (newGoals + FTModel.Player.NumBonusDots() >= 5) { // 5 bc I want 4 dots before the start of a round
				m_bonus = true;
			}
		}
		
		if (m_bonus) {
			BonusGameViewController bonusGame = null;
			// The player model supplies the next game type: 0 is cards, 1 is roulette and 2 is
			// slots.
			int bonusCator = FTModel.Player.PopNextBonusGameType();
			switch (bonusCator) {
			case 0:
				bonusGame = new CardsGameViewController();
				break;
			case 1:
				bonusGame = new RouletteGameViewController();
				break;
			case 2:
				bonusGame = new SlotsGameViewController();
				break;
			}
			// The game reports the clerk's reaction sound through UpdateClerk, which swaps the
			// pose and plays that sound.
			bonusGame.PlayerFinishGameDelegate = UpdateClerk;
			m_bonus_game = new FillerBonusGame(new Vector2(FILLER_X, FILLER_Y), bonusGame);
			m_bonus_game.m_finish_state = FillerFinish;
			m_bonus_game.Hidden = true;
			m_bonus_points = 0;
			
			m_base.AddSubview(m_bonus_game);
		}
		
		m_filler.Refresh(levelIntro, goals, fills, newFills);
	}

	private void UpdateClerk(SFX sfx) {
		if (sfx == SFX.MAN_EXTATIC) {
			TransitionClerk(m_clerk_cheer);
			// Completion and progress both replace the celebration effect with a confetti slam
			// that plays once instead of looping.
			m_level.m_level_celebration.Slam = IGSlam.Load("fx.confetti.slamc");
			m_level.m_level_celebration.Runtime.Loop = false;
		} else if (sfx == SFX.MAN_PROUD) {
			TransitionClerk(m_clerk_thumbs_up);
			m_level.m_level_celebration.Slam = IGSlam.Load("fx.confetti.slamc");
			m_level.m_level_celebration.Runtime.Loop = false;
		} else {
			TransitionClerk(m_clerk_shrug);
		}
		Audio.PlaySound(sfx);
	}
	
	private void TransitionClerk(GUIImage newClerk) {
		m_transition_image = newClerk;
		// The first tween shrinks the clerk and drops it to the menu top, and its callback swaps
		// the image. The second tween restores full scale at the top.
		m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeInSine)).ScaleTo(0f).MoveY(BG_Y).ForDuration(0.3f).Tween(TweenCallback_TransitionClerk);
		m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ScaleTo(1f).MoveY(0f).ForDuration(0.3f).Tween();
	}
	
	private void TweenCallback_TransitionClerk(Tweenable obj) {
		m_decoration.Image = m_transition_image;
		// Recentring is needed because the new pose can have a different width.
		m_decoration.X = (FULL_WIDTH - m_decoration.Width) / 2;
	}

	public void Print() {
		Debug.Log(ToString());
		
		m_filler.Print();
	}

	public override string ToString() {
		StringBuilder dump = new StringBuilder();

		dump.Append(base.ToString());
		dump.Append(", Intro: ");
		dump.Append(m_intro);
		
		return dump.ToString();
	}
}
