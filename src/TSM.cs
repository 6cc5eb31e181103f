/*
 * Tracks one current state of any type and the FTTime time it was entered. Changing state runs the
 * exit callback with the old state, stores the new one and restarts the timer, then runs the enter
 * callback with the new one; Timer reports the time elapsed since entry.
 */
using System.Text;

public class TSM<T>
{
	public delegate void TSMDelegate(T state);

	public T m_state;
	public float m_state_time;

	TSMDelegate m_delegate_enter_state;
	TSMDelegate m_delegate_exit_state;

	//---------------------------------------------------------------------------
	// Constructor/Destructor
	//---------------------------------------------------------------------------
	public TSM() {
		m_state_time = FTTime.time;
	}

	//---------------------------------------------------------------------------
	// Public Methods
	//---------------------------------------------------------------------------

	public TSMDelegate EnterStateDelegate {
		get { return m_delegate_enter_state; }
		set { m_delegate_enter_state = value; }
	}

	public TSMDelegate ExitStateDelegate {
		get { return m_delegate_exit_state; }
		set { m_delegate_exit_state = value; }
	}

	public float Timer {
		get { return FTTime.time - m_state_time; }
		// The setter takes a start time, not an elapsed one: Timer = FTTime.time makes the getter
		// read zero.
		set { m_state_time = value; }
	}

	public T State {
		get { return m_state; }
		// Assigning the same state again still runs both callbacks and restarts the timer; writing
		// m_state directly skips both.
		set { ChangeState(value); }
	}

	public void ChangeState(T state) {
		if( m_delegate_exit_state != null ) {
			m_delegate_exit_state(m_state);
		}
		m_state = state;
		m_state_time = FTTime.time;
		if( m_delegate_enter_state != null ) {
			m_delegate_enter_state(m_state);
		}
	}

	public void Print() {
		UnityEngine.Debug.Log(ToString());
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.Append(", State: ");
		sb.Append(State);
		sb.Append(", Timer: ");
		sb.Append(Timer);
		return sb.ToString();
	}

}
