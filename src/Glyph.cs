/// <summary>
/// One character of a FontFile: its texture coordinates and its metrics.
/// </summary>
public class Glyph
{
	public int unicode_id;
	public float u0, u1, v0, v1;
	public float width, height, advance, offset_x, offset_y;
}
