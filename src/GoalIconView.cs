using System;
using System.Text;
using UnityEngine;

public class GoalIconView : GUIView
{
	// tsm state callback
	public TSM<BaseState> m_tsm;
	
	// tsm state finished callback
	public DelegateGoalIcon m_icon_finished;
	
	public const float ICON_SIZE = 48;
	public const float ANIMATE_DURATION = 0.65f;
	
	public GUIImage bgSingle;
	public IGSlam bgSingleDone;
	public GUIImage bgMulti;
	public IGSlam bgMultiDone;
	
	public ImageView icon;
	public ImageView iconBG;
	
	public SlamView iconBGCompleted;
	
	public bool goal_completed;
	
	public SlamView m_slam;
	
	public delegate void DelegateGoalIcon();
	
	public GoalIconView() : this(Const.VECTOR_ZERO) { }
	
	/// <summary>
	/// Completed and incomplete backgrounds are stacked, and the completed one stays hidden until
	/// Activate sees goal_completed.
	/// </summary>
	public GoalIconView(Vector2 _origin)
	{
		bgSingle = GUIImage.Load("image.goal.goal_single");
		bgSingleDone = IGSlam.Load("fx.goal_single.slamc");
		
		bgMulti = GUIImage.Load("image.goal.goal_multi");
		bgMultiDone = IGSlam.Load("fx.goal_multi.slamc");
		
		Frame = new Rect(_origin.x, _origin.y, ICON_SIZE, ICON_SIZE);
		
		iconBG = new ImageView(new Rect(0, 0, ICON_SIZE, ICON_SIZE));
		
		AddSubview(iconBG);
		
		iconBGCompleted = new SlamView(new Rect(0, 0, ICON_SIZE, ICON_SIZE));
		iconBGCompleted.Hidden = true;
		// The slam view is positioned by its centre point, at half ICON_SIZE.
		iconBGCompleted.X = ICON_SIZE/2.0f;
		iconBGCompleted.Y = ICON_SIZE/2.0f;
		
		AddSubview(iconBGCompleted);
		
		icon = new ImageView();
		AddSubview(icon);
		
		// m_slam is created but not added as a subview here.
		m_slam = new SlamView();
		m_slam.X = ICON_SIZE/2.0f;
		m_slam.Y = ICON_SIZE/2.0f;
		
		// tsm event handler
		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = new TSM<BaseState>.TSMDelegate(EnterState);
		
		goal_completed = false;
	}
	
	public void EnterState(BaseState state)
	{
		// state machine
		switch(state)
		{
		case BaseState.ENTERING:
			
			// animate the fading of completed goals background, should be 0 alpha on creation
			iconBGCompleted.Tweener.ForDuration(ANIMATE_DURATION)
							.Using(new Interpolation.Delegate(Interpolation.smoothStep))
							.FadeTo(1)
							.Tween(new IGTweener.CallbackDelegate(TweenCallback_AnimationFinished));
			break;
			
		// Reaching IDLE is what tells the owning panel that this icon is done, through
		// m_icon_finished.
		case BaseState.IDLE:
			
			// we are idle, dispatch delegate for callback if any
			if(m_icon_finished != null)
				m_icon_finished();
			
			break;
		}
	}
	
	public void Refresh(GUIImage _icon, bool _progressive, bool _completed, bool _animate)
	{
		iconBG.Image = (_progressive == true) ? bgMulti : bgSingle;
		
		iconBGCompleted.Slam = (_progressive == true) ? bgMultiDone : bgSingleDone;
		iconBGCompleted.Runtime.Loop = false;
		iconBGCompleted.Hidden = true;
		iconBGCompleted.Alpha = 0.0f;
		
		goal_completed = _completed;
		
		// layout icon image
		icon.Image = _icon;
		icon.Width = _icon.Width;
		icon.Height = _icon.Height;
		icon.Center = iconBG.Center;
		
		// refresh view state to setup
		m_tsm.State = BaseState.SETUP;
	}
	
	// animate icon
	public void Activate()
	{
		Activate(false);
	}
	
	// animate icon
	public void Activate(bool skip)
	{
		// The completed background is revealed before the state check, so it shows even when the
		// icon is not in SETUP.
		if(goal_completed)
			iconBGCompleted.Hidden = false;
		
		// if the TSM is set up, we can animate
		if(m_tsm.State == BaseState.SETUP)
		{
			// skip animation...
			if(skip || iconBGCompleted.Hidden)
			{
				Skip();
			}
			else
			// animate what goal was completed through fading
			{
				m_tsm.State = BaseState.ENTERING;
			}
		}
	}
	
	// skip icon next completed animation
	public void Skip()
	{
		// While it is fading, completing the tween runs its callback. Otherwise the callback is
		// called directly so the icon still reaches IDLE.
		if(m_tsm.State == BaseState.ENTERING)
		{
			iconBGCompleted.Tweener.CompleteAllTweens();
		}
		else
		{
			TweenCallback_AnimationFinished(null);
		}
	}
	
	private void TweenCallback_AnimationFinished(Tweenable obj)
	{
		// The guard makes repeated calls harmless, so IDLE and its callback fire only once.
		if(m_tsm.State != BaseState.IDLE)
		{
			// goal icon should be visually complete
			if(!iconBGCompleted.Hidden)
				iconBGCompleted.Alpha = 1.0f;
			
			m_tsm.State = BaseState.IDLE;
		}
	}
	
	public void Print()
	{
		//print class data
		Debug.Log(ToString());
	}

	public override string ToString() 
	{
		StringBuilder buffer = new StringBuilder();
		
		buffer.Append(this.GetType().ToString());
		buffer.Append(", Frame: ");
		buffer.Append(Frame);
		
		return buffer.ToString();
	}
}
