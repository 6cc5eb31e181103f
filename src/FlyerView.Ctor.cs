using UnityEngine;

public abstract partial class FlyerView
{
	/// <summary>
	/// The flyer waits hidden a full height above offset, and slides down to offset when it opens.
	/// </summary>
	public FlyerView(FlyerType type, Vector2 offset) : base(AREA)
	{
		m_type = type;
		m_end = offset;
		m_start = new Vector2(offset.x, offset.y - HEIGHT);
		Origin = m_start;
		Hidden = true;

		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = EnterState;
		m_tsm.ExitStateDelegate = ExitState;
	}
}
