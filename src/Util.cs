/*
 * Collects static helpers used across the game: random numbers over UnityEngine.Random, colour
 * conversion and blending, score and time formatting, string trimming and padding, direction and
 * enum lookups, 2D vector moves, and array filling and shuffling. Besides the NEGATIVE_VECTOR
 * field, Pause is the one place here that writes shared state, FTTime.timeScale.
 */
using System;
using System.Text;

public static class Util
{
	/// <summary>
	/// Holds Vector2.zero; the field is static and not readonly, so any caller can replace it for
	/// every other user.
	/// </summary>
	public static UnityEngine.Vector2 NEGATIVE_VECTOR = UnityEngine.Vector2.zero;
	
	//-------------------------------------------
	// Monte Carlo
	//-------------------------------------------
	
	// get a random value between 0 and 1
	public static float GetRand()
	{
		return UnityEngine.Random.value;
	}
	
	// get a random number between 0 and max - 1
	public static int GetRand(int max)
	{
		return UnityEngine.Random.Range(0, max);
	}
	
	// get a random number between min and max - 1
	public static int GetRand(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}
	
	// get a random value between 0 and max
	public static float GetRand(float max)
	{
		// The float overloads of Random.Range can return max itself, unlike the int overloads
		// above, which exclude their upper bound.
		return UnityEngine.Random.Range(0f, max);
	}	
	
	// get a random value between min and max
	public static float GetRand(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}
	
	public static bool Heads()
	{
		return (Util.GetRand() < 0.5f);
	}
	
	//-------------------------------------------
	// Colour Util
	//-------------------------------------------
	
	// 0xRRGGBB value to a Unity Color value
	public static UnityEngine.Color GetColour(int rrggbb)
	{
		// Each channel is shifted down, masked to one byte and scaled to 0..1; e.g. 0xFF8000 gives
		// r 1, g 128/255 ≈ 0.502, b 0, with alpha 1.
		float r = ((rrggbb >> 16) & 0xFF) / 255f;
		float g = ((rrggbb >> 8) & 0xFF) / 255f;
		float b = ((rrggbb) & 0xFF) / 255f;
		UnityEngine.Color color = new UnityEngine.Color(r, g, b);
		return color;
	}
	
	// 0-255 RGB components to a Unity Color value
	public static UnityEngine.Color GetColour(float r, float g, float b)
	{
		UnityEngine.Color color = new UnityEngine.Color(r / 255f, g / 255f, b / 255f);
		return color;
	}
	
	// 0-255 RGBA components to a Unity Color value
	public static UnityEngine.Color GetColour(float r, float g, float b, float a)
	{
		UnityEngine.Color color = new UnityEngine.Color(r / 255f, g / 255f, b / 255f, a / 255f);
		return color;
	}
	
	public static UnityEngine.Color GetRandColour()
	{
		UnityEngine.Color c = new UnityEngine.Color(Util.GetRand(), Util.GetRand(), Util.GetRand());
		return c;
	}
	
	public static UnityEngine.Color GetInterpolatedColour(UnityEngine.Color original, UnityEngine.Color target, float ratio)
	{
		// Linear blend per channel: ratio 0 gives original and 1 gives target, with no clamping
		// outside 0..1; e.g. r 1 toward 0.2 at ratio 0.25 gives 1 - 0.8 * 0.25 = 0.8. Both input
		// alphas are ignored and the result has alpha 1.
		UnityEngine.Color c = new UnityEngine.Color(
				original.r - (original.r - target.r) * ratio,
				original.g - (original.g - target.g) * ratio,
				original.b - (original.b - target.b) * ratio);
		
		return c;
	}
	
	//-------------------------------------------
	
	//-------------------------------------------
	// String Util
	//-------------------------------------------
	
	/**
	 * Create a string of the score with comman in it
	 * @param val the integer score
	 * @return the string representation of the score with commas
	 */
	public static string GetCommadScore(int val)
	{
		int i = 0;
		int j = 0;
		int length = 0;
		string s = val.ToString();
		StringBuilder sb = new StringBuilder(s.Length / 3);
		i = 0;
		// j starts so that j % 3 is zero exactly when the digits left are a multiple of three. For
		// 1234567, length 7 gives j = 2 and commas go before i = 1 and i = 4, giving 1,234,567;
		// for 123456, j = 3 but i > 0 blocks a leading comma, giving 123,456.
		j = 3 - (s.Length % 3);
		length = s.Length;
		while( i < length) {
			if( i > 0 && j % 3 == 0) {
				sb.Append(',');
			}
			sb.Append(s[i]);
			i++;
			j++;
		}
		return sb.ToString();
	}
	

	/**
	 * Create a string in format mm:ss for the given seconds
	 * @param seconds the number of seconds
	 * @return a string in format mm:ss
	 */
	public static string SecondsToTimeMSS(int seconds)
	{
		// Minutes are not padded or capped, and the remainder gets a leading zero below 10; e.g.
		// 125 gives 2:05 and 3725 gives 62:05.
		int minutes = seconds / 60;
		int milliseconds = seconds % 60;
		StringBuilder builder = new StringBuilder(5);
		builder.Append(minutes).Append(':');
		if(milliseconds < 10) {
			builder.Append('0');
		}
		builder.Append(milliseconds);
		return builder.ToString();
	}
	
	public static string TrimString(string value, int length)
	{
		return Util.TrimString(value, length, Align.LEFT);
	}
	
	public static string TrimString(string value, int length, Align side)
	{
		string ret = value;
		// A length at or above the string's length returns it unchanged; RIGHT keeps the last
		// characters and any other Align keeps the first, e.g. "abcdef", 3, RIGHT gives "def".
		if(length < value.Length) {
			if(side == Align.RIGHT) {
				ret = value.Substring(value.Length - length, length);
			} else {
				ret = value.Substring(0, length);
			}
		}
		return ret;
	}
	
	public static string PadString(string original, string value, int length)
	{
		return Util.PadString(original, value, length, Align.LEFT);
	}
	
	public static string PadString(string original, string value, int length, Align side)
	{
		string ret = original;
		if(original.Length < length) {
			// pad counts missing characters and value is appended that many times, so a longer
			// value overshoots: ("x", "ab", 3) gives "xabab". RIGHT puts the padding in front, so
			// ("7", "0", 3, RIGHT) gives "007".
			int pad = length - original.Length;				
			StringBuilder builder = new StringBuilder(pad);
			for(int i = 0; i < pad; i++) {
				builder.Append(value);
			}
			if(side == Align.RIGHT) {
				ret = builder + original;
			} else {
				ret = original + builder;
			}
		}
		return ret;
	}
	
	//-------------------------------------------
	// Game Util
	//-------------------------------------------
	public static Dir GetOppositeDir(Dir direction)
	{
		// NONE and any value not listed below map to NONE.
		Dir retDir = Dir.NONE;
		switch(direction) {
			case Dir.UP:                retDir = Dir.DOWN;              break;
			case Dir.RIGHT:             retDir = Dir.LEFT;              break;
			case Dir.DOWN:              retDir = Dir.UP;                break;
			case Dir.LEFT:              retDir = Dir.RIGHT;             break;
			case Dir.HORIZONTAL:        retDir = Dir.VERTICAL;          break;
			case Dir.VERTICAL:  retDir = Dir.HORIZONTAL;        break;
		}
		return retDir;
	}
	
	public static int[] RemovePossibility(int[] values, int exception)
	{
		// The result is one element shorter, so exception must appear exactly once: if absent,
		// writing past the end throws IndexOutOfRangeException; if repeated, the last slots stay
		// 0. An empty input throws OverflowException on the length -1 array.
		int[] newValues = new int[values.Length - 1];
		int j = 0;
		for(int i = 0; i < values.Length; i++) {
			if(values[i] != exception) {
				newValues[j++] = values[i];
			}
		}
		return newValues;
	}
	
	public static int GetEnumSize(System.Type enumType)
	{
		// An enum type's public static fields are its named members, so aliases sharing a value
		// each count; a non-enum type gives -1.
		if( enumType.BaseType == typeof(System.Enum) ) {
			return enumType.GetFields(System.Reflection.BindingFlags.Static | 
			                          System.Reflection.BindingFlags.Public).Length;
		}
		return -1;
	}
	
	//-------------------------------------------
	// Vector Util
	//-------------------------------------------	
	
	//---------------------------------------------------
	// Returns the passed 2d vector with its magnitude set
	// to an approximation of 1. returns it unchanged if it
	// is the NULL vector
	//--------------------------------------------------
	public static UnityEngine.Vector2 Normalized(UnityEngine.Vector2 v)
	{
		float mag = v.magnitude;
		// A zero vector comes back as is rather than dividing by zero.
		if(mag != 0f) {
			v.x = v.x / mag;
			v.y = v.y / mag;
		}
		return v;
	}

	//--------------------------------------------------
	// Applies MOVE(position, velocity) = position + normalize(target - position) * velocity
	//     without moving past the target
	//--------------------------------------------------
	public static UnityEngine.Vector2 Move(UnityEngine.Vector2 position, UnityEngine.Vector2 target, float velocity)
	{
		UnityEngine.Vector2 direction = UnityEngine.Vector2.zero;
		if(position != target) {
			direction = target - position;
			float distance = direction.magnitude;
			direction = Util.Normalized(direction);
			// The step is capped at the remaining distance so the result lands on target instead
			// of passing it; from (0,0) to (3,4), distance 5, velocity 2 gives (1.2,1.6) and
			// velocity 10 gives (3,4).
			if(distance >= velocity) {
				direction = direction * velocity;
			} else {
				direction = direction * distance;
			}
		}
		return position + direction;	
	}
	
	public static UnityEngine.Rect GetBoundedFrame(UnityEngine.Rect frame)
	{
		return frame;
	}
	
	public static string UnderscoreToSpace(string text)
	{
		return text.Replace("_", " ");
	}
		
	public static void Pause() {
		FTTime.timeScale = 0f;
	}
	
	//-------------------------------------------
	// Array Util
	//-------------------------------------------
	
	public static int[] FillArray(int[] array, int value)
	{
		for(int i = 0; i < array.Length; i++) {
			array[i] = value;
		}
		// Fills in place and returns the same array, so calls can be chained.
		return array;
	}
	
	public static float[] FillArray(float[] array, float value)
	{
		for(int i = 0; i < array.Length; i++) {
			array[i] = value;
		}
		return array;
	}
	
	public static bool[] FillArray(bool[] array, bool value)
	{
		for(int i = 0; i < array.Length; i++) {
			array[i] = value;
		}
		return array;
	}
	
	public static void ShuffleArray(int[] array)
	{
		int n = array.Length;
		for (int i = n - 1; i >= 0; i--) {
			// Fisher–Yates shuffle: the int Random.Range excludes its upper bound, so j falls in
			// 0..i and each slot swaps with itself or an earlier one; the i = 0 pass swaps index 0
			// with itself.
			int j = (int) UnityEngine.Mathf.Floor(UnityEngine.Random.Range(0, i + 1));
			int t = array[j];
			array[j] = array[i];
			array[i] = t;
		}
	}
	
	public static int[] CreateRandomIntArray(int len)
	{
		int[] array = new int[len];
		for (int i = 0; i < len; i++) {
			// Seeding 0..len-1 before shuffling gives a random permutation of those indices.
			array[i] = i;
		}
		Util.ShuffleArray(array);
		return array;
	}
	
	//---------------------------------------------------------------------------
	// Debug Methods
	//---------------------------------------------------------------------------
	
	public static void Print()
	{
		UnityEngine.Debug.Log(ToString());
	}

	public static string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(": ");
		return sb.ToString();
	}
	
}
