/*
 * Shows one on-screen comment, which is an advisor line, a goal achievement, a badge or a
 * tutorial, and builds its subviews according to its CommentType. A TSM drives it through
 * ENTERING, IDLE, EXITING and GONE. The constructor builds the views and sets ENTERING. EnterState
 * starts each state's tween or sets its display time, tween callbacks advance to IDLE and GONE,
 * and Update calls Exit once an idle comment has outlived its timer. ExitState reports each state
 * it leaves to the Listener.
 */
using UnityEngine;
using System.Text;

public class CommentView : GUIView
{
	public const float	HEIGHT				= 80.0f;
	public const float	TRANSITION_DURATION	= 0.5f;
	// general
	public const float	TRUNCATED_TRANSITION= 0.275f;	

	public const float  ROTATE_OFFSET       = 0.7f;
    
    public const float COMMENT_PADDING = 0; // padding onto the sides of the comment bg and text gets cut off.
	
	public const float ICON_SIZE    = 48.0f;
	public const float ICON_X		= 10.0f;
	public const float ICON_Y		= 15.0f;

	public const int   SEPARATION   = 2;

    // Priority list
	public const int PRIORITY_POWERUP           = 0;
	/// <summary>
	/// PRIORITY_TIP is also tested in EnterState, where a tip gets a fixed display time instead of
	/// one derived from its priority.
	/// </summary>
	public const int PRIORITY_TIP           = 100000;
	public const int PRIORITY_BADGE			= 100001;
	public const int PRIORITY_GOAL      	= 100002;
	
	// Tutorial priorities start higher than highest goal will ever start
	// to guarantee tutorials will always appear on top.
	public const int TUTORIALS_START            = 100003;
	
	public const int TUTORIAL_EATING			= TUTORIALS_START + 0; 
	public const int TUTORIAL_COMBOS			= TUTORIALS_START + 1;
	public const int TUTORIAL_POWERUPS			= TUTORIALS_START + 2;
	public const int TUTORIAL_MULTIPLES			= TUTORIALS_START + 3;
	/// <summary>
	/// Counts the four TUTORIAL_ values above, which run from TUTORIALS_START to TUTORIALS_START +
	/// 3.
	/// </summary>
	public const int TUTORIALS_TOTAL			= 4;
	
	public const int PRIORITY_OUTRO				= 200000;
	public const int PRIORITY_OVERRIDE_ALL		= 999999;
	

	public CommentType 	type;
	
	public const float  MESSAGE_TIMER			= 5.0f;
	/// <summary>
	/// For COMMENT type the IDLE time in seconds is priority times this, floored at
	/// MIN_MESSAGE_TIMER: priority 20 gives 5.0 s, while priority 4 gives 1.0 s, which is raised to
	/// 2.25 s.
	/// </summary>
	public const float  SCORE_MESSAGE_INTERVAL	= 0.25f;
	public const float	MIN_MESSAGE_TIMER		= 2.25f;
	//Buffer so Next Comment doesn't appear too quickly after finish!
	public const float MAX_VISIBILITY = 1; 
	
	public interface Listener
	{
		/// <summary>
		/// Called from ExitState each time the comment leaves ENTERING, IDLE or EXITING, so one
		/// comment can report several times; the state argument tells the calls apart.
		/// </summary>
		void CommentFinished( CommentView view, BaseState state);
	}
	public Listener			listener;

	//Info Elements
	public int				priority;
	public TSM<BaseState>	tsm;
	public ImageView		bg;
	public GUIView			icon;
	public LabelView		heading;
	public LabelView		info;
	public BouncerView		bouncer;
	/// <summary>
	/// Seconds the comment may stay in IDLE before Update calls Exit; EnterState sets it per type
	/// on entering IDLE.
	/// </summary>
	public float			timer;
	
	/// <summary>
	/// These statics have no initializer here, so they must be assigned before any CommentView is
	/// built, because the constructor and SetupComment read them for layout.
	/// </summary>
	public static float			WIDTH;
	public static float			MARGIN_X;
	public static float			MARGIN_Y;
	public static Vector2		ICON_MAX_SIZE		= new Vector2(49, 45);
	public static float			PADDING;
	public static float 		TEXT_WIDTH;	// Maximum width for text
	public static float			HEADING_HEIGHT;
	public static float			INFO_HEIGHT;
	public const int			INFO_ADVANCE		= -5;
	public const int			INFO_NEWLINE		= 0;
	
	public CommentView(CommentType _type, int _id, int _priority, GUIImage _icon,
							string _heading, string _info, bool _completed, bool _progressive, Listener _listener)
	{
		type 			= _type;
		priority		= _priority;
		listener		= _listener;
		
		Frame = new Rect(MARGIN_X, MARGIN_Y, WIDTH, HEIGHT);
		timer 			= MESSAGE_TIMER;
		
		switch (type)
		{
		default:
			break;
			
		// ADVISOR
		case CommentType.COMMENT:
			// A COMMENT is only a bouncer that fills the whole frame and carries the heading text;
			// bg, icon, heading and info stay null for it.
			bouncer = new BouncerView(this, new Rect(0.0f, 0.0f, WIDTH, HEIGHT), _heading);
			AddSubview(bouncer);
			break;
		
		// GOAL ACHIEVEMENT
		case CommentType.GOAL:
			bg = new ImageView(GUIImage.Load("comment"));
			AddSubview(bg);

			icon = new GoalIconView(new Vector2(ICON_X, ICON_Y));
			((GoalIconView)icon).Refresh(_icon, _progressive, _completed, true);
			AddSubview(icon);

			// SetupComment must run before the colour lines because it creates heading and info;
			// GOAL passes null as the image because the icon was already handed to GoalIconView.
			SetupComment(null, _heading, _info);

			heading.TextColor = Colours.MENU_WHITE;
			info.TextColor = Colours.MENU_BROWN;
			break;
			
		// BADGE
		case CommentType.BADGE:
			bg = new ImageView(GUIImage.Load("comment"));
			AddSubview(bg);

			icon = new BadgeIconView((BadgeType)_id, _icon, ICON_SIZE, 0.5f, true);
			icon.Origin = new Vector2(ICON_X, ICON_Y);
			AddSubview(icon);
			
			SetupComment(_icon, _heading, _info);			

			heading.TextColor = Colours.MENU_WHITE;
			info.TextColor = Colours.MENU_BROWN;
			break;
		
		// TUTORIAL
		case CommentType.TUTORIAL:
			bg = new ImageView(GUIImage.Load("comment"));
			AddSubview(bg);
			
			SlamView slam = new SlamView(IGSlam.Load("fx.bulb_lightup.slamc"));
			slam.NextSlam = IGSlam.Load("fx.bulb_loop.slamc");
			icon = slam;

			// ANCHORS TO MID NOT TOP.
			icon.Origin = new Vector2(34.0f, 39.0f);
			AddSubview(icon);
			
			SetupComment(_icon, _heading, _info);
			
			heading.TextColor = Colours.MENU_WHITE;
			info.TextColor = Colours.MENU_BROWN;
	
			// never expire.
			timer = int.MinValue;
		break;
		}
	
		
		// The delegates are hooked up before State is first set, so the ENTERING transition goes
		// through EnterState like every later one.
		tsm = new TSM<BaseState>();
		tsm.EnterStateDelegate	= new TSM<BaseState>.TSMDelegate(EnterState);
		tsm.ExitStateDelegate	= new TSM<BaseState>.TSMDelegate(ExitState);
		tsm.State				= BaseState.ENTERING;
	}
	
	private void SetupComment(GUIImage _icon, string _heading, string _info)
	{
        if (_info != null)
        {
			// Labels sit to the right of the icon at x = ICON_X + ICON_SIZE + PADDING = 58 +
			// PADDING; heading occupies y SEPARATION (2) with HEADING_HEIGHT, and info starts at y
			// HEADING_HEIGHT.
			info = new LabelView(new Rect(ICON_X + ICON_SIZE + PADDING, HEADING_HEIGHT, TEXT_WIDTH, INFO_HEIGHT), _info);
			info.TextAnchor 	= GUIAnchor.Middle;
			info.Font 			= GUIFont.Load("font.helvetica_naked_40pt");
			info.LineBreakMode = GUILineBreakMode.WordWrap;
			
			AddSubview(info);
        }
		
		if (_heading != null)
		{
			heading = new LabelView(new Rect(ICON_X + ICON_SIZE + PADDING, SEPARATION, TEXT_WIDTH, HEADING_HEIGHT), _heading);
			heading.TextAnchor 	= GUIAnchor.BottomCenter;
			heading.Font 		= GUIFont.Load("font.floraless_stroked_64pt");
			// Heading clips long text, while info word-wraps.
			heading.LineBreakMode = GUILineBreakMode.Clip;
			
			AddSubview(heading);
		}
	}
	
	private void NotifyListener()
	{
        if (listener != null)
        {
            listener.CommentFinished(this, tsm.State);
        }
	}
	
	public void EnterState(BaseState state)
	{
		switch (state)
		{
		case BaseState.ENTERING:
			switch (type)
			{
			default:
				break;
				
			case CommentType.COMMENT:
				Alpha 	= 1f;
                // COMMENT has no scale-in and moves to IDLE from inside this call.
                tsm.State = BaseState.IDLE;
				break;
			
			case CommentType.GOAL:
			case CommentType.BADGE:
			case CommentType.TUTORIAL:
				Scale 	= Const.VECTOR_ZERO;
				// Other types grow from zero to full size over 0.5 s with an easeOutBack
				// overshoot; TweenCallback_EnterFinished then sets IDLE.
				Tweener.ForDuration(TRANSITION_DURATION).Using(Interpolation.easeOutBack).ScaleTo(Const.VECTOR_ONE).Tween(TweenCallback_EnterFinished);
				break;
			}
			break;
			
		case BaseState.IDLE:
			switch (type)
			{
			default:
				break;
				
			case CommentType.COMMENT:
			    // A tip's 2.0 s is lifted to 2.25 s by the floor below, and PRIORITY_POWERUP (0)
			    // also ends at 2.25 s.
			    if (priority == CommentView.PRIORITY_TIP)
				{
					timer = 2.0f;
				}
				else
				{
					timer = priority * SCORE_MESSAGE_INTERVAL;
				}

				if (timer < MIN_MESSAGE_TIMER)
				{
					timer = MIN_MESSAGE_TIMER;
				}
				break;
				
			case CommentType.GOAL:
				timer = MESSAGE_TIMER;
				((GoalIconView)icon).Activate();
				Audio.PlaySound(SFX.COMMENT_ACHIEVEMENT);
				break;

            case CommentType.BADGE:

                // Badges stay for 50000 s, in practice until something calls Exit, unless the
                // player's badge is SHAPER or GOLDER, which get the usual 5 s.
                timer = 50000.0f;

                if (FTModel.Player.badge == BadgeType.SHAPER ||
                    FTModel.Player.badge == BadgeType.GOLDER)
                {
                    timer = MESSAGE_TIMER;
                }

				break;
				
			case CommentType.TUTORIAL:
				timer = 50000.0f;
				break;
			}
			break;
			
		case BaseState.EXITING:
			// removes itself.
			priority = int.MinValue;
			
			switch (type)
			{
			default:
				break;
				
			case CommentType.COMMENT:
				// COMMENT only fades, over 0.6 s; the other types end their icon animation and
				// then shrink and fade over 0.275 s. Every branch ends in
				// TweenCallback_ExitFinished, which sets GONE.
				Tweener.ForDuration(TRANSITION_DURATION + 0.1f).Using(Interpolation.smoothStep).FadeTo(0).Tween(TweenCallback_ExitFinished);
				break;
				
			case CommentType.GOAL:
				((GoalIconView)icon).Skip();
				Tweener.ForDuration(TRUNCATED_TRANSITION).Using(Interpolation.easeOutSine).ScaleTo(Const.VECTOR_ZERO).FadeTo(0).Tween(TweenCallback_ExitFinished);
				break;
				
			case CommentType.BADGE:
				((BadgeIconView)icon).Skip();
				Tweener.ForDuration(TRUNCATED_TRANSITION).Using(Interpolation.easeOutSine).ScaleTo(Const.VECTOR_ZERO).FadeTo(0).Tween(TweenCallback_ExitFinished);
				break;
				
			case CommentType.TUTORIAL:
				Skip();
				Tweener.ForDuration(TRUNCATED_TRANSITION).Using(Interpolation.easeOutSine).ScaleTo(Const.VECTOR_ZERO).FadeTo(0).Tween(TweenCallback_ExitFinished);
				break;
			}
			break;
			
		case BaseState.GONE:
			// No listener call follows this, because ExitState does not notify for GONE.
			RemoveFromSuperview();
			break;
		}
	}
	
	// kickstarts the exit animation once the comment has been shown long enough
	protected override void Update()
	{
		base.Update();
		
		//Check that it has been displayed long enough
		if(tsm.State == BaseState.IDLE && tsm.Timer > timer)
		{
			// A null heading, as on COMMENT type, always exits; headings matching the FINISHER or
			// CLOCKER badge title stay until Exit is called from outside.
			if(heading == null || 
				( heading.Text != BadgeModel.GetBadgeTitle(BadgeType.FINISHER) && 
				  heading.Text != BadgeModel.GetBadgeTitle(BadgeType.CLOCKER) ) )
			{
				Exit();
			}
		}
	}
	
	public void ExitState(BaseState state)
	{
		switch (state)
		{
		case BaseState.ENTERING:
		case BaseState.IDLE:
		case BaseState.EXITING:
			NotifyListener();
			break;
		}
	}

	public void Skip()
	{
		// Finishes tweens on this view and on every subview this type created; the null checks are
		// needed because each type builds only some of them.
		Tweener.CompleteAllTweens(false);
		if (bg != null)
		{
			bg.Tweener.CompleteAllTweens(false);
		}
		if (icon != null)
		{
			icon.Tweener.CompleteAllTweens(false);
		}
		if (heading != null)
		{
			heading.Tweener.CompleteAllTweens(false);
		}
		if (info != null)
		{
			info.Tweener.CompleteAllTweens(false);
		}
		if (bouncer != null)
		{
			bouncer.Tweener.CompleteAllTweens(false);
		}
	}

	public void Exit()
	{
		// Calling Exit again while EXITING or GONE does nothing, so Skip and the exit tween start
		// only once.
		if (tsm.State != BaseState.EXITING && tsm.State != BaseState.GONE)
		{
			Skip();
			tsm.State = BaseState.EXITING;
		}
	}

	private void TweenCallback_EnterFinished(Tweenable obj)
	{
		tsm.State = BaseState.IDLE;
	}
	private void TweenCallback_ExitFinished(Tweenable obj)
	{
		tsm.State = BaseState.GONE;
	}

	public void Print()
	{
		Debug.Log(this.ToString());
	}
	
	public override string ToString()
	{
		// One-line debug summary of type, state machine, priority, visibility and texts; Print
		// logs it.
		StringBuilder sb = new StringBuilder();
		sb.Append(type);
		sb.Append(tsm.ToString());
		sb.Append(", Priority: ");
		sb.Append(priority);
		sb.Append(", Alpha: ");
		sb.Append(Alpha);
		sb.Append(", Hidden: ");
		sb.Append(Hidden);
		
		if (heading != null)
		{
			sb.Append(", Heading: ");
			sb.Append(heading.Text);
		}
		if (info != null)
		{
			sb.Append(", Info: ");
			sb.Append(info.Text);
		}
		if (bouncer != null)
		{
			sb.Append(", Bouncer: ");
			sb.Append(bouncer.ToString());
		}
		return sb.ToString();
	}
}
