/*
 * Assembles a full-screen root view holding a SkyBGView, exposed through View. It also builds a
 * separate crate view showing the closed-box image, while Update does nothing.
 */
using UnityEngine;

public class SkyViewController
{
	private GUIView 	m_view_root;
	private SkyBGView 	m_view_bg;

	private GUIView 	m_view_crate;
	private ImageView 	m_image_crate;

	public  int 		step;
	public	float		time;
	public	float		crate_time;
	public	float		crate_time_b;

	public void Update()
	{

	}

	public SkyViewController()
	{
		m_view_root 	= new GUIView();	
		m_view_root.Frame 	= new Rect(0.0f, 0.0f, Const.SCREEN_W, Const.SCREEN_H);

		m_view_bg 		= new SkyBGView();
		m_view_bg.Frame = new Rect(0.0f, 0.0f, Const.SCREEN_W, Const.SCREEN_H);
		m_view_root.AddSubview(m_view_bg);

		m_view_crate		= new GUIView();
		m_image_crate 		= new ImageView();
		m_image_crate.Image = GUIImage.Load("image.box_closed");
		m_view_crate.AddSubview(m_image_crate);
	}

	public GUIView View
	{
		get
		{
			return m_view_root;
		}
	}

	/// <summary>
	/// Alternates between 1.05 by 0.95 and 0.95 by 1.05 scale at 0.1 s per step and requeues
	/// itself, looping until cancelled. The slow version below uses 0.2 s steps.
	/// </summary>
	private void Tween_CrateSquishFast(Tweenable obj)
	{
		((GUIView) obj).Tweener.ForDuration(0.1f).Using(Interpolation.lerp).ScaleX(1.05f).ScaleY(0.95f).Tween();
		((GUIView) obj).Tweener.ForDuration(0.1f).Using(Interpolation.lerp).ScaleX(0.95f).ScaleY(1.05f).Tween(Tween_CrateSquishFast);
	}

	private void Tween_CrateSquishSlow(Tweenable obj)
	{
		((GUIView) obj).Tweener.ForDuration(0.2f).Using(Interpolation.lerp).ScaleX(1.05f).ScaleY(0.95f).Tween();
		((GUIView) obj).Tweener.ForDuration(0.2f).Using(Interpolation.lerp).ScaleX(0.95f).ScaleY(1.05f).Tween(Tween_CrateSquishSlow);
	}
}
