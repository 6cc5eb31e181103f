/// <summary>
/// Alignment choices: NONE, three horizontal placements, then top and bottom.
/// </summary>
public enum Align {
	NONE,
	LEFT,
	CENTER,
	RIGHT,
	TOP,
	BOTTOM
}
