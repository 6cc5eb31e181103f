/// <summary>
/// Badges in BadgeModel's row order; NONE and DEBUG follow them.
/// </summary>
public enum BadgeType {
	ROOKIE,
	JOKER,
	FINISHER,
	GOLDER,
	CLOCKER,
	ALCHEMIST,
	SHAPER,
	NONE,
	DEBUG
}
