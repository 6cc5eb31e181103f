using UnityEngine;

public class ErrorState : GameState 
{
	private ErrorViewController m_view_controller;
	
	public ErrorState( System.Exception error )
	{
		// Only logs; the view controller field is never assigned here.
		Debug.Log( error.Message + "\n" + error.StackTrace );
	}
	
	public override AppContext ContextType
	{
		get { return AppContext.ERROR; }
	}
}
