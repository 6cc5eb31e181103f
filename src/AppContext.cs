/// <summary>
/// Game contexts a GameState can hold. DEBUG means no transition is pending.
/// </summary>
public enum AppContext {
	TITLE,
	LOGO,
	SKY,
	PLAY,
	PAUSE,
	ERROR,
	PARENTAL_GATE,
	DEBUG
}
