/// <summary>
/// Cloud images; SkyView loads one for every member but the last.
/// </summary>
public enum CloudType {
	DEBUG
}
