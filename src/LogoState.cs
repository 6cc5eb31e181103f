/*
 * Game state that loads the Logo bundle, plays the logo sequence, and when it ends moves to the
 * title state and unloads the bundle.
 */
using UnityEngine;

public class LogoState : GameState 
{
	private LogoViewController m_view_controller;
	
	public LogoState()
	{
		ResourceManager.LoadBundle( "Logo" );
		
		m_view_controller          = new LogoViewController();
		m_view_controller.Delegate = LogoViewController_Finished;
		View.AddSubview( m_view_controller.View );
		
		m_view_controller.Play();
	}
	
	public override AppContext ContextType
	{
		get { return AppContext.LOGO; }
	}
	
	private void LogoViewController_Finished()
	{
		GameState.TransitionToState( AppContext.TITLE );
		
		ResourceManager.UnloadBundles( new string[] { "Logo" } );
	}
}
