/// <summary>
/// The kind of Win a subclass is.
/// </summary>
public enum WinType {
	GOALS,
	PAUSE,
	SOCIAL,
	SUMMARY
}
