/// <summary>
/// Power-ups in PowerupModel's row order. ALCHEMY, the Alchemist badge's power-up, is the blue potion.
/// </summary>
public enum PowerupType {
	MOWER,
	TORNADO,
	SNOWBALL,
	MASK,
	SHUFFLE,
	BOMB,
	RED_POTION,
	YELLOW_POTION,
	GREEN_POTION,
	PAUSE,
	BLUE_POTION,
	ALCHEMY = BLUE_POTION,
	DEBUG = BLUE_POTION + 1
}
