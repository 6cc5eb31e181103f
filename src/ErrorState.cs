/*
 * Game state that shows an exception's message and stack trace through an error view controller.
 */
using UnityEngine;

public class ErrorState : GameState 
{
	private ErrorViewController m_view_controller;
	
	public ErrorState( System.Exception error )
	{
		m_view_controller = new ErrorViewController( error.Message + "\n" + error.StackTrace );
		View.AddSubview( m_view_controller.View );
	}
	
	public override AppContext ContextType
	{
		get { return AppContext.ERROR; }
	}
}
