/*
 * Shows a parental gate view; on completion it pops itself, passes the result to the caller's
 * delegate and stores it in permissionAcquired.
 */
using UnityEngine;

using DorleRel;


public class ParentalGateState  : GameState 
{
	public ParentalGateView m_view;
	ParentalGate.ParentalGateDelegate m_delegate;


	public static bool permissionAcquired = false;

	public ParentalGateState( ParentalGate.ParentalGateDelegate locked_function   )
	{
		m_delegate = locked_function;

		m_view						=	new ParentalGateView( parentalGateComplete );
		View.AddSubview( m_view );
	
	}

	void parentalGateComplete( bool success )
	{
		Debug.Log( "Parental Gate Complete" );

		GameState.PopState();

		// Called without a null check, so the delegate given to the constructor must not be null.
		m_delegate( success );

	    permissionAcquired = success;
	}


	public override void Update() 
	{
		base.Update();
	}

	public override AppContext ContextType 
	{
		get { return AppContext.PARENTAL_GATE; }
	}

}
