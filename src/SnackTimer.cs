/*
 * Draws the level countdown as an m:ss readout over a bar whose fill width and colour follow the
 * share of level time remaining. The constructor stacks a shadow, the underlay, the clipped fill
 * and the overlay, then centres the digit labels across the view. UpdateTimer rewrites the digits
 * and the bar from level.levelTimer and totalLevelTime. Below ALERT_START seconds, each new ones
 * digit restarts a red copy that Update fades and enlarges. Pulsate(true) starts a self-repeating
 * scale tween on the digits, and Pulsate(false) lets it settle back to normal size.
 */
using UnityEngine;
using System.Text;

//! SnackTimer
public class SnackTimer : GUIView {
	//====================================
	//! SnackTimer public constants
	//====================================
	public const int PADDING = 12;
	public const int DIGIT_PADDING = 4;
	public const int DIGIT_OFFSET = 7;
	
	public const float PAUSE_DURATION = 0.6f;
	
	public const float ALERT_START = 12;
	public const float ALERT_SCALE = 4;
	public const float ALERT_DURATION = 1.0f;
	
	public static Vector2 PAUSE_SCALE	= new Vector2(5/4.0f, 3/4.0f);
	
	//====================================
	//! SnackTimer public variables
	//====================================
	public SnackAttack level;
	public float levelTimer;
	
	public ImageView bg, fill;
	public GUIView clipper;
	public ImageView overlay;
	
	public Color tint;
	
	public LabelView minuteView, colonView, secondViewA, secondViewB;
	
	public int alertDigit;
	public float alertTimer;
	public LabelView alertView;
	
	// Pulsating Stuff
	public bool pulsating;
	
	//====================================
	//! SnackTimer public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public SnackTimer() : this(null) {}
	
	//! Explicit Constructor
	//**
	//**	@param _level the level
	//*****
	public SnackTimer(SnackAttack _level) {
		//! Variables
		level = _level;
		// -1 matches no digit, so the first UpdateTimer below the alert threshold always starts an
		// alert.
		alertDigit = -1;
		alertTimer = 0;

		//! Widgets
		bg = new ImageView(GUIImage.Load("image.timer_underlay"));
		// The fill sits inside this clipping view, so narrowing the clipper's width crops the fill
		// instead of scaling it.
		clipper = new GUIView(new Vector2(bg.Width, bg.Height));
		clipper.ClipSubviews = true;
		fill = new ImageView(GUIImage.Load("image.timer_fill"));
		overlay = new ImageView(GUIImage.Load("image.timer_overlay"));
		
		// The view is centred horizontally on screen and sized to the overlay image; the underlay
		// is then centred inside it.
		Frame		= new Rect((Const.SCREEN_W - overlay.Width) / 2, ALERT_START, overlay.Width, overlay.Height);
		bg.Origin	= new Vector2((Width - bg.Width) / 2, (Height - bg.Height) / 2);

		Debug.Log("BG: (" + bg.X + "," + bg.Y + ")");
		clipper.Frame = new Rect(bg.X, bg.Y, bg.Width, bg.Height);
		
		// A one-pixel black line just above the underlay, inset two pixels on each side.
		var shadow = new PrimitiveView(new Rect(bg.X + 2, bg.Y - 1, bg.Width - 4, 1),
									Color.black);
		
		AddSubview(shadow);
		AddSubview(bg);
		AddSubview(clipper);
		clipper.AddSubview(fill);
		AddSubview(overlay);
		
		string font = "font.helvetica_stroked_40pt";
		Color digitColour = Colours.MENU_WHITE;
		
		minuteView =	new LabelView(GUIFont.Load(font), "0");
		minuteView.TextAnchor = GUIAnchor.Middle;
		minuteView.TextColor = digitColour;
		minuteView.FitWidthToText = true;
		AddSubview(minuteView);
	
		colonView = 	new LabelView(GUIFont.Load(font), ":");
		colonView.TextAnchor = GUIAnchor.Middle;
		colonView.TextColor = digitColour;
		colonView.FitWidthToText = true;
		AddSubview(colonView);
		
		secondViewA = new LabelView(GUIFont.Load(font), "0");
		secondViewA.TextAnchor = GUIAnchor.Middle;
		secondViewA.TextColor = digitColour;
		secondViewA.FitWidthToText = true;
		AddSubview(secondViewA);
		
		secondViewB = new LabelView(GUIFont.Load(font), "0");
		secondViewB.TextAnchor = GUIAnchor.Middle;
		secondViewB.TextColor = digitColour;
		secondViewB.FitWidthToText = true;
		AddSubview(secondViewB);
		
		alertView = new LabelView(GUIFont.Load(font), "0");
		alertView.TextAnchor = GUIAnchor.Middle;
		alertView.TextColor = Colours.CRIMSON;
		alertView.Hidden = true;
		alertView.FitWidthToText = true;
		AddSubview(alertView);
		
		// Digit spacing comes from the width of the "0" label, since all digit labels use the same
		// font.
		float digitWidth = minuteView.Width - 1;
		float colonWidth = colonView.Width - 1;
		
		// offsetX centres three digit widths plus one colon width. For example, a 100-wide view
		// with 20-wide digits and an 8-wide colon gives (100 - 68) / 2 = 16.
		float offsetX = (Width - (digitWidth * 3 + colonWidth)) / 2;
		float offsetY = DIGIT_OFFSET;
		
		minuteView.Origin =	new Vector2(offsetX + (digitWidth * 0) + (colonWidth * 0)				+ 0,					offsetY);
		colonView.Origin =	new Vector2(offsetX + (digitWidth * 1) + (colonWidth * 0)				+ DIGIT_PADDING,		offsetY);
		
		secondViewA.Origin =	new Vector2(offsetX + (digitWidth * 1) + (colonWidth * 1)				+ (DIGIT_PADDING * 2),	offsetY);
		secondViewB.Origin =	new Vector2(offsetX + (digitWidth * 2) + (colonWidth * 1)				+ (ALERT_START),		offsetY);
		
		// The alert copy sits exactly over the ones-of-seconds digit, so its grow-and-fade appears
		// to come out of that digit.
		alertView.Origin =	new Vector2(offsetX + (digitWidth * 2) + (colonWidth * 1)				+ (ALERT_START),		offsetY);
	}
	
	protected override void Update () {
		if (level.tsm.State == LevelState.PLAY) {
			if (levelTimer < ALERT_START) {
				// Progress runs from 0 at ResetAlert to 1 after ALERT_DURATION. Halfway, at 0.5 s,
				// the linear scale from 1 to ALERT_SCALE is 2.5.
				float percentAge = (FTTime.time - alertTimer) / ALERT_DURATION;
				alertView.Alpha =	Interpolation.easeInQuad(1, 0, percentAge);
				alertView.SetScale(Interpolation.linear(1, ALERT_SCALE, percentAge));
			}
		}
	}

	public void UpdateTimer () {
		// For example, levelTimer 75.9 gives minutes 1 and seconds 15, so the labels read "1", "1"
		// and "5".
		int minutes = (int)(level.levelTimer / 60);
		int seconds = (int)(level.levelTimer % 60);
		int digitA = seconds / 10;
		int digitB = seconds % 10;
		
		minuteView.Text =	minutes.ToString();
		secondViewA.Text =	digitA.ToString();
		secondViewB.Text =	digitB.ToString();
		
		// percent is the remaining share of the level; as it falls, the tint moves from gold
		// toward flame.
		float percent = level.levelTimer / level.totalLevelTime;
		Color tint = Util.GetInterpolatedColour(Colours.GOLD, Colours.FLAME, 1 - percent);
		// Doubling, truncating and halving rounds the width down to a half-pixel step. For
		// example, 200 * 0.333 = 66.6 becomes 66.5.
		clipper.Width = ((int)(bg.Width * percent * 2) / 2f);
		fill.Tint = tint;
		
		// Comparing against the last alerted digit fires the alert and the board pulse once per
		// new digit, not on every call.
		if (level.levelTimer < ALERT_START && alertDigit != digitB) {
			ResetAlert(digitB);
			level.board.Pulsate(true);
		}
	}
	
	public void ResetAlert(int value) {
		alertDigit = value;
		alertTimer = FTTime.time;
		alertView.Hidden = false;
		alertView.Text = alertDigit.ToString();
	}
	
	/// <summary>
	/// Only a change from false to true starts the tween chain; repeated true calls leave the
	/// running chain alone.
	/// </summary>
	public void Pulsate (bool paused) {
		if (paused) {
			if (pulsating == false) {
				pulsating = true;
			    TweenCallback_PausePulsate(null);
			}
		} else {
			pulsating = false;
		}
	}

 	private void TweenCallback_PausePulsate(Tweenable obj) {
		// Only the minuteView tween carries this callback, so its scale decides the next direction
		// for all three digits. Scales alternate between PAUSE_SCALE and one. Once pulsating is
		// off, the chain ends as soon as the digits are back at scale one.
		if (pulsating || minuteView.ScaleX != 1) {
			if (minuteView.ScaleX != 1) {
				secondViewA.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(Const.VECTOR_ONE).Tween();
				secondViewB.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(Const.VECTOR_ONE).Tween();
				minuteView.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(Const.VECTOR_ONE).Tween(new IGTweener.CallbackDelegate (this.TweenCallback_PausePulsate));
			} else {
				secondViewA.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(PAUSE_SCALE).Tween();				
				secondViewB.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(PAUSE_SCALE).Tween();				
				minuteView.Tweener.ForDuration(PAUSE_DURATION).Using(new Interpolation.Delegate(Interpolation.smoothStep)).ScaleTo(PAUSE_SCALE).Tween(new IGTweener.CallbackDelegate (this.TweenCallback_PausePulsate));
			}
		}
	}
	
	public void Print() {
		Debug.Log(ToString());
	}
	
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		return dump.ToString();
	}
}
