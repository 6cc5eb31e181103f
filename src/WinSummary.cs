/*
 * Runs the end-of-level summary window. When a level was just played, WinSummary queues one XPView
 * per non-zero score part, and each one counts its points down into an XP bar that starts at the
 * player's pre-level XP. Each time the bar passes a level, a reward flyer opens. XPView drives its
 * count per frame and reports back through two callbacks: m_add_xp for every chunk of XP, and
 * m_finish_state from its state-exit hook, which lets WinSummary open the next slider and finally
 * switch to the stage select flyer. The go button and Skip share m_calculation: while it is
 * POSITIVE a press finishes all counting at once from the player's stored totals, and once it is
 * DEFAULT the go button checks the chosen zone and badge before starting play. ZonePuzzleView
 * builds a layered zone picture from a background, ten placed pieces, a foreground and a named
 * lock image.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

// Responsible for managing the buttons for the win views,
// and attempting to have them not reveal things too soon
public class WinSummary : Win, GUIButton.Listener
{
	public const int SUMMARY_INTRO_WIDTH = 193;
	
	public const int SUMMARY_WIDTH = 251;
	public const int SUMMARY_HEIGHT = 48;
	public const int SUMMARY_Y = 30;
	
	public const int LABELS_Y = 7;
	public const int LABELS_HEIGHT = 16;
	
	public const int SCORE_SIZE = 30;
	
	public const int ANIMAL_X = 2;
	public const int ANIMAL_Y = 20;
	public const int ANIMAL_WIDTH = 83;
	public const int ANIMAL_SIZE = 24;
	
	public const int BADGE_X = 85;
	public const int BADGE_Y = 22;
	public const int BADGE_WIDTH = 83;
	public const int BADGE_SIZE = 20;
	
	public const int SCORE_X = 166;
	public const int SCORE_Y = 19;
	public const int SCORE_WIDTH = 85;
	
	/// <summary>
	/// Full pixel width of the XP bar; RefreshXPClipper narrows m_xp_clipper within this width to
	/// show progress.
	/// </summary>
	public const float FILL_WIDTH = 145f;
	
	/// <summary>
	/// Seconds for each half of the level label's pulse: grow to LEVEL_SCALE, then shrink back in
	/// TweenCallback_LevelUpscaled.
	/// </summary>
	public const float LEVEL_SCALE_DURATION = 0.35f;
	
	/// <summary>
	/// The static fields below are set only in the static constructor, some of them from values of
	/// other classes.
	/// </summary>
	public static int FULL_WIDTH;
	public static int FULL_HEIGHT;
	public static int X_OFFSET;
	public static int Y_OFFSET;	
	
	public static int MENU_WIDTH;
	public static int MENU_HALF_WIDTH;
	public static int MENU_HEIGHT;
	
	public static int MENU_X;
	public static int MENU_Y;
	public static Vector2 MENU_ORIGIN;
	
	public static int BG_Y;
	
	public static int MENU_PADDING;
	public static int MENU_COVER_HEIGHT;
	public static int MENU_FLYER_OFFSET;

	public static int FILLER_PADDING;

	public static int HEADING_Y;
	public static int HEADING_HEIGHT;
	
	public static int TEXT_WIDTH;
	
	public static int SUMMARY_X;
	
	public static float FILL_HEIGHT;
	public static float FILL_X;
	public static float FILL_Y;
	
	public static float LEVEL_Y;
	public static Vector2 LEVEL_SCALE;
	
	public static int BUTTON_Y;
	
	// display
	public GUIView m_parent;
	
	public ImageView m_decoration;

	public GUIView m_menu;	
	public ImageView m_go_outline;
	public ImageView m_bg;
	
	public GUIView m_flyer_clipper;
	public ImageView m_bg_cover;
	public ImageView m_bg_cover_overlay;
	
	public LabelView m_heading;

	public ImageView m_image_summary_intro;

	public GUIView m_summary_panel;

	public LabelView m_animal_label;
	public ImageView m_animal_icon;
	public LabelView m_badge_label;
	public ImageView m_badge_icon;
	public LabelView m_score_label;
	
	public LabelView m_player_score;
	
	public ImageView m_xp_bg;
	public GUIView m_xp_clipper;
	public ImageView m_xp_fill;
	
	public LabelView m_xp_level;

	public GUIButton[] m_tabs;
	public ImageView m_tab_underline;
	
	// animation	
	public List<FlyerView> m_flyers;
	public FlyerScoresView m_flyer_scores;
	public FlyerDeliveryView m_flyer_delivery;
	public List<XPView> m_xp_sliders;
	
	/// <summary>
	/// Level and XP as the bar currently shows them, which is not the player's stored values; they
	/// trail behind while the sliders count and only catch up in AddXP or Skip.
	/// </summary>
	public int m_display_level;
	public float m_display_xp;
	/// <summary>
	/// XP needed to leave m_display_level; it is set to 1 at max level, where RefreshXPClipper
	/// ignores it and draws the bar full.
	/// </summary>
	public float m_display_next_xp;
	
	/// <summary>
	/// POSITIVE while XP is still being counted into the bar, and DEFAULT once counting is done;
	/// GoButtonPressed, Skip and NameButton branch on it.
	/// </summary>
	public Pol m_calculation;
	/// <summary>
	/// Starts as DEBUG, which matches neither tab, so the first call to ShowHighScores or
	/// ShowLevelSelect is not stopped by its early return.
	/// </summary>
	private FlyerType m_view_state;
	
	/// <summary>
	/// Created at most once, the first time RefreshXPText sees that this level took the player to
	/// max level.
	/// </summary>
	private MaxLevelDialogueViewController m_dialogue_maxlevel;
	
	/// <summary>
	/// The layout: a window centred on screen, the clerk above a menu whose cover holds the level's
	/// summary and the XP bar, the flyers below the cover and the go button at the bottom.
	/// </summary>
	static WinSummary()
	{
		FULL_WIDTH = 280;
		FULL_HEIGHT = 560;
		X_OFFSET = (Const.SCREEN_W - FULL_WIDTH) / 2;
		Y_OFFSET = (Const.SCREEN_H - FULL_HEIGHT) / 2;
		MENU_WIDTH = FlyerView.WIDTH;
		MENU_HALF_WIDTH = MENU_WIDTH / 2;
		BG_Y = 144;
		// The menu fills the window below the clerk decoration: with FULL_HEIGHT 560 and BG_Y 144
		// it is 416 tall.
		MENU_HEIGHT = FULL_HEIGHT - BG_Y;
		MENU_X = (FULL_WIDTH - MENU_WIDTH) / 2;
		MENU_Y = BG_Y;
		MENU_ORIGIN = new Vector2(MENU_X, MENU_Y);
		MENU_PADDING = 8;
		MENU_COVER_HEIGHT = 104;
		MENU_FLYER_OFFSET = 8;
		FILLER_PADDING = 4;
		HEADING_Y = 6;
		HEADING_HEIGHT = 20;
		TEXT_WIDTH = MENU_WIDTH - MENU_PADDING * 2;
		SUMMARY_X = (MENU_WIDTH - SUMMARY_WIDTH) / 2;
		FILL_HEIGHT = 12;
		FILL_X = (MENU_WIDTH - FILL_WIDTH) / 2;
		// Puts the bar 6 pixels under the summary panel: 30 + 48 + 6 = 84, so the level label
		// below it starts at LEVEL_Y = 96.
		FILL_Y = SUMMARY_Y + SUMMARY_HEIGHT + 6;
		LEVEL_Y = FILL_Y + FILL_HEIGHT;
		LEVEL_SCALE = new Vector2(1.25f, 1.25f);
		// The go button sits 48 pixels above the menu's bottom edge, at 416 - 48 = 368.
		BUTTON_Y = MENU_HEIGHT - 48;
	}

	/// <summary>
	/// Builds the summary of the level just played: its scores as XP sliders that count up into the
	/// XP bar from where the player stood before the level, a reward flyer for each level gained,
	/// then the high scores and stage select flyers behind their tabs.
	/// </summary>
	public WinSummary(GUIView parent) : base(WinType.SUMMARY, WinAnim.POPIN, false, false, new Rect(X_OFFSET, Y_OFFSET, FULL_WIDTH, FULL_HEIGHT))
	{
		m_parent = parent;
		m_flyers = new List<FlyerView>();
		m_xp_sliders = new List<XPView>();
		// Uses the DEBUG sentinel, so no tab counts as current until one of the Show methods runs.
		m_view_state = FlyerType.DEBUG;
		Avatar player = FTModel.Player;

		m_decoration = new ImageView(GUIImage.Load("image.clerk_present"));
		m_base.AddSubview(m_decoration);

		m_menu = new GUIView(MENU_X, MENU_Y, MENU_WIDTH, MENU_HEIGHT);
		m_base.AddSubview(m_menu);
		m_bg = new ImageView(new Rect(0, 0, MENU_WIDTH, MENU_HEIGHT), GUIImage.Load("image.summary_bg"));
		m_menu.AddSubview(m_bg);
		m_flyer_clipper = new GUIView(0, 0, MENU_WIDTH, MENU_HEIGHT);
		m_flyer_clipper.ClipSubviews = true;
		m_menu.AddSubview(m_flyer_clipper);
		m_bg_cover = new ImageView(new Rect(0, 0, MENU_WIDTH, MENU_COVER_HEIGHT), GUIImage.Load("image.summary_cover"));
		m_menu.AddSubview(m_bg_cover);
		m_bg_cover_overlay = new ImageView(new Rect(0, 0, MENU_WIDTH, MENU_COVER_HEIGHT), GUIImage.Load("image.summary_cover_overlay"));
		m_bg_cover_overlay.HandlesEvents = false;
		m_bg_cover.AddSubview(m_bg_cover_overlay);

		m_heading = SummaryLabel(m_bg_cover, new Rect(MENU_PADDING, HEADING_Y, TEXT_WIDTH, HEADING_HEIGHT), "Delivery Summary");
		m_image_summary_intro = new ImageView(new Rect(SUMMARY_X, SUMMARY_Y, SUMMARY_INTRO_WIDTH, SUMMARY_HEIGHT), GUIImage.Load("image.summary_intro"));
		// The intro image and the score panel take the same spot, and JustPlayedALevel picks which
		// of the two is shown.
		m_image_summary_intro.Hidden = player.JustPlayedALevel;
		m_bg_cover.AddSubview(m_image_summary_intro);

		m_summary_panel = new GUIView(SUMMARY_X, SUMMARY_Y, SUMMARY_WIDTH, SUMMARY_HEIGHT);
		m_summary_panel.Hidden = !player.JustPlayedALevel;
		m_bg_cover.AddSubview(m_summary_panel);
		m_animal_label = SummaryLabel(m_summary_panel, new Rect(ANIMAL_X, LABELS_Y, ANIMAL_WIDTH, LABELS_HEIGHT), "Animal");
		m_animal_icon = new ImageView(new Rect(ANIMAL_X + (ANIMAL_WIDTH - ANIMAL_SIZE) / 2, ANIMAL_Y, ANIMAL_SIZE, ANIMAL_SIZE), GUIImage.Load(AnimalModel.GetIconName(player.animal)));
		m_summary_panel.AddSubview(m_animal_icon);
		m_badge_label = SummaryLabel(m_summary_panel, new Rect(BADGE_X, LABELS_Y, BADGE_WIDTH, LABELS_HEIGHT), "Badge");
		m_badge_icon = new ImageView(new Rect(BADGE_X + (BADGE_WIDTH - BADGE_SIZE) / 2, BADGE_Y, BADGE_SIZE, BADGE_SIZE), GUIImage.Load(BadgeModel.GetIconName(player.badge)));
		m_summary_panel.AddSubview(m_badge_icon);
		m_score_label = SummaryLabel(m_summary_panel, new Rect(SCORE_X, LABELS_Y, SCORE_WIDTH, LABELS_HEIGHT), "Score");
		m_player_score = SummaryLabel(m_summary_panel, new Rect(SCORE_X, SCORE_Y, SCORE_WIDTH, SCORE_SIZE), Util.GetCommadScore(player.score.m_level_score));

		m_xp_bg = new ImageView(new Rect(FILL_X, FILL_Y, FILL_WIDTH, FILL_HEIGHT), GUIImage.Load("image.bar_bg"));
		m_bg_cover.AddSubview(m_xp_bg);
		m_xp_clipper = new GUIView(0, 0, FILL_WIDTH, FILL_HEIGHT);
		m_xp_clipper.ClipSubviews = true;
		m_xp_bg.AddSubview(m_xp_clipper);
		m_xp_fill = new ImageView(new Rect(0, 0, FILL_WIDTH, FILL_HEIGHT), GUIImage.Load("image.bar_fill"));
		m_xp_clipper.AddSubview(m_xp_fill);
		// Starts empty; RefreshXPText fills it in at the end of this constructor.
		m_xp_level = SummaryLabel(m_bg_cover, new Rect(MENU_PADDING, LEVEL_Y, TEXT_WIDTH, LABELS_HEIGHT), "");

		m_tabs = new GUIButton[2];
		// Both tabs rest on the cover's lower edge (104 - 16 = 88), one at the left padding and
		// one at the menu's centre. They stay invisible and ignore input until EnableTabs runs.
		m_tabs[0] = AddMenuButton(m_menu, "", MENU_PADDING, MENU_COVER_HEIGHT - LABELS_HEIGHT);
		m_tabs[0].BGImage = GUIImage.Load("image.summary_tab_scores_inactive");
		m_tabs[1] = AddMenuButton(m_menu, "", MENU_HALF_WIDTH, MENU_COVER_HEIGHT - LABELS_HEIGHT);
		m_tabs[1].BGImage = GUIImage.Load("image.summary_tab_stage_inactive");
		m_tab_underline = new ImageView(GUIImage.Load("image.summary_tab_underline"));
		m_tab_underline.Origin = new Vector2(0, MENU_COVER_HEIGHT);
		m_menu.AddSubview(m_tab_underline);
		DisableTabs();

		m_go_outline = new ImageView(GUIImage.Load("image.placeholder_button_long"));
		m_go_outline.Origin = new Vector2((MENU_WIDTH - m_go_outline.Width) / 2, BUTTON_Y);
		m_menu.AddSubview(m_go_outline);
		// The button starts hidden and fully transparent, and ShowButton fades it in once the
		// window reaches IDLE.
		m_go_button = AddMenuButton(m_menu, "", 0, BUTTON_Y);
		m_go_button.BGImage = GUIImage.Load("image.green_button_long_idle");
		m_go_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.green_button_long_down"));
		m_go_button.X = (MENU_WIDTH - m_go_button.Width) / 2;
		m_go_button.Hidden = true;
		m_go_button.Alpha = 0;

		// Every flyer shares this origin, 104 + 8 - 4 = 108, just under the cover, and the clipper
		// hides whatever part of a flyer lies outside the menu.
		Vector2 flyer_origin = new Vector2(0, MENU_COVER_HEIGHT + MENU_FLYER_OFFSET - FILLER_PADDING);
		m_flyer_scores = new FlyerScoresView(flyer_origin);
		AddFlyer(m_flyer_scores);
		m_flyer_delivery = new FlyerDeliveryView(flyer_origin);
		AddFlyer(m_flyer_delivery);

		// After a level, the bar starts from the old level and XP so the sliders can count it up
		// to the new totals. Otherwise it shows the current values straight away.
		m_display_level = player.JustPlayedALevel ? player.oldLevel : player.level;
		m_display_xp = player.JustPlayedALevel ? player.oldXP : player.currentXP;
		m_display_next_xp = player.IsMaxLevel(m_display_level) ? 1 : UnlockModel.GetXPRequiredForLevel(m_display_level + 1);
		RefreshXPClipper();
		RefreshXPText();

		if (player.JustPlayedALevel) {
			// Adds one reward flyer for each level gained: going from level 3 to 5 adds flyers for
			// levels 4 and 5, and no level gained adds none. AddXP opens them in this order.
			for (int level = player.oldLevel + 1; level <= player.level; level++) {
				AddFlyer(new FlyerRewardView(flyer_origin, level, UnlockModel.GetRewardTypeForLevel(level)));
			}
			LevelScoreModel score = player.score;
			// Adds sliders in this order and skips any part worth 0 XP. Index 0 is the one that
			// runs, and SliderFinished moves the next one forward.
			AddScoreSlider("Level Score", score.m_level_score_times, score.m_level_score);
			AddScoreSlider("Global Score", score.m_global_score_times, score.m_global_score);
			AddScoreSlider("High Score", score.m_high_score_times, score.m_high_score);
			AddScoreSlider("Friend Score", score.m_friend_score_times, score.m_friend_score);
			AddScoreSlider("Goals", score.m_goals_score_times, score.m_goals_score);
			AddScoreSlider("Bonus", score.m_bonus_score_times, score.m_bonus_score);
			if (m_xp_sliders.Count > 0) {
				// Only the final slider plays the end-of-round tick-off sound when its count
				// reaches zero.
				m_xp_sliders[m_xp_sliders.Count - 1].m_last_slider = true;
			}
		}
		// Setting SETUP runs StateChanged, which hides the clerk at scale zero so the ENTERING
		// tween can pop it in.
		m_tsm.State = BaseState.SETUP;
	}

	/// <summary>
	/// Makes a centred white stroked label, attaches it to the given parent and returns it so the
	/// caller can keep a reference.
	/// </summary>
	private LabelView SummaryLabel(GUIView parent, Rect frame, string text)
	{
		LabelView label = new LabelView(frame, GUIFont.Load("font.helvetica_stroked_40pt"), text);
		label.TextColor = Colours.MENU_WHITE;
		label.TextAnchor = GUIAnchor.Middle;
		parent.AddSubview(label);
		return label;
	}

	/// <summary>
	/// Score parts worth 0 or less XP get no slider at all, so the slider list may end up empty.
	/// </summary>
	private void AddScoreSlider(string type, int quantity, int xp)
	{
		if (xp > 0) {
			AddSlider(new XPView(new Vector2((MENU_WIDTH - XPView.WIDTH) / 2, SUMMARY_Y), type, quantity, xp));
		}
	}

	protected override void Update()
	{
		// having this be only in update is a bit shit. Works, but there's a delay.
		if (m_flyer_delivery != null) {
			// Picks the press sound before the press happens: the normal click only when both the
			// zone and the badge chosen in the delivery flyer are valid.
			if (m_flyer_delivery.m_is_zone_valid && m_flyer_delivery.m_is_badge_valid) {
				m_go_button.SetSoundForState(GUIButton.State.Down, SFX.BUTTON_CLICK);
			} else {
				m_go_button.SetSoundForState(GUIButton.State.Down, SFX.CANNOT_EAT);
			}
		}
	}
	
	public override void StateChanged(BaseState state)
	{
		switch(m_tsm.State)
		{
			case BaseState.SETUP:
				m_decoration.Origin = new Vector2((FULL_WIDTH - m_decoration.Width) / 2f, -1);
				m_decoration.Scale = Const.VECTOR_ZERO;
				m_decoration.Tweener.CancelTweens();
				break;
			case BaseState.ENTERING:
				m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutBack)).ForDuration(0.5f).ScaleTo(Const.VECTOR_ONE).Tween();
				break;
			case BaseState.IDLE:
				// Counting starts now. A player who played nothing, or who was already at max
				// level before the level, has nothing to count, so Skip finishes at once and the
				// stage select flyer opens.
				m_calculation = Pol.POSITIVE;
				if (!FTModel.Player.JustPlayedALevel || FTModel.Player.IsMaxLevel(FTModel.Player.oldLevel)) {
					Skip();
				}
				// Called after Skip, so NameButton sees the settled m_calculation and picks a
				// title to match.
				ShowButton();
				break;
			case BaseState.EXITING:
				m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ForDuration(0.5f).MoveY(BG_Y).ScaleTo(Const.VECTOR_ZERO).Tween();
				break;
			case BaseState.GONE:
				// Clears the level's score breakdown once the window has fully gone.
				FTModel.Player.score.Reset();
				break;
		}
	}
	
	/// <summary>
	/// Resolves the go button according to what the summary is doing. A locked zone or badge stops
	/// everything, shakes its lock and brings up stage select. Otherwise, while idle, the press
	/// either finishes the XP count or leaves for play.
	/// </summary>
	private void GoButtonPressed()
	{
		bool shake_them_off = false;
		// Treats the selection index as the enum value, so the order of items in the zone selector
		// must match ZoneType; the badge check below relies on the same match with BadgeType.
		if (!FTModel.Player.IsUnlocked((ZoneType)m_flyer_delivery.m_zones.SelectionIndex)) {
			ImageView lockImage = (ImageView)m_flyer_delivery.m_zones.SelectedView.Find("lock");
			// A lock that is still shaking is not shaken again, so repeated presses do not stack
			// tweens.
			if (lockImage != null && !lockImage.Tweener.IsTweening()) {
				ShakeLock(lockImage, 1f, 1f);
			}
			shake_them_off = true;
		}
		if (!FTModel.Player.IsUnlocked((BadgeType)m_flyer_delivery.m_badges.SelectionIndex)) {
			ImageView lockImage = (ImageView)m_flyer_delivery.m_badges.SelectedView.Find("lock");
			if (lockImage != null && !lockImage.Tweener.IsTweening()) {
				ShakeLock(lockImage, BadgeIconView.LOCK_SCALE.x, BadgeIconView.LOCK_SCALE.y);
			}
			shake_them_off = true;
		}
		if (shake_them_off) {
			Debug.Log("locked");
			ShowLevelSelect();
		} else if (m_tsm.State == BaseState.IDLE) {
			if (!FTModel.Player.JustPlayedALevel) {
				if (m_new_context != null) { m_new_context(AppContext.PLAY); }
				HideButton();
				Close();
			} else if (FTModel.Player.IsMaxLevel(m_display_level)) { // max level
				if (m_flyer_delivery.m_tsm.State == BaseState.SETUP) {
					m_flyer_delivery.Open();
				} else {
					if (m_new_context != null) { m_new_context(AppContext.PLAY); }
					HideButton();
					Close();
				}

			} else {
				if (m_calculation == Pol.NEGATIVE) {
					if (m_xp_sliders.Count > 0) {
						m_xp_sliders[0].Open();
					}
					m_calculation = Pol.POSITIVE;
					Skip();		
				} else if (m_calculation == Pol.POSITIVE) {
					Skip();
				} else if (m_calculation == Pol.DEFAULT) {
					// A first press after counting brings up stage select, and only a press with
					// it already open starts play.
					if (m_flyer_delivery.IsClosed()) {
						ShowLevelSelect();
					} else {
						// Falls back to the player's current zone or badge if the selection is
						// locked, so play never starts with a locked choice.
						if (!FTModel.Player.IsUnlocked((ZoneType)m_flyer_delivery.m_zones.SelectionIndex)) {
							m_flyer_delivery.m_zones.SelectionIndex = (int)FTModel.Player.zone;
						}
						if (!FTModel.Player.IsUnlocked((BadgeType)m_flyer_delivery.m_badges.SelectionIndex)) {
							m_flyer_delivery.m_badges.SelectionIndex = (int)FTModel.Player.badge;
						}
						if (m_new_context != null) { m_new_context(AppContext.PLAY); }
						HideButton();
						Close();
					}
				}
			}
		} else {
			Debug.Log("Not idling...");
		}
	}
	
	private void EnableTabs()
	{
		m_tabs[0].HandlesEvents = true;
		m_tabs[1].HandlesEvents = true;
		// Fades the tabs in over OUTRO_SOUND_DELAY, a value defined outside this file; input is
		// allowed at once, before the fade ends.
		m_tabs[0].Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(OUTRO_SOUND_DELAY).FadeTo(1f).Tween();
		m_tabs[1].Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(OUTRO_SOUND_DELAY).FadeTo(1f).Tween();
		m_tab_underline.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(OUTRO_SOUND_DELAY).FadeTo(1f).Tween();
		
		// The current tab uses its active image for both up and down and makes no sound, so
		// pressing it changes nothing. The other tab shows a pressed image and plays a page turn.
		if (m_view_state == FlyerType.SCORES) {
			m_tabs[0].SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.summary_tab_scores_active"));
			m_tabs[0].SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.summary_tab_scores_active"));
			m_tabs[0].SetSoundForState(GUIButton.State.Down, SFX.NONE);
			m_tabs[1].SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.summary_tab_stage_inactive"));
			m_tabs[1].SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.summary_tab_stage_down"));
			m_tabs[1].SetSoundForState(GUIButton.State.Down, SFX.PAGE_TURN);
		} else if (m_view_state == FlyerType.DELIVERY) {
			m_tabs[0].SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.summary_tab_scores_inactive"));
			m_tabs[0].SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.summary_tab_scores_down"));
			m_tabs[0].SetSoundForState(GUIButton.State.Down, SFX.PAGE_TURN);
			m_tabs[1].SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.summary_tab_stage_active"));
			m_tabs[1].SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.summary_tab_stage_active"));
			m_tabs[1].SetSoundForState(GUIButton.State.Down, SFX.NONE);
		}
	}
	
	private void DisableTabs()
	{
		m_tab_underline.Alpha = 0;
		m_tabs[0].Alpha = 0;
		m_tabs[1].Alpha = 0;
		m_tabs[0].HandlesEvents = false;
		m_tabs[1].HandlesEvents = false;
	}
	
	private void ShowHighScores()
	{
		// Returns early if the tab is already shown, so a repeated press does not reopen the
		// flyer.
		if (m_view_state == FlyerType.SCORES) return;

		// Finishes any lock shake at once so the lock images rest at their normal pose before the
		// delivery flyer is hidden.
		StopShaking();
		
		m_view_state = FlyerType.SCORES;
		
		m_flyer_scores.Hidden = false;
		m_flyer_delivery.Hidden = true;
		
		m_flyer_scores.Open();
		
		EnableTabs();
	}
	
	private void ShowLevelSelect()
	{
		if (m_view_state == FlyerType.DELIVERY) return;

		m_view_state = FlyerType.DELIVERY;
	
		m_flyer_delivery.Hidden = false;
		m_flyer_scores.Hidden = true;
		
		m_flyer_delivery.Open();
		
		EnableTabs();
	}
	
	public override void GUIButtonPressed(GUIButton button, GUIEvent evt)
	{
		if (button == m_go_button)
		{
			GoButtonPressed();
		}
		else if (button == m_tabs[0])
		{
			ShowHighScores();
		}
		else if (button == m_tabs[1])
		{
			ShowLevelSelect();
		}
	}
	
	/// <summary>
	/// A tap anywhere, inside the window or outside it, acts like Skip, which does something only
	/// while XP is still counting.
	/// </summary>
	public override void InsidePressed()
	{
		Skip();
	}
	
	public override void OutsidePressed()
	{
		Skip();
	}
	
	public override void Skip()
	{
		switch(m_tsm.State)
		{
			// progress the next part of win screen
			case BaseState.IDLE:
				// if there was a level up, do some animation stuff
				if (m_calculation == Pol.POSITIVE) {
					bool leveledUp = false;
					// finish tween
					for (int i = 0; i < m_flyers.Count; i++) {
						// A reward flyer still in SETUP means its level was reached in the
						// player's totals but the count never got there, so the level-up pulse and
						// celebration must play here instead.
						if (m_flyers[i].m_type == FlyerType.REWARD && m_flyers[i].m_tsm.State == BaseState.SETUP) {
							leveledUp = true;
						}
						if (m_flyers[i].m_type == FlyerType.REWARD) { m_flyers[i].Skip(); }
					}
					for (int i = 0; i < m_xp_sliders.Count; i++) {
						m_xp_sliders[i].Skip();
					}
					// Jumps the bar to the player's stored totals. The XP left in the skipped
					// sliders never goes through AddXP, so these values are the real result.
					m_display_xp = FTModel.Player.currentXP;
					m_display_level = FTModel.Player.level;
					m_display_next_xp = FTModel.Player.IsMaxLevel(m_display_level) ? 1 : UnlockModel.GetXPRequiredForLevel((m_display_level) + 1);
					RefreshXPClipper();
					if (leveledUp) {
						RefreshXPText();
						
						m_xp_level.Tweener.CancelTweens();
						// Resets the scale before the pulse so a pulse that was cut off cannot
						// leave the label oversized.
						m_xp_level.Scale = Const.VECTOR_ONE;
						m_xp_level.Tweener.ForDuration(LEVEL_SCALE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(LEVEL_SCALE).Tween(this.TweenCallback_LevelUpscaled);
						
						Audio.PlaySound(SFX.LEVEL_UP);
						((SkyView)m_parent).Celebrate();
					} else if (FTModel.Player.IsMaxLevel() == false && FTModel.Player.JustPlayedALevel) {
						Audio.PlaySound(SFX.XP_FINALIZED);
					}
					// Marks counting finished, renames the button for the next press and opens
					// stage select.
					m_calculation = Pol.DEFAULT;
					m_go_button.Title = NameButton();
					ShowLevelSelect();
				}
				
				break;
		}
	}
	
	public void FlyerFinished(FlyerView flyer)
	{
		// Called from each flyer through m_finish_state, which AddFlyer sets.
		switch(flyer.m_type)
		{
			case FlyerType.SCORES:
				// When the scores flyer finishes ENTERING, the first slider starts; each later
				// slider is started by SliderFinished.
				if (flyer.m_tsm.State == BaseState.ENTERING && m_xp_sliders.Count > 0)
				{
					m_xp_sliders[0].Open();
				}
				break;
			case FlyerType.REWARD:
				if (flyer.m_tsm.State == BaseState.ENTERING)
				{
				}
				else if (flyer.m_tsm.State == BaseState.EXITING)
				{
				}
				break;
		}
		
		if (this.m_flyers.Count == 1) {
			ShowLevelSelect();
		}
	}
	
	/// <summary>
	/// Called from each slider's state-exit hook. While counting, index 0 always holds the running
	/// slider, because each one removes itself as it leaves.
	/// </summary>
	public void SliderFinished(XPView slider)
	{
		switch(slider.m_tsm.State)
		{
			case BaseState.IDLE:
				// Counting has finished when the only slider left leaves IDLE. Button and flyer
				// then switch to stage select the same way as at the end of Skip.
				if (this.m_xp_sliders.Count == 1) {
					m_calculation = Pol.DEFAULT;
					m_go_button.Title = NameButton();
					ShowLevelSelect();
				}
				break;
			case BaseState.EXITING:
				// Starts the next slider before removing this one; the next one is at index 1
				// because this one is still at index 0.
				if (m_xp_sliders.Count > 1) {
					m_xp_sliders[1].Open();
				}
				m_xp_sliders.Remove(slider);
				break;
		}
	}
	
	/// <summary>
	/// Adds one frame of slider XP to the bar and rolls over by one level at most per call. With 90
	/// of 100 shown and 25 added, the bar shows 115, which passes 100, so it becomes 15 on the next
	/// level. Any extra past a second threshold stays and is checked on the next call.
	/// </summary>
	public void AddXP(XPView slider)
	{
		if (!FTModel.Player.IsMaxLevel(m_display_level)) {
			m_display_xp += slider.m_subtracted_xp;
			if (m_display_xp >= m_display_next_xp) {
				m_display_xp -= m_display_next_xp;
				m_display_level++;
				m_display_next_xp = FTModel.Player.IsMaxLevel(m_display_level) ? 1 : UnlockModel.GetXPRequiredForLevel((m_display_level) + 1);
				
				// The pulse and sound only play if m_skipping, a field not declared in this class,
				// is false; the bar and any reward flyer update either way.
				if (!m_skipping) {
					m_xp_level.Tweener.ForDuration(LEVEL_SCALE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(LEVEL_SCALE).Tween(this.TweenCallback_LevelUpscaled);
					Audio.PlaySound(SFX.LEVEL_UP);
				}
				
				// Opens only the first reward flyer still in SETUP, so flyers open one per level
				// in the order the constructor added them.
				for (int i = 0; i < m_flyers.Count; i++) {
					if (m_flyers[i].m_type == FlyerType.REWARD && m_flyers[i].m_tsm.State == BaseState.SETUP) {
						m_flyers[i].Open();
						((SkyView)m_parent).Celebrate();
						break;
					}
				}
			}
			RefreshXPClipper();
		}
	}
	
	public void AddFlyer(FlyerView flyer)
	{
		m_flyers.Add(flyer);
		// Routes the flyer's finish callback here before it is shown, so no state change of the
		// flyer is missed.
		flyer.m_finish_state = FlyerFinished;
		m_flyer_clipper.AddSubview(flyer);
	}
	
	public void AddSlider(XPView slider)
	{
		m_xp_sliders.Add(slider);
		// Hooks up both callbacks: SliderFinished moves the slider chain along, and AddXP passes
		// each counted chunk into the bar.
		slider.m_finish_state = SliderFinished;
		slider.m_add_xp = AddXP;
		this.m_bg_cover.AddSubview(slider);
	}
	
	public void RefreshXPClipper()
	{
		if (!FTModel.Player.IsMaxLevel(m_display_level)) {
			// Fills in proportion to progress and clamps to the bar's width. With 30 of 120 XP the
			// width is 145 * 0.25 = 36.25; XP above the threshold still draws only 145.
			m_xp_clipper.Width = Mathf.Clamp(FILL_WIDTH * (m_display_xp / m_display_next_xp), 0, FILL_WIDTH);
		} else {
			m_xp_clipper.Width = FILL_WIDTH;
		}
	}
	
	public void RefreshXPText()
	{
		if (!FTModel.Player.IsMaxLevel(m_display_level)) {
			m_xp_level.Text = "Level "+m_display_level;
		} else {
			// Opens the max level dialogue only when this level is the one that took the player
			// from below max to max; at most one dialogue is created.
			if (FTModel.Player.JustPlayedALevel && !FTModel.Player.IsMaxLevel(FTModel.Player.oldLevel) && FTModel.Player.IsMaxLevel(FTModel.Player.level)) { // just now got max lvl
				if (m_dialogue_maxlevel == null) {
					m_dialogue_maxlevel = new MaxLevelDialogueViewController();
					m_parent.AddSubview(m_dialogue_maxlevel.View);
					m_dialogue_maxlevel.Open();
				}
			}
			
			m_xp_level.Text = "Max Level!";
		}
	}
	
	public string NameButton()
	{
		string buttonText = "DEBUG";
		// Keeps "DEBUG" only if the random value matches none of the cases below.
		if (m_calculation == Pol.POSITIVE) {
			buttonText = "Skip";
		} else if (!FTModel.Player.JustPlayedALevel) {
			// Picks one of three titles, assuming Util.GetRand(3) returns 0 to 2.
			int i = Util.GetRand(3);
			switch (i) {
				case 0:
					buttonText = "Start!";
					break;
				case 1:
					buttonText = "Let's Go!";
					break;
				case 2:
					buttonText = "New Delivery!";
					break;
			}
		} else {
			int i = Util.GetRand(5);
			switch (i) {
				case 0:
					buttonText = "Next Delivery!";
					break;
				case 1:
					buttonText = "MOAR FOODS!!1";
					break;
				case 2:
					buttonText = "Another Try!";
					break;
				case 3:
					buttonText = "One More Game!";
					break;
				case 4:
					buttonText = "Continue";
					break;
			}
		}
		return buttonText;
	}
	
	public void ShowButton()
	{
		m_go_button.Hidden = false;
		m_go_button.Title = NameButton();
		m_go_button.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(1f).Tween();
	}
	
	private void HideButton()
	{
		// Fades the button out and hides it in the callback, so it ignores presses only after the
		// fade has ended.
		m_go_button.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(0f).Tween(TweenCallback_HideButton);
	}
	
	private void TweenCallback_HideButton(Tweenable obj)
	{
		m_go_button.Hidden = true;
	}
	
	private void TweenCallback_LevelUpscaled(Tweenable obj)
	{
		// The text changes at the peak of the pulse, when the label is largest, and then the label
		// shrinks back to normal scale.
		RefreshXPText();
		m_xp_level.Tweener.ForDuration(LEVEL_SCALE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(Const.VECTOR_ONE).Tween();
	}
	
	private void ShakeLock(ImageView lockImage, float scaleX, float scaleY)
	{
		// function to shake a lock!!
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.easeInBack)).ScaleTo(scaleX * 1.25f, scaleY * 1.25f).ForDuration(0.1f).Tween();
		// Queues a rock to one side, then the other, then back to level, with the grow before it
		// and the shrink after it. The shake ends at the scale it was given, which for badges is
		// BadgeIconView.LOCK_SCALE.
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).RotateTo(Mathf.PI / 8f).ForDuration(0.1f).Tween();
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).RotateTo(-Mathf.PI / 8f).ForDuration(IDLE_SOUND_DELAY).Tween();
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).RotateTo(Mathf.PI / 8f).ForDuration(IDLE_SOUND_DELAY).Tween();
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).RotateTo(0f).ForDuration(0.1f).Tween();
		lockImage.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutBack)).ScaleTo(scaleX, scaleY).ForDuration(0.3f).Tween();
	}	
	
	private void StopShaking()
	{
		// Completing the tweens, rather than cancelling them, lets each lock reach the end of its
		// queued tweens and rest at its normal scale and rotation.
		ImageView lockImage = (ImageView)m_flyer_delivery.m_zones.SelectedView.Find("lock");
		if (lockImage != null)
		{
			lockImage.Tweener.CompleteAllTweens();
		}
		lockImage = (ImageView)m_flyer_delivery.m_badges.SelectedView.Find("lock");
		if (lockImage != null)
		{
			lockImage.Tweener.CompleteAllTweens();
		}
	}

	public void Print()
	{
		Debug.Log(this.ToString());
	}
	
	public void PrintFlyers()
	{
		Debug.Log("Printing Flyers");
		for (int i = 0; i < m_flyers.Count; i++) {
			Debug.Log("Flyer at "+i);
			m_flyers[i].Print();
		}
	}
	
	/// <summary>
	/// Prints the type name, then the state machine and the m_calculation value, for Debug.Log.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(this.GetType().ToString());
		sb.Append(m_tsm.ToString());
		sb.Append(", Calculating: "); sb.Append(m_calculation);
		return sb.ToString();
	}
}

/// <summary>
/// A single score slider: it drops into place above the summary panel, counts its XP down to zero
/// per frame while giving each chunk to m_add_xp, then slides away. m_finish_state is called on
/// every state exit so the owner can start the next slider.
/// </summary>
public class XPView : GUIView
{
	public const float WIDTH = 256;
	public const float HEIGHT = 48f;
	public const int TOP_HEIGHT = 16;
	public const int TOP_PADDING = 10;
	public const int TOP_SEPARATION = 4;
	public const int BOTTOM_HEIGHT = 32;
	public const float SLIDE_DURATION = 0.3f;
	public const float COUNTDOWN_DELAY = 0.4f;
	/// <summary>
	/// Per-frame rate scale, used with the elapsed time and the decrement in Update to size each
	/// chunk of XP.
	/// </summary>
	public const float TICK_COUNT_ITERATION = 30;
	public const float SCORE_DECREMENT = 215f;
	public const float EXTRAS_DECREMENT = 140f;
	public const float XP_SFX_ITERATION = 0.5f;
	public const float XP_SFX_PITCH_INCREMENT = 0.015f;
	
	/// <summary>
	/// The view's size, taken from WIDTH and HEIGHT; its Origin is set apart.
	/// </summary>
	public static Vector2 AREA = new Vector2(WIDTH, HEIGHT);
	
	public TSM<BaseState> m_tsm;
	
	public bool m_skipping;
	public bool m_last_slider;

	private Vector2 m_target;
	
	public int m_xp;
	/// <summary>
	/// XP taken off in the most recent frame, read by the owner's AddXP callback.
	/// </summary>
	public int m_subtracted_xp;
	public float m_sfx_timer;
	public float m_score_decrement;
	
	public LabelView m_score;
	
	public XPView.DelegateSlider m_finish_state;
	public XPView.DelegateSlider m_add_xp;
	
	public XPView() : this(Const.VECTOR_ZERO, "DEBUG", 0, 0) {}
	public XPView(Vector2 start, string type, int quantity, int xp) : base(AREA)
	{
		m_target = start;
		m_last_slider = false;
		m_xp = xp;
		m_subtracted_xp = 0;
		m_sfx_timer = 0;
		// Only the exact label "Level Score" counts at the faster rate of 215; every other slider
		// uses 140.
		m_score_decrement = (type == "Level Score") ? SCORE_DECREMENT : EXTRAS_DECREMENT;
			
		Origin = m_target;
		HandlesEvents = false;
		
		ImageView slider = new ImageView(GUIImage.Load("image.slider_bg"));
		this.AddSubview(slider);
		
		LabelView typeSummaryLabel = new LabelView(type);
		typeSummaryLabel.TextAnchor = GUIAnchor.Middle;
		typeSummaryLabel.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		typeSummaryLabel.FitWidthToText = true;
		typeSummaryLabel.Y = TOP_PADDING;
		typeSummaryLabel.Height = TOP_HEIGHT;
		typeSummaryLabel.Width = typeSummaryLabel.Width + TOP_SEPARATION;
		typeSummaryLabel.TextColor = Colours.MENU_WHITE;
		this.AddSubview(typeSummaryLabel);
		
		LabelView addedTypeSummaryLabel = new LabelView("x"+quantity);
		addedTypeSummaryLabel.TextAnchor = GUIAnchor.Middle;
		addedTypeSummaryLabel.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		addedTypeSummaryLabel.FitWidthToText = true;
		addedTypeSummaryLabel.Y = TOP_PADDING;
		addedTypeSummaryLabel.Height = TOP_HEIGHT;
		addedTypeSummaryLabel.X = typeSummaryLabel.Width;
		addedTypeSummaryLabel.TextColor = Colours.MENU_BLUE;
		this.AddSubview(addedTypeSummaryLabel);
		
		// Centres the type label and the quantity label as one group: with widths of 100 and 30,
		// the type label starts at (256 - 130) / 2 = 63 and the quantity label at 163.
		typeSummaryLabel.X = (XPView.WIDTH - (typeSummaryLabel.Width + addedTypeSummaryLabel.Width)) / 2f;
		addedTypeSummaryLabel.X = typeSummaryLabel.X + typeSummaryLabel.Width;
		
		m_score = new LabelView(new Rect(0, TOP_HEIGHT, WIDTH, BOTTOM_HEIGHT), Util.GetCommadScore(m_xp));
		m_score.TextAnchor = GUIAnchor.Middle;
		m_score.Font = GUIFont.Load("font.floraless_stroked_64pt");
		m_score.LineBreakMode = GUILineBreakMode.Clip;
		m_score.TextColor = Colours.MENU_ORANGE;
		this.AddSubview(m_score);
		
		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = EnterState;
		m_tsm.ExitStateDelegate = ExitState;
		// Setting SETUP runs EnterState, which sets the pitch and the starting position and alpha.
		m_tsm.State = BaseState.SETUP;
	}
	
	public void EnterState(BaseState state)
	{
		switch(state)
		{
			case BaseState.SETUP:
				Audio.xpTicker.Pitch = 1;
				// Starts a full HEIGHT above its target and invisible, so ENTERING can slide it
				// down into place.
				Origin = new Vector2(m_target.x, m_target.y - HEIGHT);
				Alpha = 0f;
				break;
			case BaseState.ENTERING:
				Tweener.ForDuration(SLIDE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(1f).MoveY(m_target.y).Tween();
				// A separate timer moves the slider to IDLE after COUNTDOWN_DELAY, a little after
				// the 0.3-second slide ends, and counting starts in IDLE.
				Tweener.ForDuration(COUNTDOWN_DELAY).Tween((tweenable) => {m_tsm.State = BaseState.IDLE;});
				break;
			case BaseState.IDLE:
				break;
			case BaseState.EXITING:
				// Slides on down by a full HEIGHT while fading, then goes to GONE.
				Tweener.ForDuration(SLIDE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(0f).MoveY(m_target.y + HEIGHT).Tween((tweenable) => { m_tsm.State = BaseState.GONE;});
				break;
			case BaseState.GONE:
				Alpha = 0f;
				break;
		}
	}
	
	public void ExitState(BaseState state)
	{
		// Fires on every state exit, not only at the end, so the callback must check the slider's
		// state itself.
		if (m_finish_state != null) { m_finish_state(this); }
	}
	
	protected override void Update()
	{
		if (m_tsm.State == BaseState.IDLE)
		{
			// Leaving IDLE at zero runs the exit hook, which the owner uses to learn that this
			// count is done.
			if (m_xp == 0)
			{
				Audio.scoreTicker.Stop();
				Audio.xpTicker.Stop();
				if (!m_skipping) {
					Audio.PlaySound(m_last_slider ? SFX.COUNTER_TICKED_OFF_THIS_ROUND : SFX.COUNTER_TICKED_OFF);
				}
				m_tsm.State = BaseState.EXITING;
			}
			else
			{
				if (!m_skipping) {
					if (!Audio.scoreTicker.IsPlaying) { Audio.scoreTicker.Play(); }
					if (!Audio.xpTicker.IsPlaying) { Audio.xpTicker.Play(); }
				}
				
				// Raises the ticker pitch by 0.015 for each full half second of counting, and
				// SETUP resets it to 1 for the next slider.
				m_sfx_timer += FTTime.deltaTime;
				if (m_sfx_timer > XP_SFX_ITERATION) {
					Audio.xpTicker.Pitch += XP_SFX_PITCH_INCREMENT;
					m_sfx_timer = 0;
				}
				
				// The chunk is elapsed time * 30 * decrement * (1 + level / 100), truncated. At
				// 1/60 s for a level score: level 0 gives 107.5, so 107; level 50 gives 161.25, so
				// 161. A very short frame can truncate to 0.
				m_subtracted_xp = (int)(FTTime.deltaTime * TICK_COUNT_ITERATION * m_score_decrement * (1f + (FTModel.Player.level / 50f / 2)));
				// Capped at what remains, so the last frame brings m_xp to exactly 0.
				if (m_subtracted_xp > m_xp) { m_subtracted_xp = m_xp; }
				m_xp -= m_subtracted_xp;
				if (m_add_xp != null) { m_add_xp(this); }
				m_score.Text = Util.GetCommadScore(m_xp);
			}
		}
	}

	public virtual void Open()
	{
		// Only a slider still in SETUP can be opened, so calling Open twice does nothing extra.
		if(m_tsm.State == BaseState.SETUP) {m_tsm.State = BaseState.ENTERING;}
	}
	
	public virtual void Close()
	{
		if(m_tsm.State == BaseState.IDLE) {m_tsm.State = BaseState.EXITING;}
	}
	
	/// <summary>
	/// Jumps straight to GONE without counting. Any XP left is not passed to m_add_xp, so the owner
	/// must set its totals by other means, as WinSummary.Skip does.
	/// </summary>
	public void Skip()
	{
		m_skipping = true;
		this.Tweener.CancelTweens();
		
		Audio.scoreTicker.Stop();
		Audio.xpTicker.Stop();
		
		m_tsm.State = BaseState.GONE;
	}
	
	private void TweenCallback_EnterFinished(Tweenable obj)
	{
		m_tsm.State = BaseState.IDLE;
	}
	
	private void TweenCallback_ExitFinished(Tweenable obj)
	{
		m_tsm.State = BaseState.GONE;
	}
	
	public void Print()
	{
		Debug.Log(this.ToString());
	}
	
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(this.GetType().ToString());
		sb.Append(m_tsm.ToString());
		return sb.ToString();
	}
	
	public delegate void DelegateSlider(XPView flyer);
}

/// <summary>
/// Builds a zone's picture as layers, bottom to top: the background (column 11 of the zone's row),
/// the ten pieces at fixed spots, the foreground (column 10) and a lock image named "lock" for Find
/// lookups. It then lets the base class set up the pieces' state.
/// </summary>
public class ZonePuzzleView : PuzzleView
{
	/// <summary>
	/// One row per ZoneType value, indexed with (int)zone: columns 0 to 9 are the piece images, 10
	/// is the foreground and 11 the background. The first row uses one image for every piece and
	/// the same image for both layers.
	/// </summary>
	private static string[,] PIECEDEF_IMAGES = new string[,] {
		{	"image.white", "image.white", "image.white", "image.white", "image.white", "image.white", "image.white", "image.white", "image.white", "image.white",
			"tableau_backyard_0_filled",
			"tableau_backyard_0_filled"},
		{	"tableau_safari_1", "tableau_safari_8", "tableau_safari_9", "tableau_safari_5", "tableau_safari_6", "tableau_safari_4", "tableau_safari_10", "tableau_safari_3", "tableau_safari_2", "tableau_safari_7",
			"tableau_safari_0_filled",
			"tableau_safari_0"},
		{	"tableau_tundra_1", "tableau_tundra_8", "tableau_tundra_9", "tableau_tundra_5", "tableau_tundra_6", "tableau_tundra_4", "tableau_tundra_10", "tableau_tundra_3", "tableau_tundra_2", "tableau_tundra_7",
			"tableau_tundra_0_filled",
			"tableau_tundra_0"}
	};
	
	/// <summary>
	/// Holds the piece positions shared by all zones, in the same order as the image columns. The
	/// values are boxed floats, so each one must be a float literal: a boxed int would throw
	/// InvalidCastException at the (float) unbox below.
	/// </summary>
	private static object[,] PIECEDEF_COORDS = new object[,] {
		{4.5f, 4.5f}, {79f, 77f}, {128.5f, 4.5f}, {26.5f, 79.5f}, {85f, 4.5f},
		{38.5f, 35.5f}, {126f, 50f}, {30f, 4.5f}, {4.5f, 55f}, {80f, 24f}
	};
	
	private ZoneType m_zone;
	
	public ZonePuzzleView(ZoneType zone, int level, bool animating): base(level)
	{
		m_zone = zone;
		
		m_image_pieces = new ImageView[10];
		
		m_view_root = new GUIView();
		m_view_root.Frame = new Rect(0, 0, 170, 125);
		
		ImageView iv = new ImageView();
		iv.Image = GUIImage.Load(PIECEDEF_IMAGES[(int)zone, 11]);
		m_view_root.AddSubview(iv);
		m_image_background = iv;
		
		for (int i = 0; i < 10; i++) {
			iv = new ImageView();
			iv.Image = GUIImage.Load(PIECEDEF_IMAGES[(int)zone, i]);
			iv.Origin = new Vector2((float)PIECEDEF_COORDS[i, 0], (float)PIECEDEF_COORDS[i, 1]);
			m_view_root.AddSubview(iv);
			m_image_pieces[i] = iv;
		}
		
		iv = new ImageView();
		iv.Image = GUIImage.Load(PIECEDEF_IMAGES[(int)zone, 10]);
		m_view_root.AddSubview(iv);
		m_image_foreground = iv;
		
		iv = new ImageView();
		iv.Image = GUIImage.Load("lock");
		iv.CenterOn(m_view_root);
		m_view_root.AddSubview(iv);
		m_image_lock = iv;
		m_image_lock.Name = "lock";
		
		// Runs after every image field is assigned, since it is the last step.
		InitializeState(animating);
	}
	
	protected override int GetNumPiecesForLevel(int level)
	{
		// The number of pieces depends on both the zone and the level, and UnlockModel provides
		// it.
		return UnlockModel.GetNumZonePiecesForLevel(m_zone, level);
	}
	
	protected override int TotalPuzzlePieces()
	{
		// Matches the ten piece columns and the ten coordinate pairs above.
		return 10;
	}
}
