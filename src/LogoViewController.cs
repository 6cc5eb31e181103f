/*
 * Plays the startup logo: a white field with a looping animation that fades and scales in, under a
 * black overlay that fades out, holds and fades back in. A small state machine goes from READY to
 * PLAY on Play(), and from PLAY to DONE when the last overlay fade ends or the screen is tapped.
 * DONE calls the finished delegate and returns to READY, which hides the view.
 */
using UnityEngine;

using DorleRel;

public class LogoViewController
{
	#region Consts
	const int STATE_READY = 0;
	const int STATE_PLAY  = 1;
	const int STATE_DONE	 = 2;
	#endregion
	#region Public Properties
	public GUIView View 
	{ 
		get { return m_view_root; } 
	}
	
	public delegate void FinishedDelegate();
	public FinishedDelegate Delegate
	{ 
		get { return m_delegate; }
		set { m_delegate = value; }
	}
	#endregion
	
	/// <summary>
	/// Screen-sized button, so a tap anywhere can end playback early.
	/// </summary>
	private ButtonView m_view_root;
	private PrimitiveView m_image_screen;
	private FinishedDelegate m_delegate;
	
	private FSM m_fsm;
	
	public LogoViewController()
	{
		// Background
		m_view_root          = new ButtonView();
		m_view_root.Frame    = new Rect( 0, 0, Const.SCREEN_W, Const.SCREEN_H );
		m_view_root.PressedDelegate = ButtonView_Pressed;
		m_view_root.ClickSound= SFX.NONE;
		
		// White
		Rect fill_frame = new Rect( -50, -50, Const.SCREEN_W + 100, Const.SCREEN_H + 100 );
		PrimitiveView fill = new PrimitiveView( fill_frame, Color.white );
		m_view_root.AddSubview( fill );
		
		// Slam
		SlamView slam_view = new SlamView();
		slam_view.Slam     = IGSlam.Load( "logo.slamc" );

		// Drawn at a quarter of the animation's source size and centred; a 1024-wide source gives
		// a Width of 256 and an X of (SCREEN_W - 256) / 2.
		slam_view.X = ( Const.SCREEN_W - slam_view.Slam.width / 4 ) / 2;
		slam_view.Y = ( Const.SCREEN_H - slam_view.Slam.height / 4 ) / 2;
		slam_view.Width  = slam_view.Slam.width / 4;
		slam_view.Height = slam_view.Slam.height / 4;
		slam_view.Runtime.Loop = true;
		
		m_view_root.AddSubview( slam_view );

		// Tweens In
		slam_view.Alpha = 0.0f;
		
		slam_view.PivotAnchor = GUIAnchor.Middle;
		slam_view.Scale = new Vector2( 1.125f, 1.125f );
		slam_view.Tweener.ForDuration( 0.5f ).Tween( IGTweener_playSound );
		slam_view.Tweener.Using( Interpolation.easeOutBack ).ForDuration( 5.0f ).FadeTo( 1.0f ).ScaleTo( 1.0f, 1.0f ).Tween( );
		
		// Fade
		m_image_screen        = new PrimitiveView( fill.Frame, Color.black );
		m_view_root.AddSubview( m_image_screen );
		
		// FSM
		m_fsm                   = new FSM();
		// Attached before the first state is assigned so that assignment can reach FSM_Enter.
		m_fsm.EnterStateDelegate = FSM_Enter;
		m_fsm.State             = LogoViewController.STATE_READY;
	}
	
	private void IGTweener_playSound( Tweenable o )
	{
	}

	private void Tweener_PlayComplete( Tweenable obj )
	{
		m_fsm.State = STATE_DONE;
	}
	
	private void ButtonView_Pressed( ButtonView button )
	{
		// Taps in READY or DONE are ignored.
		if ( m_fsm.State == LogoViewController.STATE_PLAY )
		{
			m_fsm.State = LogoViewController.STATE_DONE;
		}
	}
	
	public void Play()
	{
		if ( m_fsm.State == LogoViewController.STATE_READY )
		{
			m_fsm.State = STATE_PLAY;
		}
	}
	
	public void Update()
	{
	}
	
	private void FSM_Enter( int state )
	{
		switch( state )
		{
			case STATE_READY:
			
				m_view_root.Hidden = true;
			
				break;
			
			case STATE_PLAY:

				m_view_root.Hidden = false;
				m_image_screen.Alpha = 1.0f;
				
				m_image_screen.Tweener.CancelTweens();
				
				m_image_screen.Tweener.ForDuration( 0.75f ).Using( Interpolation.smoothStep ).FadeTo( 0.0f ).Tween();
				m_image_screen.Tweener.ForDuration( 3.5f ).Tween();
				m_image_screen.Tweener.ForDuration( 0.75f ).Using( Interpolation.smoothStep ).FadeTo( 1.0f ).Tween( Tweener_PlayComplete );
				
				break;
			
			case STATE_DONE:

				m_image_screen.Tweener.CompleteAllTweens( false );
				if ( m_delegate != null ) m_delegate();
				
				// Resetting to READY enters FSM_Enter again and hides the root, so Play can start
				// the sequence again.
				m_fsm.State = STATE_READY;
			
				break;
		}

	}
}
