/// <summary>
/// Kinds of reward: none, XP, an animal, badge, power-up, zone piece or mode.
/// </summary>
public enum RewardType {
	NONE,
	XP,
	ANIMAL,
	BADGE,
	POWERUP,
	ZONE_PIECE,
	MODE
}
