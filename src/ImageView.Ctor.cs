using UnityEngine;

public partial class ImageView
{
    /// <summary>
    /// The frame takes the image's size.
    /// </summary>
    public ImageView(GUIImage image)
        : this(new Rect(0f, 0f, 0f, 0f))
    {
        Image = image;
    }

    public ImageView(Vector2 size)
        : this(new Rect(0f, 0f, size.x, size.y))
    {
    }
}
