using UnityEngine;

/// <summary>
/// Curves that map t in 0..1 from a to b, for IGTweener.Using.
/// </summary>
public static class Interpolation
{
	public delegate float Delegate(float a, float b, float t);

	private const float BACK = 1.70158f;

	public static float linear(float a, float b, float t) { return a + (b - a) * t; }
	public static float lerp(float a, float b, float t) { return Mathf.Lerp(a, b, t); }
	public static float smoothStep(float a, float b, float t) { return Mathf.SmoothStep(a, b, t); }
	public static float easeInBack(float a, float b, float t) { return linear(a, b, t * t * ((BACK + 1f) * t - BACK)); }
	public static float easeOutBack(float a, float b, float t) { t -= 1f; return linear(a, b, t * t * ((BACK + 1f) * t + BACK) + 1f); }
	public static float easeInExpo(float a, float b, float t) { return linear(a, b, t <= 0f ? 0f : (float)System.Math.Pow(2f, 10f * (t - 1f))); }
	public static float easeOutExpo(float a, float b, float t) { return linear(a, b, t >= 1f ? 1f : 1f - (float)System.Math.Pow(2f, -10f * t)); }
	public static float easeInSine(float a, float b, float t) { return linear(a, b, 1f - Mathf.Cos(t * Mathf.PI / 2f)); }
	public static float easeOutSine(float a, float b, float t) { return linear(a, b, Mathf.Sin(t * Mathf.PI / 2f)); }
	public static float easeInQuad(float a, float b, float t) { return linear(a, b, t * t); }
	public static float easeOutQuart(float a, float b, float t) { t = 1f - t; return linear(a, b, 1f - t * t * t * t); }

	/// <summary>Falls to b and bounces on it, each bounce lower.</summary>
	public static float bounce(float a, float b, float t) {
		float f;
		if (t < 1f / 2.75f) {
			f = 7.5625f * t * t;
		} else if (t < 2f / 2.75f) {
			t -= 1.5f / 2.75f; f = 7.5625f * t * t + 0.75f;
		} else if (t < 2.5f / 2.75f) {
			t -= 2.25f / 2.75f; f = 7.5625f * t * t + 0.9375f;
		} else {
			t -= 2.625f / 2.75f; f = 7.5625f * t * t + 0.984375f;
		}
		return linear(a, b, f);
	}

	/// <summary>
	/// The point at t on the line from p0 to p1, raised by an arc on y that is height at its middle.
	/// </summary>
	public static Vector2 Parabolic(Vector2 p0, Vector2 p1, float height, float t) {
		Vector2 p = p0 + (p1 - p0) * t;
		p.y += height * 4f * t * (1f - t);
		return p;
	}
}
