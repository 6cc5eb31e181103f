/// <summary>
/// One row of db.platform: a device's screen size and the asset pack it uses.
/// </summary>
public class Platform
{
	public string name;
	public int width;
	public int height;
	public string asset_pack;
}
