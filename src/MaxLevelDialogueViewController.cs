/*
 * Shows a modal popup: a dimmed full-screen backdrop and a centred window holding a spinner
 * effect, a message, a cake animation and an OK button. An integer state machine runs CLOSED,
 * OPENING, OPEN, CLOSING and back to CLOSED. Open starts the cycle, one-shot timers move it out of
 * OPENING and CLOSING, and the button press starts closing. Each timer callback first checks the
 * current state, so a timer firing after the state has moved on does nothing. The caller places
 * View in its own hierarchy; this class only shows and hides it.
 */
using UnityEngine;

public class MaxLevelDialogueViewController {
	private const int	STATE_CLOSED	= 0;
	private const int	STATE_OPENING	= 1;
	private const int	STATE_OPEN		= 2;
	private const int	STATE_CLOSING	= 3;
	
	private	GUIView 			m_view_root;
	
	private ImageView			m_image_bg;
	
	private ImageView			m_image_window_bg;
	private SlamView			m_slam_spinner;
	private SlamView			m_slam_cake_intro;
	private SlamView			m_slam_cake_loop;
	
	private ImageView			m_image_window_fg;
	
	private ButtonView			m_button_continue;
	
	private FSM					m_fsm;
	
	public MaxLevelDialogueViewController() {
				
		//
		// Hierarcy!
		//
		m_view_root = new GUIView();
		m_view_root.Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
				
		m_image_bg = new ImageView();
		m_image_bg.Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		m_image_bg.Image = GUIImage.Load("image.white");
		m_image_bg.Tint = Color.black;
		m_image_bg.Alpha = 0.5f;
		m_view_root.AddSubview(m_image_bg);
		
		m_image_window_bg = new ImageView();
		m_image_window_bg.Image = GUIImage.Load("image.cake_bg");
		// Child views, including the slam effects, are clipped to the window's bounds.
		m_image_window_bg.ClipSubviews = true;
		m_image_window_bg.CenterOn(m_view_root);
		
			m_slam_spinner = new SlamView();
			m_slam_spinner.Slam = IGSlam.Load("fx.reward.slamc");
			m_slam_spinner.Origin = new Vector2(125, 128.5f);
			m_slam_spinner.Alpha = 0.5f;
			m_image_window_bg.AddSubview(m_slam_spinner);
			
			LabelView label = new LabelView();
			label.Frame = new Rect(32, 25, m_image_window_bg.Width - 64, 32);
			label.Font = GUIFont.Load("font.helvetica_stroked_40pt");
			label.TextColor = Color.white;
			label.TextAnchor = GUIAnchor.TopCenter;
			label.Text = "Maximum level reached!!!!!!!!!! ATTACK AGRESSIVELY!";
			label.WordWrap = true;
			m_image_window_bg.AddSubview(label);
			
			m_slam_cake_intro = new SlamView();
			m_slam_cake_intro.Slam = IGSlam.Load("fx.cakeintro.slamc");
			m_slam_cake_intro.Origin = new Vector2(125, 137.5f);
			m_slam_cake_intro.Loop = false;
			m_slam_cake_intro.Hidden = false;
			// The intro plays once; its finished delegate hides it and reveals the looping cake
			// drawn at the same origin.
			m_slam_cake_intro.Runtime.FinishedDelegate = SlamView_CakeIntroFinished;
			m_image_window_bg.AddSubview(m_slam_cake_intro);
			
			m_slam_cake_loop = new SlamView();
			m_slam_cake_loop.Slam = IGSlam.Load("fx.cakeloop.slamc");
			m_slam_cake_loop.Origin = new Vector2(125, 137.5f);
			m_slam_cake_loop.Loop = true;
			m_slam_cake_loop.Hidden = true;
			m_image_window_bg.AddSubview(m_slam_cake_loop);
			
			m_image_window_fg = new ImageView();
			m_image_window_fg.Image = GUIImage.Load("image.cake_border");
			m_image_window_bg.AddSubview(m_image_window_fg);
			
			m_button_continue = new ButtonView();
			m_button_continue.Origin = new Vector2(74, 208);
			m_button_continue.IdleImage = GUIImage.Load("image.green_button_idle");
			m_button_continue.OverImage = GUIImage.Load("image.green_button_idle");
			m_button_continue.DownImage = GUIImage.Load("image.green_button_down");
			m_button_continue.PressedDelegate = ButtonView_Pressed;
				
				label = new LabelView();
				label.Frame = new Rect(0, 3, m_button_continue.Width, 0);
				label.Font = GUIFont.Load("font.floraless_stroked_64pt");
				label.TextColor = Color.white;
				label.TextAnchor = GUIAnchor.TopCenter;
				label.Font.AdvanceOffset = 2;
				label.Text = "OK!";
				m_button_continue.AddSubview(label);
				
				m_image_window_bg.AddSubview(m_button_continue);
			
			m_view_root.AddSubview(m_image_window_bg);
			
			//
			// FSM!
			//
			m_fsm = new FSM();
			m_fsm.EnterStateDelegate = FSM_Enter;
			// Set after the delegate so entering CLOSED hides the root until Open is called.
			m_fsm.State = STATE_CLOSED;
	}
	
	public GUIView View {
		get {
			return m_view_root;
		}
	}

	public void Open() {
		// Only acts when fully closed, so calling Open while opening, open or closing does not
		// restart the sequence.
		if(m_fsm.State == STATE_CLOSED) {
			m_fsm.State = STATE_OPENING;
		}
	}
	
	private void FSM_Enter(int state) {
		switch(state) {
				// CLOSED!
			case STATE_CLOSED:
				m_view_root.Hidden = true;
				break;
				
			// OPENING!
			case STATE_OPENING:
				
				// Adjust ourselves!
				Audio.PlaySound(SFX.LEVEL_UP);
				m_view_root.Hidden = false;
				
				// Background!
				m_image_bg.Alpha = 0;
				// The backdrop fades from 0 to 0.75 over 0.5 s, darker than the 0.5 alpha it was
				// built with.
				m_image_bg.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(0.75f).Tween();
				
				// Container!
				m_image_window_bg.Alpha = 0;
				m_image_window_bg.Scale = new Vector2(0, 0);
				// The window grows from zero scale and fades in over the same 0.5 s as the
				// backdrop.
				m_image_window_bg.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(1).ScaleTo(1, 1).Tween();
				
				// Animation!
				m_slam_cake_intro.Paused = true;
				// The cake intro waits until the window has finished growing; the timer unpauses
				// it only if the dialog is still opening.
				new Timer(new Timer.TimerDelegate(Timer_StartCakeAnimation), 0.5f, false).Start();
				
				// First time button!
				m_button_continue.Hidden = true;
				
				// Finished opening sequence...
				new Timer(Timer_OpeningAnimationComplete, 1.5f, false).Start();
				break;
				
			// OPEN!
			case STATE_OPEN:
				m_button_continue.Hidden = false;
				// Re-enables the button, which the previous close left disabled.
				m_button_continue.Disabled = false;
				
				m_button_continue.Alpha = 0;
				m_button_continue.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(1).Tween();
				break;
				
			// CLOSING!
			case STATE_CLOSING:
			
				// Disabling blocks further presses during the close animation; ButtonView_Pressed
				// also acts only in OPEN.
				m_button_continue.Disabled = true;
				
				// MoveY targets the window's current Y, so it shrinks and fades in place; the
				// timer below waits the same 0.5 s before CLOSED hides everything.
				m_image_window_bg.Tweener.Using(Interpolation.smoothStep).FadeTo(0).ScaleTo(0).MoveY(m_image_window_bg.Y).ForDuration(0.5f).Tween();
				
				m_image_bg.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(0).Tween();
				
				new Timer(Timer_ClosingAnimationComplete, 0.5f, false).Start();
				break;
		}
	}
	
	private void SlamView_CakeIntroFinished(IGSlamRuntime runtime) {
		m_slam_cake_intro.Hidden = true;
		m_slam_cake_loop.Hidden = false;
	}
	
	private void ButtonView_Pressed(ButtonView button) {
		if(m_fsm.State == STATE_OPEN) {
			m_fsm.State = STATE_CLOSING;
		}
	}
	
	private void Timer_StartCakeAnimation() {
		if(m_fsm.State == STATE_OPENING) {
			m_slam_cake_intro.Paused = false;
		}
	}
	
	private void Timer_OpeningAnimationComplete() {
		if(m_fsm.State == STATE_OPENING) {
			m_fsm.State = STATE_OPEN;
		}
	}
	
	private void Timer_ClosingAnimationComplete() {
		if(m_fsm.State == STATE_CLOSING) {
			m_fsm.State = STATE_CLOSED;
		}
	}
}
