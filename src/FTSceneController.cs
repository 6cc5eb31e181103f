/*
 * Unity component that starts the listed subsystems once in Awake, then drives the frame loop:
 * Update ticks audio, input, game state, window, timers and time, and OnGUI draws on each repaint.
 * An exception in either is caught and handed to GameState.PushError. It also keeps a suspend flag
 * and a frame counter.
 */
using UnityEngine;

public class FTSceneController : MonoBehaviour
{
	// Misc
	public const bool ALLOW_KEY_CHEATS = false;

	// Rendering
	private Renderer  m_renderer;
	private Graphics2D m_graphics;
	private GUIWindow m_window;
	
	// Suspend state
	static private bool s_was_suspended = false;
	
	// Tick
	public static int s_tick              = 0;
	
	// Debug
	public bool report = false;
	
	/// <summary>
	/// Stays true from a pause until the end of the next Update that finishes without throwing, so
	/// code run by GameState.Tick in that frame still sees it.
	/// </summary>
	public static bool WasSuspended()
	{
		bool was_suspended = s_was_suspended;

		return was_suspended;
	}
	
	public void OnApplicationPause( bool pause_status )
	{
		Debug.Log( "Paused: " + pause_status );
		
		if ( pause_status == true )
		{
			s_was_suspended = true ;
		}
	}

	void Awake()
	{
		Application.targetFrameRate = 60;	
		
		CreditsDB.Init();
		PlatformDB.Init();
		FTRuntime.Init( Screen.width, Screen.height );
		
		ResourceManager.Initialize();
		DorleRel.Rating.Initialize();
		
		FTTime.Init();

		TimerManager.Init();
		
		Audio.Init();
		Audio.SetMasterSFXVolume( 1f );
		
		FTModel.Init();
		
		m_renderer  = new Renderer();
		// The window needs the graphics and the graphics need the renderer, so these three are
		// built in order before GameState.Init receives the window.
		m_graphics  = new Graphics2D( FTRuntime.WIDTH, FTRuntime.HEIGHT, m_renderer );
		m_window    = new GUIWindow( m_graphics );
		
		GameState.Init( m_window );
		
		if ( Avatar.DISABLE_TUTORIALS == true )
		{
			FTModel.Player.ClearTutorials();
		}
		
		if ( Avatar.UNLOCK_ALL == true )
		{
			FTModel.Player.UnlockAll();
		}
	}
	
	void Update()
	{
		try
		{
			Audio.Update( Time.deltaTime );
			
			m_window.ProcessEvents();
			GameState.Tick();
			m_window.UpdateWindow();

			TimerManager.Update();
			FTTime.Update();
			s_was_suspended = false ;
			s_tick++ ;
		}
		catch ( System.Exception e )
		{
			Debug.Log( e.StackTrace );
			GameState.PushError( e );
		}
	}
	
	void OnGUI()
	{
		try
		{
			Event e = Event.current;
			
			if ( e.type == EventType.Repaint )
			{
				{
					m_window.RenderWindow();
					
					// Flush Renderer
					m_renderer.Flush();
					
					// Report
					m_renderer.Report( report );
					report = false;
				}
			}
		}
		catch ( System.Exception e )
		{
			GameState.PushError( e );
		}
	}
}
