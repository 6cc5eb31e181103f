/*
 * Base card that slides between a start and an end position under a TSM<BaseState>. SETUP hides it
 * at the start, ENTERING slides it in, IDLE waits, EXITING slides it out and GONE hides it. Open
 * and Close advance it from SETUP and IDLE, and subclasses react through StateChanged and
 * SkipCalled.
 */
using System;
using System.Text;
using DorleRel;
using UnityEngine;

public abstract partial class FlyerView : GUIView {
	
	public const int	WIDTH		= 262;
	public const int	HEIGHT		= 300;
	
	public static Vector2 AREA = new Vector2(WIDTH,HEIGHT);
	
	public const int	FILLER_Y_OFFSET = -70;
	public const int	REWARD_Y_OFFSET = -35;
	
	public const int	CONTENT_Y = 70;
	
	public const int	REWARD_Y = 38;
	
	public FlyerType			m_type;
	public TSM<BaseState>		m_tsm;
	public bool					m_skipping;
	
	private Vector2 m_start;
	private Vector2 m_end;
	
	public ImageView			m_bg;
	public DelegateFlyerFinish	m_finish_state;
	private bool				m_animated;
	
	public delegate void DelegateFlyerFinish(FlyerView flyer);
	
	public FlyerView() : this(FlyerType.DEBUG, Const.VECTOR_ZERO) {}
	
	// STATE MACHINE STUFF
	public void EnterState(BaseState state) {
		switch(state) {
			case BaseState.SETUP:
				Hidden = true;
				Origin = m_start;
				break;
			case BaseState.ENTERING:
				Hidden = false;
				// After the first full entry m_animated is set, so later entries jump straight to
				// m_end and IDLE without sliding or sound.
				if(m_animated) {
					Origin = m_end;
					m_tsm.State = BaseState.IDLE;
				} else {
					if (!m_skipping) {
						Audio.PlaySound(SFX.CONTENT_SLIDE);
					}
					// Overshooting 0.6 s slide to m_end; IDLE is entered from the tween's
					// completion callback.
					Tweener.ForDuration(0.6f)
					.Using(Interpolation.easeOutBack)
					.MoveTo(m_end)
					.Tween(delegate(Tweenable obj) {
						m_tsm.State = BaseState.IDLE;
					});
				}
				break;
			case BaseState.IDLE:
				// Clears the skip flag and marks the entry animation as played.
				m_skipping = false;
				m_animated = true;
				break;
			case BaseState.EXITING:
				if (!m_skipping) {
					Audio.PlaySound(SFX.CONTENT_SLIDE);
				}
				Tweener.ForDuration(0.6f)
					.Using(Interpolation.easeInBack)
					.MoveTo(m_start)
					.Tween(delegate(Tweenable obj) {
						m_tsm.State = BaseState.GONE;
					});
				break;
			case BaseState.GONE:
				Hidden = true;
				break;
		}
		// The subclass hook runs after the base handling for every state.
		StateChanged(state);
	}
	
	public void ExitState(BaseState state) {
		switch(state) {
			case BaseState.SETUP:
				break;
			case BaseState.ENTERING:
				break;
			case BaseState.IDLE:
				break;
			case BaseState.EXITING:
				break;
			case BaseState.GONE:
				break;
		}
		// m_finish_state is called on leaving any state, not only the last one.
		if (m_finish_state != null) {
			m_finish_state(this);
		}
	}
	
	public virtual void StateChanged(BaseState state) {}
	
	// PUBLIC
	public bool IsClosed() {
		return (m_tsm.State == BaseState.SETUP);
	}
	public virtual void Open() {
		if(m_tsm.State == BaseState.SETUP) {
			m_tsm.State = BaseState.ENTERING;
		}
	}
	public virtual void Close() {
		if(m_tsm.State == BaseState.IDLE) {
			m_tsm.State = BaseState.EXITING;
		}
	}
	
	public override void MouseDown(GUIEvent state) {
		switch(m_tsm.State) {
			case BaseState.ENTERING:
				break;
			case BaseState.IDLE:
				break;
			case BaseState.EXITING:
				break;
		}
	}
	
	public void Skip() {
		// The flag is set before Open so the entering branch skips its slide sound.
		m_skipping = true;
		Open();
		Tweener.CompleteAllTweens();
		SkipCalled();
	}
	protected virtual void SkipCalled() {}
	
	// HELPERS
	public virtual void Print() {
		Debug.Log(ToString());
	}
	public override string ToString() {
		StringBuilder buff = new StringBuilder();
		buff.Append(GetType().ToString());
		buff.Append(", Type: ");
		buff.Append(m_type);
		buff.Append(m_tsm);
		buff.Append(", Start: ");
		buff.Append(m_start);
		buff.Append(", End: ");
		buff.Append(m_end);
		buff.Append(", Frame: ");
		buff.Append(Frame);
		buff.Append(", Tweening? ");
		buff.Append(Tweener.IsTweening());
		
		return buff.ToString();
	}
}
