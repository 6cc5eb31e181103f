/*
 * Shows a short-lived floating effect at a location, optionally after a delay: a coloured points
 * label, a tilted "nom" sprite or a plain effect image. The constructor picks the content by
 * PopupType. A TSM then runs SETUP, ENTERING, IDLE, EXITING and GONE: EnterState starts the tween
 * for each state, and Update moves on to the next state once no subview is tweening. While tweens
 * run, Update moves the view toward endPoint. GetPointsSize maps a score to one of the four score
 * types.
 */
using UnityEngine;
using System.Text;

public class PopupView : GUIView
{
	/// <summary>
	/// GetPointsSize thresholds: below 130 is small, below 340 medium, below 630 large, and
	/// anything else huge.
	/// </summary>
	public const int 	SMALL_POINTS_NUMBER		= 130;
	public const int 	MEDIUM_POINTS_NUMBER	= 340;
	public const int 	LARGE_POINTS_NUMBER		= 630;
	/// <summary>
	/// Score text grows from zero to this scale during ENTERING.
	/// </summary>
	public const float 	POINTS_SCALE			= 1.35f;
	
	/// <summary>
	/// Score popups start 110 units above the given location.
	/// </summary>
	public static Vector2 POINTS_OFFSET	= new Vector2(0, -110);
	
	/// <summary>
	/// Speeds are per second; Update multiplies them by FTTime.deltaTime before passing them to
	/// Util.Move.
	/// </summary>
	public const float POINTS_VELOCITY			= 60;
	public const float NOM_VELOCITY				= 75;
	/// <summary>
	/// The NOM tilt has a magnitude between 0.25 and 1 radian, and its sign is chosen at random.
	/// </summary>
	public const float NOM_MIN_RADIAN_ANGLE		= 0.25f;
	public const float NOM_MAX_RADIAN_ANGLE		= 1f;
	/// <summary>
	/// The NOM sprite is shifted 10 units along its tilted direction at creation, and its endPoint
	/// lies 55 units further along the same line.
	/// </summary>
	public const float NOM_START_OFFSET		    = 10f;
	public const float NOM_END_OFFSET		    = 55f;
	
	public PopupType	type;		// Type of effect for the popup
	public TSM<BaseState>	tsm;
	public LabelView 	textView;
	public ImageView	imageView;
	public SFX			sound;

	/// <summary>
	/// Target that Update moves Origin toward; the constructor sets it to the start and EnterState
	/// resets it per state.
	/// </summary>
	public Vector2		endPoint;

	/// <summary>
	/// Debug popup: LARGE_SCORE ignores the colour argument, so the text shows in
	/// Colours.POINTS_LARGE, and no sound plays.
	/// </summary>
	public PopupView(): this (PopupType.LARGE_SCORE, Vector2.zero, 0, "DEBUG POPUP", Color.magenta, false)
	{

	}
    
    public PopupView(PopupType _type, Vector2 _location) : this(_type, _location, 0f, null, Color.white, false)
    {

    }
	 
	 public PopupView(PopupType _type, Vector2 _location, float _delay): this(_type, _location, _delay, null, Color.white, false)
    {

    }

    /// <summary>
    /// Overloads that take text default _sound to true, and those without text default it to false;
    /// all of them pass white and chain to the full constructor.
    /// </summary>
    public PopupView(PopupType _type, Vector2 _location, string _text) : this(_type, _location, 0f, _text, Color.white, true)
    {

	}
	
	public PopupView(PopupType _type, Vector2 _location, string _text, bool _sound) : this(_type, _location, 0f, _text, Color.white, _sound)
	{

    }

	public PopupView(PopupType _type, Vector2 _location, string _text, float _delay): this(_type, _location, _delay, _text, Color.white, true)
    {
    }

    public PopupView(PopupType _type, Vector2 _location, float _delay, string _text, Color _colour, bool _sound)
    {
        type        = _type;
        Origin      = _location;
        endPoint    = Origin;

		textView	= null;
		imageView	= null;

        // Zero only until the first EnterState call, which resets Scale to one.
        Scale       = Const.VECTOR_ZERO;
		sound		= SFX.NONE;

        // initialise state machine
        tsm             = new TSM<BaseState>();
        // Only an enter delegate is set, so all the per-state work happens in EnterState and
        // Update.
        tsm.EnterStateDelegate  = EnterState;
        tsm.State       = BaseState.SETUP;
        // Update leaves SETUP once tsm.Timer is zero or more, so this value controls how long the
        // popup stays hidden.
        tsm.Timer       = FTTime.time + _delay; //delay

        switch (type)
        {
            // POINTS
            case PopupType.SMALL_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.POINTS_SMALL;
                textView.TextAnchor = GUIAnchor.Middle;
                // The label sizes itself to its text, and Update uses that width to centre the
                // label on Origin.
                textView.FitWidthToText = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					sound = SFX.POINTS_SMALL;
				}

                break;
            case PopupType.MEDIUM_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.POINTS_MEDIUM;
                textView.TextAnchor = GUIAnchor.Middle;
                textView.FitWidthToText = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					sound = SFX.POINTS_MEDIUM;
				}

                break;
            case PopupType.LARGE_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.POINTS_LARGE;
                textView.TextAnchor = GUIAnchor.Middle;
                textView.FitWidthToText = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					sound = SFX.POINTS_LARGE;
				}

				break;
            case PopupType.HUGE_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.POINTS_HUGE;
                textView.TextAnchor = GUIAnchor.Middle;
                textView.FitWidthToText  = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					sound = SFX.POINTS_HUGE;
				}

                break;

                  case PopupType.POWERUP_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.GOLD;
                textView.TextAnchor = GUIAnchor.Middle;
                textView.FitWidthToText  = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					// POWERUP_SCORE is gold but reuses the large points sound.
					sound = SFX.POINTS_LARGE;
				}

                break;
			
			case PopupType.GOLD_SCORE:
                Origin += POINTS_OFFSET;
                textView            = new LabelView(GUIFont.Load("font.floraless_stroked_64pt"), _text);
				textView.TextColor	= Colours.GOLD;
                textView.TextAnchor = GUIAnchor.Middle;
                textView.FitWidthToText  = true;
                AddSubview(textView);
				
				if (_sound == true)
				{
					sound = SFX.GOLD_EAT;
				}
				
				break;

            //NOM NOM FX
			case PopupType.NOM:			  
				
				int randNum = Util.GetRand(3);
				// Starting from "nom" means a sprite name is set even if GetRand returns something
				// other than 0 to 2.
				string spriteText="nom";
                
				switch(randNum)
				{
					case 0: spriteText = "nom"; break;
					case 1: spriteText = "yum"; break;
					case 2: spriteText = "om";  break;
				}
				
				imageView = new ImageView	(GUIImage.Load(spriteText));
                imageView.Angle = Util.GetRand(NOM_MIN_RADIAN_ANGLE, NOM_MAX_RADIAN_ANGLE) * (Util.Heads() ? 1:-1);
				imageView.Tint	= _colour;
				
				//Allow for the original direction
			    X	+= NOM_START_OFFSET * Mathf.Cos(imageView.Angle - (Mathf.PI/2)) -  (imageView.Image.Width / 4f);
                // The X step above also shifts the sprite left by a quarter of its image width.
                Y	+= NOM_START_OFFSET * Mathf.Sin(imageView.Angle - (Mathf.PI/2));
				
				// The direction is Angle − π/2. With Angle 0 this gives cos = 0 and sin = −1, so
				// the start moves by (−width/4, −10) and endPoint lies 55 units further in −y.
				endPoint.x = X + NOM_END_OFFSET * Mathf.Cos(imageView.Angle - (Mathf.PI/2));
				endPoint.y = Y + NOM_END_OFFSET * Mathf.Sin(imageView.Angle - (Mathf.PI/2));

            	AddSubview(imageView);
				break;
				
			case PopupType.TORNADO_SWIRL:
				// The effect images start no tweens, so Update walks them through ENTERING, IDLE
				// and EXITING on successive frames, and they are then removed.
				imageView = new ImageView	(GUIImage.Load("tornadoswirl"));
				AddSubview(imageView);
				break;
				
			case PopupType.TORNADO_RING:
				imageView = new ImageView	(GUIImage.Load("tornadoring"));
				AddSubview(imageView);
				break;
				
			case PopupType.SNOWBALL_RING:
				imageView = new ImageView	(GUIImage.Load("snowring"));
				AddSubview(imageView);
				break;

            case PopupType.SNOWBALL_FALL:
				imageView = new ImageView	(GUIImage.Load("snowball"));
				AddSubview(imageView);
				break;

        }
    }

    public void EnterState(BaseState state)
    {
		// Every state entry resets Scale to one, including SETUP; the switch reads tsm.State, not
		// the parameter.
		Scale = Const.VECTOR_ONE;
        switch (tsm.State)
        {
			// remain hidden until delay finished
			case BaseState.SETUP:
				// Fully transparent during the delay, so nothing shows before ENTERING.
				Alpha			= 0f;
				break;
				
			// transition into states, run an animation matching popup type
		    case BaseState.ENTERING:
                Alpha	= 1f;

                switch (type)
                {
				case PopupType.SMALL_SCORE:
				case PopupType.MEDIUM_SCORE:
				case PopupType.LARGE_SCORE:
				case PopupType.HUGE_SCORE:
				case PopupType.POWERUP_SCORE:
				case PopupType.GOLD_SCORE:
					// While ENTERING, score popups head toward Y + SCREEN_H; IDLE flips the target
					// to Y − SCREEN_H, so the drift reverses after the pop-in.
					endPoint.y = Y + Const.SCREEN_H;
					textView.Scale	= Const.VECTOR_ZERO;
					// Update stays in ENTERING until this 0.3 s scale-up ends.
					textView.Tweener.ForDuration(0.3f).Using(Interpolation.smoothStep).ScaleTo(POINTS_SCALE).Tween();
					break;
					
				case PopupType.NOM:
					imageView.Alpha = 0f;
					imageView.Tweener.ForDuration(0.3f).Using(Interpolation.smoothStep).FadeTo(1f).Tween();
					break;
                }

				// Sound plays once, when the delay ends rather than at construction.
				if (sound != SFX.NONE)
				{
					Audio.PlaySound(sound);
				}
                
                break;

			// display for duration based on the popup type
            case BaseState.IDLE:
                switch (type)
                {
				case PopupType.SMALL_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					// These waits set how long each score stays in IDLE, because Update leaves
					// IDLE only once textView stops tweening: 0.4 s for small and gold, 0.65 s for
					// medium, large and powerup, and 1.25 s for huge.
					textView.Tweener.Wait(0.4f);
					break;

				case PopupType.MEDIUM_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					textView.Tweener.Wait(0.65f);
					break;

				case PopupType.LARGE_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					textView.Tweener.Wait(0.65f);
					break;

				case PopupType.HUGE_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					textView.Tweener.Wait(1.25f);
					break;

				case PopupType.POWERUP_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					textView.Tweener.Wait(0.65f);
					break;

				case PopupType.GOLD_SCORE:
					endPoint.y = Y - Const.SCREEN_H;
					textView.Tweener.Wait(0.4f);
					break;
 
                case PopupType.NOM:
                    // NOM squashes and stretches while Update moves it toward endPoint at
                    // NOM_VELOCITY.
                    imageView.Tweener.ForDuration(0.2f).Using(Interpolation.linear).ScaleTo(new Vector2(0.75f, 1.25f)).Tween();
                    imageView.Tweener.ForDuration(0.2f).Using(Interpolation.linear).ScaleTo(new Vector2(1.25f, 0.75f)).Tween();
                    break;
                }
                break;

			// transition out of view
			case BaseState.EXITING:
                switch (type)
                {
				case PopupType.SMALL_SCORE:
				case PopupType.MEDIUM_SCORE:
				case PopupType.GOLD_SCORE:
					// Small, medium and gold scores shrink and fade over 0.6 s; large, huge and
					// powerup take 1 s.
					textView.Tweener.ForDuration(0.6f).Using(Interpolation.smoothStep).ScaleTo(0).FadeTo(0).Tween();
					break;

				case PopupType.LARGE_SCORE:
				case PopupType.HUGE_SCORE:
				case PopupType.POWERUP_SCORE:
					textView.Tweener.ForDuration(1f).Using(Interpolation.smoothStep).ScaleTo(0).FadeTo(0).Tween();
					break;
					
				case PopupType.NOM:
					imageView.Tweener.ForDuration(0.3f).Using(Interpolation.smoothStep).FadeTo(0).Tween();
					break;
                }
                break;

			// hidden from view, but still in the heirarchy
            case BaseState.GONE:
                RemoveFromSuperview();
                break;
        }
    }

	protected override void Update()
	{
		switch (tsm.State)
        {
		case BaseState.SETUP:
		    // Stays hidden in SETUP until the timer check passes.
		    if (tsm.Timer >= 0f)
			{
				tsm.State = BaseState.ENTERING;
			}
			break;
			
		case BaseState.ENTERING:
			// Each moving state advances when neither subview is tweening; a NOM popup does not
			// move during ENTERING, only later.
			if ((imageView != null && imageView.Tweener.IsTweening()) || 
				(textView != null && textView.Tweener.IsTweening()))
			{
				switch (type)
                {
				case PopupType.SMALL_SCORE:
				case PopupType.MEDIUM_SCORE:
				case PopupType.LARGE_SCORE:
				case PopupType.HUGE_SCORE:
				case PopupType.POWERUP_SCORE:
				case PopupType.GOLD_SCORE:
					Origin				= Util.Move(Origin, endPoint, POINTS_VELOCITY * FTTime.deltaTime);
					// Recentres the label on the view's origin every frame: a label 80 wide and 40
					// high gets the rect (−40, −20, 80, 40).
					textView.Frame		= Util.GetBoundedFrame(new Rect(-textView.Frame.width / 2f, -textView.Frame.height / 2f,
												textView.Frame.width, textView.Frame.height));
					break;
                }
			}
			else
			{
				tsm.State = BaseState.IDLE;
			}
            break;
			
        case BaseState.IDLE:
			if ((imageView != null && imageView.Tweener.IsTweening()) || 
				(textView != null && textView.Tweener.IsTweening()))
			{
				switch (type)
                {
				case PopupType.SMALL_SCORE:
				case PopupType.MEDIUM_SCORE:
				case PopupType.LARGE_SCORE:
				case PopupType.HUGE_SCORE:
				case PopupType.POWERUP_SCORE:
				case PopupType.GOLD_SCORE:
					Origin				= Util.Move(Origin, endPoint, POINTS_VELOCITY * FTTime.deltaTime);
					textView.Frame 		= Util.GetBoundedFrame(new Rect(-textView.Frame.width / 2f, -textView.Frame.height / 2f,
												textView.Frame.width, textView.Frame.height));
					break;
					
				case PopupType.NOM:
					Origin	= Util.Move(Origin, endPoint, NOM_VELOCITY * FTTime.deltaTime);
					break;
				}

			}
			else
			{
				tsm.State = BaseState.EXITING;
			}
            break;

        case BaseState.EXITING:
			if ((imageView != null && imageView.Tweener.IsTweening()) || 
				(textView != null && textView.Tweener.IsTweening()))
			{
				switch (type)
                {
				case PopupType.SMALL_SCORE:
				case PopupType.MEDIUM_SCORE:
				case PopupType.LARGE_SCORE:
				case PopupType.HUGE_SCORE:
				case PopupType.POWERUP_SCORE:
				case PopupType.GOLD_SCORE:
					Origin				= Util.Move(Origin, endPoint, POINTS_VELOCITY * FTTime.deltaTime);
					textView.Frame 		= Util.GetBoundedFrame(new Rect(-textView.Frame.width / 2f, -textView.Frame.height / 2f,
												textView.Frame.width, textView.Frame.height));
					break;
					
				case PopupType.NOM:
					Origin				= Util.Move(Origin, endPoint, NOM_VELOCITY * FTTime.deltaTime);
					break;
				}
			}
			else
			{
				tsm.State = BaseState.GONE;
			}
            break;
        }
	}
	
	
	
	// Figure out which popup type best fits for show this given number of points.
	public static PopupType GetPointsSize(int points)
	{
		// Example: 129 gives SMALL_SCORE and 130 gives MEDIUM_SCORE; 340 is LARGE_SCORE and 630 is
		// HUGE_SCORE; −50 falls into the first test and gives SMALL_SCORE.
		if (points < SMALL_POINTS_NUMBER)
		{
			return PopupType.SMALL_SCORE;
		}
		else if (points < MEDIUM_POINTS_NUMBER)
		{
			return PopupType.MEDIUM_SCORE;
		}
		else if (points < LARGE_POINTS_NUMBER)
		{
			return PopupType.LARGE_SCORE;
		}

		//huge cant be the default as var "points" can have negative values.
		return PopupType.HUGE_SCORE;
	}
	
	public void Print()
	{
		Debug.Log(this.ToString());
	}
	
	public override string ToString()
	{
		// Debug summary of type, state, frame, scale and alpha, plus whichever of the text or
		// image subviews exist; Print logs it.
		StringBuilder sb = new StringBuilder();
		sb.Append(GetType());
		sb.Append(tsm.ToString());
		sb.Append(", Frame: ");
		sb.Append(Frame);
		sb.Append(", Scale: ");
		sb.Append(Scale);
		sb.Append(", Alpha: ");
		sb.Append(Alpha);
		if (textView != null)
		{
			sb.Append(", Popup Text: ");
			sb.Append(textView.Text);
			sb.Append(", Text Scale: ");
			sb.Append(textView.Scale);
			sb.Append(", Text Alpha: ");
			sb.Append(textView.Alpha);
		}
		if (imageView != null)
		{
			sb.Append(", Popup Image: ");
			sb.Append(imageView.Frame);
			sb.Append(", Image Scale: ");
			sb.Append(imageView.Scale);
			sb.Append(", Image Alpha: ");
			sb.Append(imageView.Alpha);
		}
		return sb.ToString();
	}
}
