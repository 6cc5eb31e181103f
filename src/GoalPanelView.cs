using System;
using System.Text;
using UnityEngine;

public class GoalPanelView : GUIView
{	
	// tsm state callback
	public TSM<BaseState> m_tsm;
	
	// tsm state finished callback
	public DelegateGoalPanel m_fill_finished;
	public DelegateGoalPanel m_goal_finished;
	
	public delegate void DelegateGoalPanel(GoalPanelView view);
	
	public const int WIDTH  = 234;
	public const int HEIGHT = 55;
	public const int ICON_X = 8;
	public const int ICON_Y = 5;
	public const int TEXT_X = 59;
	public const int TEXT_Y = 9;
	public const int TEXT_WIDTH  = 165;
	public const int TEXT_HEIGHT = 30;
	public const int BAR_X = 60;
	public const int BAR_Y = 36;
	public const int BAR_WIDTH  = 108;
	public const int BAR_HEIGHT = 11;
	public const float FILL_X = 2;
	public const float FILL_Y = 2;
	public const float FILL_WIDTH = 104;
	public const float FILL_HEIGHT = 8;
	public const int POINTS_X = 168;
	public const int POINTS_Y = 35;
	public const int POINTS_WIDTH  = 54;
	public const int POINTS_HEIGHT = 16;
	public const int TEXT_ADVANCE = -5;
	public const int TEXT_NEWLINE = -5;
	public const int POINTS_ADVANCE = -10;

	public const float FILL_DURATION = 0.40f;
	/// <summary>
	/// A full cycle of bright, then dim, then bright takes two calls of TweenCallback_Pulsate.
	/// </summary>
	public const float PUSLATE_DURATION = 1; // should be 2 times one pulsate
	public const float PULSATE_FADE = 0.5f;
	
	public bool m_progressive;
	public bool m_completed;
	public bool m_skipping;
	
	public ImageView bg;
	public ImageView bg_complete;
	public GUIView news;
	public GoalIconView icon;
	public LabelView desc;
	public LabelView xp;
	public ImageView barBg;
	public GUIView barClip;
	public ImageView barFill;
	public ImageView barBorder;
	
	public float fillStartRatio;
	public float fillEndRatio;
	
	public GoalPanelView() : this(new Rect(), 0) { }
	
	public GoalPanelView(Rect frame, int type)
	{
		// set the frame
		this.Frame = frame;

		// add views
		bg			= new ImageView(GUIImage.Load("image.goal_incomplete_bg"));
		
		AddSubview(bg);
		
		// background for completed goal, used in pulsating bg
		bg_complete			= new ImageView(GUIImage.Load("image.goal_complete_bg"));
		bg_complete.Alpha = 0;
		
		AddSubview(bg_complete);
		
		// add goal icon
		icon		= new GoalIconView(new Vector2(ICON_X, ICON_Y));
		icon.m_icon_finished = new GoalIconView.DelegateGoalIcon(IconFinished);
		AddSubview(icon);
		
		// add description text
		desc		= new LabelView(new Rect(TEXT_X, TEXT_Y, TEXT_WIDTH, TEXT_HEIGHT));
		desc.TextColor	= Colours.MENU_BROWN;
		desc.TextAnchor = GUIAnchor.TopLeft;
		desc.Font		= GUIFont.Load("font.helvetica_naked_32pt");
		desc.LineBreakMode	= GUILineBreakMode.WordWrap;
		AddSubview(desc);
		
		// add xp awarded for goal
		xp			= new LabelView(new Rect(POINTS_X, POINTS_Y, POINTS_WIDTH, POINTS_HEIGHT));
		xp.TextColor	= Colours.MENU_BROWN;
		xp.TextAnchor	= GUIAnchor.RightCenter;
		xp.Font			= GUIFont.Load("font.helvetica_naked_40pt");
		xp.LineBreakMode	= GUILineBreakMode.Clip;
		AddSubview(xp);
		
		// add completion buar
		barBg		= new ImageView(new Rect(BAR_X, BAR_Y, BAR_WIDTH, BAR_HEIGHT), GUIImage.Load("image.bar_bg"));
		AddSubview(barBg);
		// The fill image stays at full width. Growing barClip's width reveals more of it, so the
		// bar's progress is the clip width.
		barClip		= new GUIView(new Rect((int)FILL_X, (int)FILL_Y, 0, (int)FILL_HEIGHT));
		barClip.ClipSubviews = true;
		barBg.AddSubview(barClip);

		barFill		= new ImageView(new Rect(0, 0, (int)FILL_WIDTH, (int)FILL_HEIGHT), GUIImage.Load("image.bar_fill"));
		barClip.AddSubview(barFill);

		barBorder	= new ImageView(new Rect(0, 0, (int)BAR_WIDTH, (int)BAR_HEIGHT), GUIImage.Load("image.bar_border"));
		barBg.AddSubview(barBorder);
		
		barBg.Hidden = true;
		
		news		= new ImageView(GUIImage.Load("image.goal_new"));
		AddSubview(news);
		news.Hidden = true;

		// tsm event handler
		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = new TSM<BaseState>.TSMDelegate(EnterState);
	}
	
	/// <summary>
	/// The fill finishes first, then the icon animates. The icon reaching IDLE moves this panel to
	/// IDLE, which reports it to m_goal_finished.
	/// </summary>
	public void EnterState(BaseState state)
	{
		// state machine
		switch(state)
		{
		case BaseState.ENTERING:
			
			// Skipping the tween when the start and end are equal still sends the panel through
			// the same callback chain.
			if(m_progressive && (fillStartRatio != fillEndRatio))
			{
				barClip.Tweener.ForDuration(FILL_DURATION)
							   .Using(new Interpolation.Delegate(Interpolation.smoothStep))
							   .WidthTo(fillEndRatio)
							   .Tween(new IGTweener.CallbackDelegate(TweenCallback_FillFinished));
			}
			else
			{
				TweenCallback_FillFinished(null);
			}
			break;
			
		case BaseState.IDLE:
			
			// we are idle, dispatch delegate for callback if any
			if(m_goal_finished != null)
				m_goal_finished(this);
			
			break;
		}
	}
	
	public void IconFinished()
	{
		// The icon's completion drives the panel to IDLE.
		m_tsm.State = BaseState.IDLE;
	}
	
	public void Refresh(Goal goal, float fill, float newFill)
	{
		// fill and newFill are ratios of a full bar. Anything at or above 1 counts as complete.
		m_completed		= newFill >= 1;
		m_progressive	= goal.progressive;
		m_skipping 		= false;

		// refresh view
		barClip.Width = 0;

		desc.Text		= goal.description;
		xp.Text			= Util.GetCommadScore(goal.points) + "XP";
		
		// have bar bg displayed in progressives
		if(goal.progressive == true)
		{
			barBg.Hidden = false;
			
			// Despite the name, these are pixel widths. For example, a fill of 0.5 gives 52 out of
			// FILL_WIDTH 104.
			fillStartRatio = (fill * FILL_WIDTH);
			barClip.Width = fillStartRatio;
			
			// The end value is clamped to a full bar, so overshooting progress does not draw past
			// the track.
			newFill		= (m_completed == false) ? newFill : 1;
			fillEndRatio = (newFill * FILL_WIDTH);
		}
		
		// is not recent, hide the new marker
		if(!FTModel.Player.IsGoalRecent(goal.id))
			news.Hidden = true;
		else // is recent, show the new marker
			news.Hidden = false;
		
		// refresh view state to setup
		m_tsm.State = BaseState.SETUP;
		// The icon is refreshed after the panel enters SETUP, so both are ready for Activate.
		icon.Refresh(GUIImage.Load(goal.icon), m_progressive, m_completed, true);
	}
	
	// animate bar and icon
	public void Activate(bool skip)
	{
		m_skipping = skip;
		
		// if the TSM is set up, we can animate
		if(m_tsm.State == BaseState.SETUP)
		{
			// skip animation...
			if(skip)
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
	
	// skip goals next completed animation
	public void Skip()
	{
		// For a panel still in SETUP, this enters it first, which starts the fill tween.
		// Completing that tween then runs the fill callback with m_skipping set.
		m_skipping = true;
		
		if(m_tsm.State == BaseState.SETUP)
		{
			// For a non-progressive panel, entering calls the fill callback at once, so the icon
			// is skipped straight away.
			m_tsm.State = BaseState.ENTERING;
		}

		// complete bar width animation
		if(m_progressive)
		{
			barClip.Tweener.CompleteAllTweens();
		}
		
		icon.Skip();
	}
	
	private void TweenCallback_FillFinished(Tweenable obj)
	{
		// notify goal filling is finished, prepare to run additional animations if need be
		if(m_fill_finished != null)
			m_fill_finished(this);

		// notify goal is completed and is visually completed
		if(m_completed)
		{
			// animate the fading of completed goals background, should be 0 alpha on creation
			bg_complete.Tweener.ForDuration(GoalIconView.ANIMATE_DURATION)
							.Using(new Interpolation.Delegate(Interpolation.smoothStep))
							.FadeTo(1)
							.Tween();
		}
		
		icon.Activate(m_skipping);
	}
	
	/// <summary>
	/// Each call flips the target between full alpha and PULSATE_FADE, then reschedules itself, so
	/// the pulse repeats until the tweens on bg_complete are stopped.
	/// </summary>
	public void TweenCallback_Pulsate(Tweenable obj)
	{
		bg_complete.Tweener.ForDuration(PUSLATE_DURATION)
							.Using(new Interpolation.Delegate(Interpolation.smoothStep))
							.FadeTo((bg_complete.Alpha != 1) ? 1 : PULSATE_FADE)
							.Tween(new IGTweener.CallbackDelegate(TweenCallback_Pulsate));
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
		buffer.Append(", Clip Start: ");
		buffer.Append(fillStartRatio);
		buffer.Append(", Clip End: ");
		buffer.Append(fillEndRatio);
		
		return buffer.ToString();
	}
}
