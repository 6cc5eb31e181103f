/// <summary>
/// Polarity; a food that starts shaking starts at POSITIVE.
/// </summary>
public enum Pol {
	DEFAULT,
	POSITIVE,
	NEGATIVE
}
