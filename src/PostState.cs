/// <summary>
/// States of a post: default, pressed, growing or EXTRA_EAT.
/// </summary>
public enum PostState {
	DEFAULT,
	PRESSED,
	GROWING,
	EXTRA_EAT
}
