/*
 * Asks the player for permission and reports the answer to a callback. If ParentalGateState
 * already records permission, the callback runs at once with true; otherwise the gate is pushed on
 * GameState and Update polls the native status until it leaves WAITING.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace DorleRel
{
  public class ParentalGate
  {
	public delegate void ParentalGateDelegate(bool success);
	
    [DllImport("__Internal")]
    private static extern void IGParentalGate_askForPermission ();
    [DllImport("__Internal")]
    private static extern int IGParentalGate_pollStatus ();

    private static int WAITING = 0;
    private static int SUCCESS = 1;
	private static ParentalGateDelegate m_delegate;
	
	public static void AskForPermission(ParentalGateDelegate fun)
	{
	  if ( ParentalGateState.permissionAcquired )
	  {
        fun(true);
        return;
      }
      
      GameState.PushParentalGate(fun);
	  // Only one callback is held, so a second request made before an answer replaces the first.
	  m_delegate = fun;
	}
	
	public static void Update( )
	{
	  int status = IGParentalGate_pollStatus();
      if ( status != WAITING)
      {
        m_delegate( status == SUCCESS );
      }
    }
  }
}
