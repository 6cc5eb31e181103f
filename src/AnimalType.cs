/// <summary>
/// Animals in AnimalModel's row order; NONE and DEBUG come after the 15 rows.
/// </summary>
public enum AnimalType {
	DOG,
	CAT,
	RABBIT,
	MOUSE,
	PARROT,
	LION,
	ELEPHANT,
	MONKEY,
	WARTHOG,
	FLAMINGO,
	BEAVER,
	FOX,
	BEAR,
	SQUIRREL,
	RAM,
	NONE,
	DEBUG
}
