/*
 * A cloud image that drifts left each frame while game time runs, and tells its Listener once its
 * right edge has passed the left side of the screen. Scroll moves it vertically and wraps it
 * between top and bottom.
 */
using System.Text;
using UnityEngine;

public class CloudView : GUIView
{
	public const float		SPEED						= 5.5f;


	public interface Listener {void CloudGone (CloudView cloud);}



	public Listener m_listener;
	
	public CloudType type;
	public int layer;
	public int spot;
	public ImageView image;


	public CloudView () : this(CloudType.DEBUG,0,0,null,Const.VECTOR_ONE,Const.VECTOR_ZERO,null) {}
	public CloudView (CloudType _type, int _layer, int _spot, GUIImage _image, Vector2 _scale, Vector2 _origin, Listener _listener)
	{
		type	= _type;
		layer  = _layer;
		spot   = _spot;
		image = new ImageView(_image);
		Scale = _scale;

		// FRAME
		Rect frame = new Rect(_origin.x, _origin.y, image.Width, image.Height);
		Frame  = frame;
		Scale  = _scale;

		// LISTENER
		m_listener = _listener;

		// SUBVIEWS
		AddSubview(image);
	}



	private void NotifyListener ()
	{
		if (m_listener != null) m_listener.CloudGone(this);
	}



	protected override void Update ()
	{
		if (FTTime.timeScale != 0)
		{
			// Bigger clouds move faster: at ScaleX 2 the cloud shifts 11 units per frame, at 0.5
			// only 2.75.
			X -= SPEED * ScaleX;
			// Width is multiplied only for scales above 1, so a smaller cloud counts as gone once
			// X falls below minus its unscaled width.
			if (X + Width * (ScaleX > 1? ScaleX : 1) < 0) NotifyListener();
		}
	}

	public void Scroll (float speed)
	{
		Y += speed * ScaleY;
		// Past SCREEN_H the cloud reappears one scaled height above 0; once it is fully above 0 it
		// reappears at SCREEN_H.
		if (Y > Const.SCREEN_H) Y = -Height * (ScaleY > 1? ScaleY : 1);
		else if (Y + Height * (ScaleY > 1? ScaleY : 1) < 0) Y = Const.SCREEN_H;
	}
	
	
	public void Print () {Debug.Log(ToString());}
	public override string ToString ()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(GetType().ToString());
		builder.Append(", Type: ");
		builder.Append(type);
		builder.Append(", Frame: ");
		builder.Append(Frame);
		builder.Append(", Scale: ");
		builder.Append(Scale);
		builder.Append(", Layer: ");
		builder.Append(layer);
		builder.Append(", Spot: ");
		builder.Append(spot);
		
		return builder.ToString();
	}
}
