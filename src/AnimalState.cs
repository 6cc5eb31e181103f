/// <summary>
/// States of an Animal's state machine, which a new animal enters as INVISIBLE.
/// </summary>
public enum AnimalState {
	INVISIBLE,
	MOVING,
	HOLD,
	EATING,
	GONE
}
