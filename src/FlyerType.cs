/// <summary>
/// Kinds of FlyerView, which its constructor takes; DEBUG comes last.
/// </summary>
public enum FlyerType {
	DELIVERY,
	REWARD,
	SCORES,
	DEBUG
}
