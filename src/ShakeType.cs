/// <summary>
/// Kinds of shake: the default one, or one for a bomb, mower or snowball.
/// </summary>
public enum ShakeType {
	DEFAULT,
	BOMB,
	MOWER,
	SNOWBALL
}
