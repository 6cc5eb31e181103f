/*
 * Pop-in pause window with the clerk above a menu that holds a heading, sound and music toggles, a
 * filler, and Title and Resume buttons. Buttons react only while the window is IDLE. The toggles
 * flip the player's audio settings, and the private Refresh redraws their images. Title and Resume
 * close the filler, and its exit callback then closes the window. Title also requests the TITLE
 * context and resets the player's score. The public Refresh hands goal state to the filler.
 */
using UnityEngine;
using System.Text;

//! WinPause
public class WinPause : Win {

	public ImageView m_bg;
	public ImageView m_decoration;

	public LabelView m_heading;
	
	public GUIButton m_sound_button;
	public GUIButton m_music_button;	
	
	public FillerPause m_filler;

	public GUIButton m_title_button;
	
	public static int FULL_WIDTH = 280;
	public static int FULL_HEIGHT = 432;
	public static int MENU_WIDTH = 280;
	public static int MENU_HEIGHT = 288;
	public static int CENTER = FULL_WIDTH / 2;
	
	public static int X_OFFSET = (Const.SCREEN_W - FULL_WIDTH) / 2;
	public static int Y_OFFSET = (Const.SCREEN_H - FULL_HEIGHT) / 2;
	
	/// <summary>
	/// BG_Y = 432 - 288 = 144 is the top of the menu background; the heading, toggles, filler and
	/// buttons are positioned relative to that background.
	/// </summary>
	public static int BG_Y = FULL_HEIGHT - MENU_HEIGHT;
	
	public static int HEADING_Y = 12;
	public static int AUDIO_Y = 37;
	
	public static int AUDIO_OFFSET = 10;
	
	public static int FILLER_X = 17;
	public static int FILLER_Y = 84;
	
	public static int BUTTON_Y = 241;
	public static int TITLE_X = 34;
	public static int RESUME_X = 140;



	/// <summary>
	/// The clerk stands above the menu: heading, sound and music toggles, the filler, then the Title
	/// and Resume buttons.
	/// </summary>
	public WinPause() : base(WinType.PAUSE, WinAnim.POPIN, true, false, new Rect(X_OFFSET, Y_OFFSET, FULL_WIDTH, FULL_HEIGHT)) {
		m_decoration = new ImageView(GUIImage.Load("image.clerk_pause"));
		m_base.AddSubview(m_decoration);

		m_bg = new ImageView(new Rect(0, BG_Y, MENU_WIDTH, MENU_HEIGHT), GUIImage.Load("image.pause_bg"));
		m_base.AddSubview(m_bg);

		m_heading = new LabelView(new Rect(0, HEADING_Y, MENU_WIDTH, 24), GUIFont.Load("font.floraless_stroked_64pt"), "Paused");
		m_heading.TextColor = Colours.MENU_WHITE;
		m_heading.TextAnchor = GUIAnchor.Middle;
		m_bg.AddSubview(m_heading);

		m_sound_button = new GUIButton(GUIImage.Load("image.settings_button_sound_on_idle"));
		// The toggles sit either side of the centre line with AUDIO_OFFSET pixels between them:
		// the sound button's right edge is 5 pixels left of 140, and the music button starts 5
		// pixels right of it.
		m_sound_button.X = CENTER - AUDIO_OFFSET / 2 - m_sound_button.Width;
		m_sound_button.Y = AUDIO_Y;
		m_sound_button.SetListener(this);
		m_bg.AddSubview(m_sound_button);

		m_music_button = new GUIButton(GUIImage.Load("image.settings_button_music_on_idle"));
		m_music_button.X = CENTER + AUDIO_OFFSET / 2;
		m_music_button.Y = AUDIO_Y;
		m_music_button.SetListener(this);
		m_bg.AddSubview(m_music_button);

		m_filler = new FillerPause();
		m_filler.Origin = new Vector2(FILLER_X, FILLER_Y);
		m_filler.m_finish_state = FillerFinish;
		m_bg.AddSubview(m_filler);

		m_title_button = AddMenuButton(m_bg, "Title", TITLE_X, BUTTON_Y);
		m_go_button = AddMenuButton(m_bg, "Resume", RESUME_X, BUTTON_Y);
		// Refresh runs here so the toggles show the player's current settings, not the "on" images
		// they were created with.
		Refresh();
		m_tsm.State = BaseState.SETUP;
	}

	public override void StateChanged(BaseState state) {
		switch (state) {
		case BaseState.SETUP:
			// Setup centres the clerk at the top at zero scale, so ENTERING can pop it in with an
			// overshooting ease.
			m_decoration.Origin = new Vector2((FULL_WIDTH - m_decoration.Width) / 2, 0);
			m_decoration.Scale = Const.VECTOR_ZERO;
			m_decoration.Tweener.CancelTweens();
			break;
	
		case BaseState.ENTERING:
			m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutBack)).ForDuration(0.5f).ScaleTo(Const.VECTOR_ONE).Tween();
			break;
	
		case BaseState.IDLE:
			m_filler.Open();
			break;
	
		case BaseState.EXITING:
			m_decoration.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ForDuration(0.5f).MoveY(BG_Y).ScaleTo(Const.VECTOR_ZERO).Tween();
			break;
		}
	}

	public void FillerFinish(Filler filler, BaseState state, float value) {
		// Any filler reaching EXITING closes the window, whichever button started the close.
		switch (state) {
		case BaseState.EXITING:
			Close();
			break;
		}
	}
	
	public override void OutsidePressed() {
	}
	
	public override void GUIButtonPressed(GUIButton button, GUIEvent evt) {
		// Presses outside IDLE, such as during the pop-in or exit animation, are ignored.
		if (m_tsm.State == BaseState.IDLE) {
			if (button == m_sound_button) {
				FTModel.Player.SoundEnabled = !FTModel.Player.SoundEnabled;
				Refresh();
			} else if (button == m_music_button) {
				FTModel.Player.MusicEnabled = !FTModel.Player.MusicEnabled;
				Refresh();
			} else if (button == m_title_button) {
				if (m_new_context != null) {
					m_new_context.Invoke(AppContext.TITLE);
				}

				// Leaving for the title discards the player's current score before the filler
				// begins closing.
				FTModel.Player.score.Reset();
				m_filler.Close();
			} else if (button == m_go_button) {
				m_filler.Close();
			}
		}	
	}
	
	public void Refresh(Goal[] goals, bool[] goalsTracker) {
		m_filler.Refresh(goals, goalsTracker);
		Refresh();
	}
	
	/// <summary>
	/// Each setting swaps both the Up and Down images, so the pressed look matches the setting too.
	/// </summary>
	private void Refresh() {
		if (FTModel.Player.SoundEnabled) {
			m_sound_button.SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.settings_button_sound_on_idle"));
			m_sound_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.settings_button_sound_on_down"));
		} else {
			m_sound_button.SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.settings_button_sound_off_idle"));
			m_sound_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.settings_button_sound_off_down"));
		}
		
		if (FTModel.Player.MusicEnabled) {
			m_music_button.SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.settings_button_music_on_idle"));
			m_music_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.settings_button_music_on_down"));		
		} else {
			m_music_button.SetBGImageForState(GUIButton.State.Up, GUIImage.Load("image.settings_button_music_off_idle"));
			m_music_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.settings_button_music_off_down"));		
		}
	}	
	
	public void Print() {
		Debug.Log(ToString());
		
		m_filler.Print();
	}

	public override string ToString() {
		StringBuilder dump = new StringBuilder();

		dump.Append(base.ToString());
		dump.Append(", ");

		return dump.ToString();
	}

}
