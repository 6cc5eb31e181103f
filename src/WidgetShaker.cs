/*
 * Jitters its own origin by random amounts for a limited time, so everything added to it shakes
 * along. Shake stores an absolute end time, a re-roll interval and a maximum offset. Each Update
 * picks a new random position whenever the interval has passed. When the end time is reached, it
 * zeroes all settings and returns the view to (0, 0).
 */
using UnityEngine;
using System.Text;

//! WidgetShaker
public class WidgetShaker : GUIView {
	//====================================
	//! WidgetShaker public constants
	//====================================
	public const float SHAKE_DURATION = 1.0f;
	public const float SHAKE_FREQUENCY = 0.03f;
	public const float SHAKE_OFFSET = 1.0f;
	
	public const float SHAKE_BOMB_DURATION = 0.75f;
	public const float SHAKE_BOMB_FREQUENCY = 0.04f;
	public const float SHAKE_BOMB_OFFSET = 3.5f;
	
	public const float SHAKE_MOWER_DURATION = 0.6f;
	public const float SHAKE_MOWER_FREQUENCY = 0.033f;
	public const float SHAKE_MOWER_OFFSET = 2.0f;

	public const float SHAKE_SNOWBALL_DURATION = 0.1f;
	public const float SHAKE_SNOWBALL_FREQUENCY = 0.05f;
	public const float SHAKE_SNOWBALL_OFFSET = 2.0f;
	
	//====================================
	//! WidgetShaker public variables
	//====================================
	public float duration;
	public float frequency;
	public float offset;
	
	public float intervalTimer;
	
	//====================================
	//! WidgetShaker public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public WidgetShaker() : this(new Rect()) {}
	
	//! Explicit Constructor
	//**
	//** @param _frame the frame
	//*****
	public WidgetShaker(Rect _frame) {
		Frame = _frame;
		
		duration = 0;
		frequency = 0;
		offset = 0;
		
		intervalTimer = 0;
	}
	
	protected override void Update() {
		// duration holds an absolute end time, not a length. For example, a bomb shake started at
		// 10.0 s runs until 10.75 s.
		if (duration > FTTime.time) {
			if (intervalTimer < FTTime.time) {
				// Origin is set outright, with each axis within plus or minus offset of (0, 0),
				// which is also where the shake ends.
				Vector2 pointDelta = new Vector2(Util.GetRand(-offset, offset), Util.GetRand(-offset, offset));
				Origin = pointDelta;
				// With the bomb interval of 0.04 s, the position is re-rolled at most about 25
				// times a second, and no more often than frames arrive.
				intervalTimer = FTTime.time + frequency;
			}
		} else {
			duration = 0;
			frequency = 0;
			offset = 0;
			intervalTimer = 0;
			Origin = Vector2.zero;
		}
	}
	
	public void Shake(ShakeType type) {
		switch (type) {
			case ShakeType.BOMB:		Shake(SHAKE_BOMB_DURATION, SHAKE_BOMB_FREQUENCY, SHAKE_BOMB_OFFSET);		break;
			case ShakeType.MOWER:		Shake(SHAKE_MOWER_DURATION, SHAKE_MOWER_FREQUENCY, SHAKE_MOWER_OFFSET);		break;
			case ShakeType.SNOWBALL:	Shake(SHAKE_SNOWBALL_DURATION, SHAKE_SNOWBALL_FREQUENCY, SHAKE_SNOWBALL_OFFSET);		break;
			// Any other type uses the default shake: one second, with 1-pixel offsets every 0.03
			// s.
			default:					Shake(SHAKE_DURATION, SHAKE_FREQUENCY, SHAKE_OFFSET);						break;
		}
	}
	
	public void Shake(float _duration, float _frequency, float _offset) {
		duration = FTTime.time + _duration;
		frequency = _frequency;
		offset = _offset;
		// Zeroing the interval timer makes the next Update move the view at once. A new call
		// replaces any shake already in progress.
		intervalTimer = 0;
	}
	
	//! Print the current state of the object
	public void Print() {
		Debug.Log(ToString());
	}
	
	//! Make a string representation of the class
	//** @return the class represented as a string
	//*****/
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		dump.Append("Shaker Origin: ");
		dump.Append(Origin);
		dump.Append(", Duration: ");
		dump.Append(duration);
		dump.Append(", Frequency: ");
		dump.Append(frequency);
		dump.Append(", Offset: ");
		dump.Append(offset);
		
		return dump.ToString();
	}
}
