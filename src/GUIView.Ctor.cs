using System.Collections.Generic;
using UnityEngine;

public partial class GUIView
{
	public GUIView() {
		m_children = new List<GUIView>();
		m_tweener = new IGTweener(this);
		// A view starts with no size, so the first image set on it decides its size.
		m_frame = new Rect();
	}

	public GUIView(float x, float y, float width, float height) : this(new Rect(x, y, width, height)) {
	}

	public GUIView(Vector2 size) : this(new Rect(0, 0, size.x, size.y)) {
	}
}
