/*
 * Keeps a small stack of GameState screens inside one GUIWindow and changes it only through a
 * queue of deferred commands. Static helpers enqueue an op code followed by its arguments: a
 * context, then an optional Win, exception or delegate. Tick later drains the queue, builds,
 * pushes or pops states, and makes the new top visible and updated, then calls Update on the top
 * state once. Init must run first, since it stores the window whose frame every GameState
 * constructor copies, and it queues the initial TITLE push.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class GameState
{
	private const int OP_PUSH		= 0;
	private const int OP_POP		= 1;
	private const int OP_POP_ALL	= 2;
	
	// Static state machine stuff.
	private const int QUEUE_CAPACITY	= 7;
	/// <summary>
	/// At most three states can be stacked; a fourth push throws in Tick.
	/// </summary>
	private const int STACK_CAPACITY	= 3;
	
	private static GUIWindow s_window 		= null;
	private static object[] s_queue			= new object[QUEUE_CAPACITY];
	private static int s_queue_sidx 		= 0;
	private static int s_queue_eidx 		= 0;
	private static int s_queue_sz			= 0;
	private static GameState[] s_stack		= new GameState[STACK_CAPACITY];
	private static int s_stack_idx			= 0;

	private static DorleRel.ParentalGate.ParentalGateDelegate s_gated_function;

	// Member data.
	private GUIView m_view;

	public abstract AppContext ContextType
	{
		get;
	}
	
	public GameState()
	{
		m_view = new GUIView(s_window.Frame);
	}

	/* Static methods. */	
	public static void Init(GUIWindow window)
	{
		s_window = window;

		// When we first initialise, we want to put the Title state in link next.
		Enqueue(OP_PUSH);
		Enqueue(AppContext.TITLE);
	}


	// Overworked articulation of the transition between states; as we can do transitions in both directions 
	// we will need to expand on it
	public static void TransitionToState(AppContext state)
	{
		Audio.StopAllStreams();
		TimerManager.Cleanup();

		// Each case replaces the top state by queuing a pop then a push. Contexts not listed here
		// queue nothing, though streams and timers have already been stopped.
		switch(state)
		{
		case AppContext.LOGO:
			Enqueue(OP_POP);
			Enqueue(OP_PUSH);
			Enqueue(AppContext.LOGO);
			break;
		case AppContext.TITLE:
			Enqueue(OP_POP);
			Enqueue(OP_PUSH);
			Enqueue(AppContext.TITLE);
			break;
		case AppContext.SKY:
			Enqueue(OP_POP);
			Enqueue(OP_PUSH);
			Enqueue(AppContext.SKY);
			break;
		case AppContext.PLAY:
			Enqueue(OP_POP);
			Enqueue(OP_PUSH);
			Enqueue(AppContext.PLAY);
			break;
		}
	}
	
	public static GameState PeekState()
	{
		if (s_stack_idx > 0)
		{
			return s_stack[s_stack_idx-1];
		}
		
		return null;
	}
	
	public static GameState TopLevelState()
	{
		return s_stack[0];
	}

	public static void PopState()
	{
		Enqueue(OP_POP);
	}

	public static void PushPause(Win pauseWin)
	{
		Enqueue(OP_PUSH);
		Enqueue(AppContext.PAUSE);
		Enqueue(pauseWin);
	}
	
	public static void PushError(System.Exception e)
	{
		Enqueue(OP_PUSH);
		Enqueue(AppContext.ERROR);
		Enqueue(e);
	}
	
	public static void PushParentalGate(DorleRel.ParentalGate.ParentalGateDelegate gated_function)
	{
		Enqueue(OP_PUSH);
		Enqueue(AppContext.PARENTAL_GATE);
		Enqueue(gated_function);
	}

	private static void Enqueue(object obj)
	{
		// On overflow the pending commands are discarded and replaced by a single pop-all before
		// throwing, so the next Tick clears every state.
		if (s_queue_sz >= QUEUE_CAPACITY)
		{
			DumpQueue();
			throw new System.Exception("Queue at capacity.");
		}
		else
		{
			s_queue[s_queue_eidx] = obj;
			s_queue_eidx = (s_queue_eidx+1) % QUEUE_CAPACITY;
			s_queue_sz++;
		}
	}
	
	private static void DumpQueue()
	{
		s_queue_sz = 0;
		s_queue_sidx = 0;
		s_queue_eidx = 0;
		Enqueue(OP_POP_ALL);
	}
	
	private static object Dequeue()
	{
		object ret_val;
		
		if (s_queue_sz == 0)
		{
			Debug.Log("Attempting to dequeue from an empty queue....");
			return null;
		}
		else
		{
			ret_val = s_queue[s_queue_sidx];
			s_queue[s_queue_sidx] = null;
			s_queue_sidx = (s_queue_sidx+1) % QUEUE_CAPACITY;
			s_queue_sz--;
		}
		
		return ret_val;
	}
	
	public static void Tick()
	{
		while (s_queue_sz > 0)
		{
			// Every command starts with an op code, and its arguments are read by further Dequeue
			// calls inside the matching case, so enqueue order must match the order read here.
			int qid = (int)Dequeue();
			
			GameState gs;
			AppContext gameStateType;
			
			switch (qid)
			{
			case OP_PUSH:
				if (s_stack_idx >= STACK_CAPACITY) 
				{ 
					DumpQueue();
					throw new System.Exception("Stack is full.");	
				}
				
				gs = null;
				
				gameStateType = (AppContext) Dequeue();
				
				switch (gameStateType) 
				{
				case AppContext.LOGO:
					gs = new LogoState();
					break;
				case AppContext.TITLE:
					gs = new TitleState();
					break;
				case AppContext.PLAY:
					gs = new PlayState();
					break;
				case AppContext.SKY:
					gs = new SkyState();
					break;
				case AppContext.PAUSE:
					// A second pause on top of a pause is dropped, but its Win argument is still
					// dequeued so the queue stays aligned.
					if ( PeekState().ContextType == AppContext.PAUSE )
					{
						// already got a pause context on the top of the stack, so don't push another one on. Stop attempting stupid behaviour.
						Dequeue();
						gs = null;
					}
					else
					{
					    gs = new PauseState((Win)Dequeue());
					}
					break;
				case AppContext.ERROR:
					gs = new ErrorState((System.Exception)Dequeue());
					break;
				case AppContext.PARENTAL_GATE:
					gs = new ParentalGateState((DorleRel.ParentalGate.ParentalGateDelegate)Dequeue());
					break;
				}
				
				// No state was built, so nothing is pushed; the top-state fix-up below still runs.
				if (gs == null)
				{
					break;
				}
				
				if (s_stack_idx > 0)
				{
					// Prevent things in suspended states below us from getting focus.
					s_stack[s_stack_idx-1].View.BlocksUpdate = true;
				}
				
				s_stack[s_stack_idx] = gs;
				s_stack_idx++;
				s_window.AddSubview(s_stack[s_stack_idx-1].View);
				break;
				
			case OP_POP:
				if (s_stack_idx == 0)
				{
					throw new System.Exception("Stack is empty.");
				}
				
				s_stack_idx--;
				s_window.ResetFocus();
				s_window.RemoveSubview(s_stack[s_stack_idx].View);
				s_stack[s_stack_idx] = null;
				
				// Restore control to the game state below us.
				if (s_stack_idx > 0)
				{
					// Allow the gamestate below us to have focus again.
					s_stack[s_stack_idx-1].GainedFocus();
				}
				break;
				
			case OP_POP_ALL:
				while (s_stack_idx > 0)
				{
					s_stack_idx--;
					s_stack[s_stack_idx].View.RemoveFromSuperview();
					s_stack[s_stack_idx] = null;
				}
				break;
			}
			
			// After every command, not just at the end, the current top is unhidden and unblocked,
			// undoing the BlocksUpdate set when something was pushed over it.
			if (s_stack_idx > 0)
			{
				// The top state should be visible and receive updates.
				s_stack[s_stack_idx-1].View.Hidden = false;
				s_stack[s_stack_idx-1].View.BlocksUpdate = false;
			}
		}
		
		if (s_stack_idx > 0)
		{
			s_stack[s_stack_idx-1].Update();
		}
	}

	/* Member methods. */
	public GUIView View
	{
		get 
		{
			return m_view;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void GainedFocus() 
	{
	}

	public virtual void LostFocus() 
	{
	}
}
