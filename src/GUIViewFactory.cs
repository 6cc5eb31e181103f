/// <summary>
/// Builds a tab-menu heading: a parent view placed at x, y holding the background image and a white
/// label centred at its top, with the parent then sized to the image.
/// </summary>
public static class GUIViewFactory
{
	public static GUIView CreateTabMenuHeading(string heading_text, float x, float y)
	{
		GUIView parent = new GUIView();
		parent.Frame = new UnityEngine.Rect(x, y, 0, 0);

		ImageView image_heading = new ImageView();
		image_heading.Origin = new UnityEngine.Vector2(0, 0);
		image_heading.Image = GUIImage.Load("image.tab_menu_heading_bg");
		parent.AddSubview(image_heading);
				
		LabelView label_text = new LabelView();
		// The label width stays 240 whatever size the image has.
		label_text.Frame = new UnityEngine.Rect(0, -1, 240, 0);
		label_text.Font = GUIFont.Load("font.floraless_stroked_64pt");
		label_text.TextAnchor = GUIAnchor.TopCenter;
		label_text.TextColor = UnityEngine.Color.white;
		label_text.Text = heading_text;
		parent.AddSubview(label_text);
		
		parent.Width = image_heading.Width;
		parent.Height = image_heading.Height;
		
		return parent;
	}
}
