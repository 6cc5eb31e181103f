/// <summary>
/// Game modes; SNACK_ATTACK is the only one.
/// </summary>
public enum GameMode {
	SNACK_ATTACK
}
