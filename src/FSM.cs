/// <summary>
/// A TSM over int states, for views that number their own states. StateTime is the time spent in the
/// current state.
/// </summary>
public class FSM : TSM<int>
{
	public delegate void FSMDelegate(int state);

	public new FSMDelegate EnterStateDelegate {
		set { base.EnterStateDelegate = value == null ? null : new TSMDelegate(value); }
	}

	public new FSMDelegate ExitStateDelegate {
		set { base.ExitStateDelegate = value == null ? null : new TSMDelegate(value); }
	}

	public float StateTime {
		get { return Timer; }
	}
}
