/// <summary>
/// Calls back once its delay has passed in game time, and again each delay if it repeats. Start hands
/// it to TimerManager, which runs it.
/// </summary>
public class Timer
{
	public delegate void TimerDelegate();
	public delegate void TimerDataDelegate(object data);

	private TimerDelegate m_callback;
	private TimerDataDelegate m_data_callback;
	private object m_data;
	private float m_delay;
	private float m_elapsed;
	private bool m_repeat;

	public Timer(TimerDelegate callback, float delay) : this(callback, delay, false) {
	}

	public Timer(TimerDelegate callback, float delay, bool repeat) {
		m_callback = callback;
		m_delay = delay;
		m_repeat = repeat;
	}

	public Timer(TimerDataDelegate callback, float delay, bool repeat, object data) {
		m_data_callback = callback;
		m_data = data;
		m_delay = delay;
		m_repeat = repeat;
	}

	public void Start() {
		m_elapsed = 0f;
		TimerManager.Add(this);
	}

	/// <summary>
	/// Advances the timer and fires it when due. One that does not repeat is finished as it fires, even
	/// if its callback throws.
	/// </summary>
	public void Tick(float delta) {
		m_elapsed += delta;
		if (m_elapsed < m_delay) {
			return;
		}
		m_elapsed -= m_delay;
		if (!m_repeat) {
			TimerManager.Remove(this);
		}
		if (m_callback != null) {
			m_callback();
		} else {
			m_data_callback(m_data);
		}
	}
}
