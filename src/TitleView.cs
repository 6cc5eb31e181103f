/*
 * Title screen built on a small state machine. Intro plays the opening animation and shows a
 * full-screen skip button. Init-idle fades the buttons in and immediately switches to idle. Idle
 * enables profile, options and play. Profile and options open an overlay controller and return to
 * idle when it closes. Play enters outro, which fades the buttons out, shows the outro animation
 * and starts a 1.2 s timer that fades the screen. When the fade finishes, done stops the music,
 * unloads the title bundles and moves on to play or sky, depending on the player's level.
 */
using System;
using UnityEngine;
using DorleRel;

public class TitleView : WidgetFader.Listener
{
	private GUIView m_view_root;
	
	private SlamView m_slam_sky;
	private SlamView m_slam_intro;
	private SlamView m_slam_idle;
	private SlamView m_slam_outro;
	
	private ImageView m_image_play;
	
	private ButtonView m_button_play;
	private ButtonView m_button_profile;
	private ButtonView m_button_options;
	private ButtonView m_button_skip;
	
	private ProfileViewController m_controller_profile;
	private OptionsViewController m_controller_options;
	
	private WidgetFader m_fader;
	private FSM m_fsm;
	
	/// <summary>
	/// These positions are static, so they are computed once, from the Const values at the time the
	/// type is first used, and shared by every TitleView.
	/// </summary>
	private static float PROFILE_X = Const.PADDING_X + 15 - 40 + 2;
	private static float PROFILE_Y = Const.SCREEN_H - (Const.PADDING_Y + 55) - 77 + 4 + 7 - 12;
	private static float EXTRAS_X = Const.SCREEN_W - Const.PADDING_X - 45 - 40 + 2;
	private static float EXTRAS_Y = Const.SCREEN_H - (Const.PADDING_Y + 55) - 77 + 4 + 7 - 12;	
	/// <summary>
	/// Static and cleared in the constructor, so only the first TitleView of a run starts with the
	/// intro. Later ones open straight at init-idle.
	/// </summary>
	private static bool FIRST_LOAD = true;
	
	//--------------------------------------------------
	// Constants
	//--------------------------------------------------
		
	private const int STATE_INTRO    = 0;
	/// <summary>
	/// Init-idle is transient: its entry code sets STATE_IDLE before returning.
	/// </summary>
	private const int STATE_INITIDLE = 1;
	private const int STATE_IDLE     = 2;
	private const int STATE_PROFILE  = 3;
	private const int STATE_OPTIONS  = 4;
	private const int STATE_OUTRO    = 5;
	private const int STATE_DONE     = 6;
	
	//--------------------------------------------------
	// Properties
	//--------------------------------------------------
	
	public GUIView View
	{
		get { return m_view_root; }
	}
	
	//--------------------------------------------------
	// Constructors
	//--------------------------------------------------
	
	public TitleView()
	{
		m_view_root = new GUIView();
		m_view_root.Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		
		PrimitiveView bg_up = new PrimitiveView(m_view_root.Frame);
		bg_up.SetTopColor(new Color((float)(81 / 255.0f), (float)(175 / 255.0f), (float)(255 / 255.0f)));
		bg_up.SetBotColor(new Color((float)(132 / 255.0f), (float)(197 / 255.0f), (float)(255 / 255.0f)));
		m_view_root.AddSubview(bg_up);
		
		m_slam_sky = new SlamView(IGSlam.Load("bg.sky.slamc"));
		// Centres the animation on the logical screen. For example, WIDTH 1024 with a 1200-wide
		// animation gives X = -88.
		m_slam_sky.X = (FTRuntime.WIDTH - m_slam_sky.Width) / 2;
		m_slam_sky.Y = (FTRuntime.HEIGHT - m_slam_sky.Height) / 2;
		m_view_root.AddSubview(m_slam_sky);
		
		m_slam_intro = new SlamView(IGSlam.Load("bg.intro.slamc"));
		m_slam_intro.X = (FTRuntime.WIDTH - m_slam_intro.Width) / 2;
		m_slam_intro.Y = (FTRuntime.HEIGHT - m_slam_intro.Height) / 2;
		// The intro plays once. Its finish callback moves the screen on, just as the skip button
		// does.
		m_slam_intro.Runtime.Loop = false;
		m_slam_intro.Runtime.Mixer = Audio.sfx_mixer;
		m_slam_intro.Runtime.FinishedDelegate = SlamView_BGFinished;
		m_view_root.AddSubview(m_slam_intro);
		
		m_slam_idle = new SlamView(IGSlam.Load("bg.titleloop.slamc"));
		m_slam_idle.X = (FTRuntime.WIDTH - m_slam_intro.Width) / 2;
		m_slam_idle.Y = (FTRuntime.HEIGHT - m_slam_intro.Height) / 2;
		m_slam_idle.Runtime.Loop = true;
		m_slam_idle.Runtime.Mixer = Audio.sfx_mixer;
		m_view_root.AddSubview(m_slam_idle);

		m_slam_outro = new SlamView(IGSlam.Load("bg.basketclick.slamc"));
		m_slam_outro.X = (FTRuntime.WIDTH - m_slam_intro.Width) / 2;
		m_slam_outro.Y = (FTRuntime.HEIGHT - m_slam_intro.Height) / 2;
		m_slam_outro.Runtime.Mixer = Audio.sfx_mixer;
		m_view_root.AddSubview(m_slam_outro);
		
		m_button_profile = new ButtonView();
		m_button_profile.Origin = new Vector2(PROFILE_X, PROFILE_Y);
		m_button_profile.IdleImage = GUIImage.Load("image.basket_profile_idle");
		m_button_profile.OverImage = GUIImage.Load("image.basket_profile_idle");
		m_button_profile.DownImage = GUIImage.Load("image.basket_profile_down");
		m_button_profile.PressedDelegate = ButtonView_ProfilePressed;
		m_view_root.AddSubview(m_button_profile);
		
		m_button_options = new ButtonView();
		m_button_options.Origin = new Vector2(EXTRAS_X, EXTRAS_Y);
		m_button_options.IdleImage = GUIImage.Load("image.basket_options_idle");
		m_button_options.OverImage = GUIImage.Load("image.basket_options_idle");
		m_button_options.DownImage = GUIImage.Load("image.basket_options_down");
		m_button_options.PressedDelegate = ButtonView_OptionsPressed;
		m_view_root.AddSubview(m_button_options);
		
		m_image_play = new ImageView();
		m_image_play.Image = GUIImage.Load("image.play_text");
		m_image_play.Origin = new Vector2(
			(Const.SCREEN_W - m_image_play.Width) / 2,
			(Const.SCREEN_H / 2) + 155);
		m_view_root.AddSubview(m_image_play);

		m_button_play = new ButtonView();
		// The play button has no images. It is a 130x125 invisible hit area over the play artwork,
		// and it fires on touch-down.
		m_button_play.Frame = new Rect((Const.SCREEN_W - 130) / 2, (Const.SCREEN_H / 2) + 70, 130, 125);
		m_button_play.PressedDelegate = ButtonView_PlayPressed;
		m_button_play.ActivateOnDown = true;
		m_view_root.AddSubview(m_button_play);
		
		m_button_skip = new ButtonView();
		// A silent, full-screen touch area. It is only visible during the intro, where any press
		// skips to init-idle.
		m_button_skip.Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		m_button_skip.PressedDelegate = ButtonView_SkipPressed;
		m_button_skip.ClickSound = SFX.NONE;
		m_button_skip.ActivateOnDown = true;
		m_view_root.AddSubview(m_button_skip);
		
		m_fader = new WidgetFader(this);
		m_view_root.AddSubview(m_fader);
		
		m_fsm = new FSM();
		m_fsm.EnterStateDelegate = IGFSM_Enter;
		// The enter delegate is assigned before the first State, and the first state depends on
		// FIRST_LOAD.
		m_fsm.State = (FIRST_LOAD) ? STATE_INTRO : STATE_INITIDLE;
		FIRST_LOAD = false;
	}
	
	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public void Update()
	{
		switch (m_fsm.State)
		{
			// Only the profile controller is updated per frame. The options controller gets no
			// Update from here.
			case STATE_PROFILE: m_controller_profile.Update(); break;
		}
	}
	
	//--------------------------------------------------
	// State Machine
	//--------------------------------------------------
	
	private void IGFSM_Enter(int state)
	{		
		// Every state entry resets the SFX mixer to full volume, which undoes the silencing done
		// by profile and options once they return to idle.
		Audio.sfx_mixer.Volume = 1.0f;
		
		switch (state)
		{
			case STATE_INTRO:
				// PlayMusic ignores a repeat of the current track, so the title music keeps
				// playing when the screen passes through several states.
				Audio.PlayMusic("music.title", 1);
				
				m_button_profile.Hidden = true;
				m_button_options.Hidden = true;
				m_image_play.Hidden = true;
				m_button_play.Hidden = true;
				m_button_skip.Hidden = false;
				m_slam_intro.Hidden = false;
				m_slam_idle.Hidden = true;
				m_slam_outro.Hidden = true;
				
				break;
			
			case STATE_INITIDLE:

                Audio.PlayMusic("music.title", 1);
                // The player may be asked to authenticate here, and the player data is then saved.
                if (WelsaVo.ShouldPromptAuthenticate)
                {
                    WelsaVo.Authenticate();
                    FTModel.Player.Save();
                }
				m_button_skip.Hidden = true;
				
				m_button_profile.Hidden = false;
				// Each button starts at alpha 0 and fades to 1 over 0.25 s with smooth-step
				// easing.
				m_button_profile.Alpha = 0;
				m_button_profile.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(1.0f)
					.Tween();
				
				m_button_options.Hidden = false;
				m_button_options.Alpha = 0;
				m_button_options.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(1.0f)
					.Tween();
				
				m_image_play.Hidden = false;
				m_image_play.Alpha = 0;
				m_image_play.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(1.0f)
					.Tween();
				
				m_button_play.Hidden = false;
				
				m_slam_intro.Hidden = true;
				m_slam_idle.Hidden = false;
				m_slam_outro.Hidden = true;
				
				// The state changes from inside its own entry handler, so init-idle is never a
				// resting state.
				m_fsm.State = STATE_IDLE;
				break;
			
			case STATE_IDLE:
				m_button_profile.Disabled = false;
				m_button_options.Disabled = false;
 				m_button_play.Disabled = false;
				break;
			
			case STATE_PROFILE:
				// The SFX mixer is silenced while the overlay is open. The background animations
				// play through that mixer.
				Audio.sfx_mixer.Volume = 0.0f;
				
				m_button_profile.Disabled = true;
				m_button_options.Disabled = true;
				m_button_play.Disabled = true;
				
				// A new controller is built every time the state is entered. The closed handler
				// removes its view and drops it.
				m_controller_profile = new ProfileViewController();
				m_controller_profile.ClosedDelegate = ProfileViewController_Closed;
				m_view_root.AddSubview(m_controller_profile.View);

				break;
			
			case STATE_OPTIONS:
				Audio.sfx_mixer.Volume = 0.0f;
				
				m_button_profile.Disabled = true;
				m_button_options.Disabled = true;
				m_button_play.Disabled = true;
				
				m_controller_options = new OptionsViewController();
				m_controller_options.ClosedDelegate = OptionsViewController_Closed;
				m_view_root.AddSubview(m_controller_options.View);
				
				break;
			
			case STATE_OUTRO:
				
				m_button_profile.Disabled = true;
				// Cancelling first stops a fade-in that is still running from init-idle from
				// fighting the fade-out.
				m_button_profile.Tweener.CancelTweens();
				m_button_profile.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(0.0f)
					.Tween();
				
				m_button_options.Disabled = true;
				m_button_options.Tweener.CancelTweens();
				m_button_options.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(0.0f)
					.Tween();
				
				m_image_play.Tweener.CancelTweens();
				m_image_play.Tweener
					.ForDuration(0.25f)
					.Using(Interpolation.smoothStep)
					.FadeTo(0.0f)
					.Tween();
				
				m_button_play.Disabled = true;
				
				m_slam_intro.Hidden = true;
				m_slam_idle.Hidden = true;
				m_slam_outro.Hidden = false;
					
				// After 1.2 s, Timer_FadeOut starts the screen fader. FadeFinished then moves on
				// to STATE_DONE.
				Timer fade_timer = new Timer(Timer_FadeOut, 1.2f, false);
				fade_timer.Start();
				
				break;
			
			case STATE_DONE:
				Audio.StopMusic();
				TitleState.UnloadBundles();
				// A player still on level 1 goes straight into play. Everyone else goes to the sky
				// context.
				if (FTModel.Player.level == 1)
					GameState.TransitionToState(AppContext.PLAY);
				else
					GameState.TransitionToState (AppContext.SKY);
				break;
		}
	}

	private void ButtonView_ProfilePressed(ButtonView button)
	{
		// Each button handler checks the current state, so presses during a transition or an
		// overlay are ignored.
		if (m_fsm.State == STATE_IDLE)
			m_fsm.State = STATE_PROFILE;
	}
	
	private void ButtonView_OptionsPressed(ButtonView button)
	{
		if (m_fsm.State == STATE_IDLE)
			m_fsm.State = STATE_OPTIONS;
	}
	
	private void ButtonView_PlayPressed(ButtonView button)
	{
		if (m_fsm.State == STATE_IDLE)
			m_fsm.State = STATE_OUTRO;
	}
	
	private void ButtonView_SkipPressed(ButtonView button)
	{
		if (m_fsm.State == STATE_INTRO)
			m_fsm.State = STATE_INITIDLE;
	}
	
	//--------------------------------------------------
	// WidgetFader.Listener
	
	public void FadeFinished()
	{
		// Acts only when the fader has reached alpha 1 while in outro. Any other fade completion
		// is ignored.
		if (m_fader.Alpha == 1.0f)
		{
			if (m_fsm.State == STATE_OUTRO)
				m_fsm.State = STATE_DONE;
		}
	}
	
	//--------------------------------------------------
	// View Delegates
	//--------------------------------------------------
	
	private void SlamView_BGFinished(IGSlamRuntime obj)
	{
		// The intro animation finishing naturally has the same effect as pressing skip.
		if (m_fsm.State == STATE_INTRO)
			m_fsm.State = STATE_INITIDLE;
	}
	
	//--------------------------------------------------
	// Timer Delegates
	//--------------------------------------------------

	private void Timer_FadeOut()
	{
		m_fader.FadeOut();
	}
	
	//--------------------------------------------------
	// ViewController Delegates
	//--------------------------------------------------
	
	private void ProfileViewController_Closed()
	{
		// The guard ignores a late or duplicate close. On a real close, the view is removed and
		// the controller released. Returning to idle re-enables the buttons and restores the SFX
		// volume.
		if (m_fsm.State == STATE_PROFILE)
		{
			m_controller_profile.View.RemoveFromSuperview();
			m_controller_profile = null;
			m_fsm.State = STATE_IDLE;
		}
	}
	
	private void OptionsViewController_Closed()
	{
		if (m_fsm.State == STATE_OPTIONS)
		{
			m_controller_options.View.RemoveFromSuperview();
			m_controller_options = null;
			m_fsm.State = STATE_IDLE;
		}
	}
}
