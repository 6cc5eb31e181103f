/// <summary>
/// Foods parallel to AnimalType: each animal's food has the animal's value.
/// </summary>
public enum FoodType {
	BONE,
	FISH,
	CARROT,
	CHEESE,
	CRACKER,
	MEAT,
	PEANUT,
	BANANA,
	BEETLE,
	SHRIMP,
	LOG,
	CHICKENLEG,
	SALMON,
	ACORN,
	FERN,
	POWERUP,
	DEBUG
}
