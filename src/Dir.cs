/// <summary>
/// The four directions clockwise from UP, then the non-directions.
/// </summary>
public enum Dir {
	UP,
	RIGHT,
	DOWN,
	LEFT,
	NONE,
	HORIZONTAL,
	VERTICAL
}
