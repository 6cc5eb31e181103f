using UnityEngine;

public partial class GUIImage
{
	/// <summary>
	/// The whole texture, at its pixel size.
	/// </summary>
	public GUIImage(Texture texture) : this(texture.name, texture, 0f, 1f, 0f, 1f, texture.width, texture.height)
	{
	}
}
