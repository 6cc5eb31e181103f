public class FTTimeSpace
{
	private float m_current;
	private float m_delta;
	private float m_scale = 1;
	
	/**
	 * Standard Constructor
	 */
	public FTTimeSpace()
	{
		m_current = 0f;
		m_delta = 0f;
		m_scale = 1f;
	}
	
	/**
	 * Update the values of this object based on the elapsed time
	 * since the last frame.
	 */
	public void Update()
	{
		// Delta is scaled before it is added, so a Scale of 0 freezes Current while frames keep
		// passing, and 0.5 makes it advance at half speed.
		m_delta = UnityEngine.Time.deltaTime * m_scale;
		m_current += m_delta;
	}
	
	/**
	 * Current Time Space karma value
	 */
	public float Current
	{
		get { return m_current;}
	}
	
	/**
	 * Delta time space karma value
	 */
	public float Delta
	{
		get { return m_delta;}
	}
	
	/**
	 * Time space scale of this FTTimeSpace object
	 */
	public float Scale
	{
		get { return m_scale;}
		set { m_scale = value;}
	}
}
