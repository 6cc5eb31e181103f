/// <summary>
/// Zones in ZoneModel's row order.
/// </summary>
public enum ZoneType {
	BACKYARD,
	SAFARI,
	TUNDRA,
	DEBUG
}
