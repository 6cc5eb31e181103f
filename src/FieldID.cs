/// <summary>
/// Tween property codes for IGTweener.FieldTo.
/// </summary>
public static class FieldID {
	public const int C_RED = IGTweener.PROPERTY_COLOR_R;
	public const int C_GREEN = IGTweener.PROPERTY_COLOR_G;
	public const int C_BLUE = IGTweener.PROPERTY_COLOR_B;
}
