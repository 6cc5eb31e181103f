/// <summary>
/// An object whose numbered float properties an IGTweener animates.
/// </summary>
public interface Tweenable {
	void IGTweenable_SetProperty(int type, float val);
	float IGTweenable_GetProperty(int type);
}
