/*
 * Drives a view through a flip cycle held in a TSM. Open moves SETUP to ENTERING, and a horizontal
 * scale tween then ends in IDLE. Close moves IDLE to EXITING, and the closing tween ends in GONE,
 * which drops straight back to SETUP so the filler can be opened again. Subclasses react to each
 * entered state through StateChanged, and callers hear of exits through m_finish_state.
 */
using UnityEngine;
using System.Text;

public abstract class Filler : GUIView
{
	public const float MENU_SOUND_DELAY = 0.225f;
	public static float FLIP_DURATION = 0.25f;

	public TSM<BaseState> m_tsm;
	/// <summary>
	/// Passed unchanged to m_finish_state each time ENTERING, IDLE or EXITING is left.
	/// </summary>
	public float m_rtn_value;

	public delegate void DelegateFillerFinish(Filler filler, BaseState state,float value);
	public Filler.DelegateFillerFinish m_finish_state = null;

	public Filler() : this(new Rect())
	{
	}
	public Filler(Rect frame)
	{
		Frame = frame;

		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = EnterState;
		m_tsm.ExitStateDelegate = ExitState;
	}

	public void EnterState(BaseState state)
	{
		switch (state)
		{
		case BaseState.SETUP:
			Scale = Const.VECTOR_ONE;
			Hidden = true;
			break;
		case BaseState.ENTERING:
			Hidden = false;
			ScaleX = 0.0f;
			// Scale X starts at 0 and grows to 1, so the view appears to flip open; the tween
			// callback is what moves the machine on to IDLE.
			Tweener.Using(Interpolation.smoothStep).ForDuration(FLIP_DURATION).ScaleX(1.0f).Tween(TweenCallback_EnterFinished);
			break;
		case BaseState.IDLE:
			break;
		case BaseState.EXITING:
			Tweener.Using(Interpolation.smoothStep).ForDuration(FLIP_DURATION).ScaleX(0).Tween(TweenCallback_ExitFinished);
			break;
		case BaseState.GONE:
			// Reset to setup.
			m_tsm.State = BaseState.SETUP;
			break;
		}

		StateChanged(state);
	}
	
	public void ExitState(BaseState state)
	{
		switch (state)
		{
		case BaseState.ENTERING:
		case BaseState.IDLE:
		case BaseState.EXITING:
			if (m_finish_state != null)
			{
				// Passes whatever m_tsm.State reports at the moment of the exit, not the exiting
				// state argument.
				m_finish_state(this, m_tsm.State, m_rtn_value);
			}
			break;
		}
	}

	// Override to add functionality when entering a state.
	public virtual void StateChanged(BaseState state)
	{
	}
	
	public virtual void Open()
	{
		// Open is ignored unless in SETUP, so repeated calls during the flip do nothing; Close
		// likewise acts only from IDLE.
		if (m_tsm.State == BaseState.SETUP)
		{
			m_tsm.State = BaseState.ENTERING;
		}
	}
	
	public virtual void Close()
	{	
		if (m_tsm.State == BaseState.IDLE)
		{
			m_tsm.State = BaseState.EXITING;
		}
	}

	public virtual void Skip()
	{
	}

	private void Timer_PlayIntroSound()
	{
		Audio.PlaySound(SFX.MENU_SLIDE_IN);
	}

	private void Timer_PlayOutroSound()
	{
		Audio.PlaySound(SFX.MENU_SLIDE_OUT);
	}

	private void TweenCallback_EnterFinished(Tweenable obj)
	{
		m_tsm.State = BaseState.IDLE;
	}
	
	private void TweenCallback_ExitFinished(Tweenable obj)
	{
		m_tsm.State = BaseState.GONE;
	}

	public void Print()
	{
		Debug.Log(ToString());
	}
	
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
	
		sb.Append(GetType().ToString());
		sb.Append(", State: ");
		sb.Append(m_tsm);
		sb.Append(", Frame: ");
		sb.Append(Frame);
		sb.Append(", Scale: ");
		sb.Append(Scale);
		sb.Append(", Hidden: ");
		sb.Append(Hidden);
	
		return sb.ToString();
	}
}
