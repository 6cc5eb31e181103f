/*
 * Maintains a tree of 2D views, each with a frame in its superview's coordinates, an ordered child
 * list and drawing state such as alpha, tint, scale, rotation, shear and a pivot. RenderTree draws
 * depth-first, bracketing each view between g.Push and g.Pop so its settings wrap its whole
 * subtree; UpdateTree likewise steps each view's tweener and Update. Later children draw on top
 * and are hit-tested first by GetViewForPoint. Mouse events enter through DispatchEvent and,
 * unless a subclass handler overrides them, bubble up through NextResponder. AddSubview hands an
 * owning GUIWindow down to newly attached descendants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIView : Tweenable {
	/// <summary>
	/// Incremented once per non-hidden view reached by RenderTree; GUIWindow.RenderWindow zeroes it
	/// first, so afterwards it holds that pass's count.
	/// </summary>
	public static int s_rendertree_count = 0;

	protected delegate void DepthSearchDelegate(GUIView node);

	string m_name = null;

	/// <summary>
	/// Origin is in the superview's coordinate space; the Frame, X, Y, Width, Height, Origin and
	/// Area setters call FrameChanged only when the value actually changes.
	/// </summary>
	protected Rect m_frame = new Rect(0, 0, 100, 100);

	GUIView m_parent = null;
	List<GUIView> m_children = null;

	/// <summary>
	/// Shared by an attached tree; AddSubview pushes it to new descendants through
	/// AssignWindowToTree, and GUIWindow sets its own to itself.
	/// </summary>
	protected GUIWindow m_window = null;


	float m_alpha = 1;
	Color m_bg_color = new Color(0, 0, 0, 0);
	Color m_tint = new Color(1, 1, 1, 1);
	bool m_clip_subviews = false;
	bool m_hidden = false;
	Vector2	 m_scale = new Vector2(1, 1);
	float m_angle = 0;


	bool m_keyboard_capable = false;			// if we can be key responders
	bool m_handles_events = true;				// if this view handles mouse events (like a button)

	/// <summary>
	/// Neighbours in the key responder ring that GUIWindow builds from leaf views marked
	/// IsKeyResponder.
	/// </summary>
	GUIView m_next_key_responder;
	GUIView m_prev_key_responder;

	IGTweener m_tweener;

	bool m_blocks_update = false;				// if this surface should block its parent from running its update routines

	GUIAnchor m_pivot_anchor;
	Vector2 m_pivot_offset;

	Vector2 m_shear;

	public GUIView(Rect frame) : this() {
		m_frame = frame;
	}

	public bool BlocksUpdate {
		get {
			return m_blocks_update;
		}
		set {
			m_blocks_update = value;
		}
	}

	public bool HandlesEvents {
		get {
			return m_handles_events;
		}
		set {
			m_handles_events = value;
		}
	}

	public IGTweener Tweener {
		get {
			return m_tweener;
		}
	}

	public Rect Frame {
		get {
			return m_frame;
		}
		set {
			if (m_frame != value) {
				m_frame = value;

				FrameChanged();
			}
		}
	}

	public float X {
		get {
			return m_frame.x;
		}
		set {
			if (m_frame.x != value) {
				m_frame.x = value;
				FrameChanged();
			}
		}
	}

	public float Y {
		get {
			return m_frame.y;
		}
		set {
			if (m_frame.y != value) {
				m_frame.y = value;
				FrameChanged();
			}
		}
	}

	public float Width {
		get {
			return m_frame.width;
		}
		set {
			if (m_frame.width != value) {
				m_frame.width = value;
				FrameChanged();
			}
		}
	}


	public float Height {
		get {
			return m_frame.height;
		}
		set {
			if (m_frame.height != value) {
				m_frame.height = value;
				FrameChanged();
			}
		}
	}


	public Vector2 Origin {
		get {
			Vector2 pnt = new Vector2(m_frame.x, m_frame.y);
			return pnt;
		}
		set {
			if (m_frame.x != value.x || m_frame.y != value.y) {
				m_frame.x = value.x;
				m_frame.y = value.y;
				FrameChanged();
			}
		}
	}

	public Vector2 Area {
		get {
			Vector2 pnt = new Vector2(m_frame.width, m_frame.height);
			return pnt;
		}
		set {
			if (m_frame.width != value.x || m_frame.height != value.y) {
				m_frame.width = value.x;
				m_frame.height = value.y;
				FrameChanged();
			}
		}
	}

	public Vector2 Center {
		get {
			Vector2 center = new Vector2(m_frame.x + m_frame.width / 2, m_frame.y + m_frame.height / 2);
			return center;
		}
		set {
			// Truncates to whole units and calls FrameChanged even when nothing moved: width 101
			// and center x 50 give 50 - 50.5 = -0.5, which truncates to 0.
			m_frame.x = (int)(value.x - m_frame.width / 2);
			m_frame.y = (int)(value.y - m_frame.height / 2);
			FrameChanged();
		}
	}

	public Vector2 GetOriginForCenter(Vector2 center) {
		// Computes the origin that would center the current size on the point, without truncation
		// and without moving the view.
		center.x = center.x - m_frame.width / 2;
		center.y = center.y - m_frame.height / 2;
		return center;
	}

	public void CenterOn(GUIView parent) {
		// Uses only the given view's size, so the result is in that view's local space: parent
		// width 200 and own width 50 give x = 75.
		m_frame.x = (int)((parent.m_frame.width - m_frame.width) / 2f);
		m_frame.y = (int)((parent.m_frame.height - m_frame.height) / 2f);
		FrameChanged();
	}


	/// <summary>
	/// Not called by the TweenSet methods or IGTweenable_SetProperty, which write m_frame directly.
	/// </summary>
	protected virtual void FrameChanged() { }

	public virtual void SubviewAdded(GUIView subview) { }
	public virtual void AddedToSuperview(GUIView superview) { }

	/// <summary>
	/// Called by AssignWindowToTree only when the window reference actually changes.
	/// </summary>
	protected virtual void AssignedToWindow(GUIWindow window) { }

	public GUIView Superview {
		get {
			return m_parent;
		}
	}

	public List<GUIView> Subviews {
		get {
			// Returns the list itself, so adding or removing through it skips parent links, window
			// assignment and the added hooks.
			return m_children;
		}
	}

	public GUIWindow Window {
		get {
			return m_window;
		}
	}

	public bool IsChildBehindChild(GUIView childA, GUIView childB) {
		// Earlier entries are drawn first, so true means childA comes before childB; false also
		// when neither is found.
		foreach (GUIView view in m_children) {
			if (view == childA) { return true; }
			if (view == childB) { return false; }
		}
		return false;
	}

	public void StretchToFitSubviews() {
		float w = Width;
		float h = Height;
		// Only grows the view: width 100 with a child at x 80 of width 50 becomes 130; a child
		// inside the bounds changes nothing.
		foreach (GUIView children in m_children) {
			float cw = children.Width + children.X;
			float ch = children.Height + children.Y;

			if (cw > w) { w = cw; }
			if (ch > h) { h = ch; }
		}
		Width = w;
		Height = h;
	}

	public GUIView AddSubview(GUIView view) {
		// Detaching first keeps a view under one parent; re-adding an existing child moves it to
		// the end, on top.
		view.RemoveFromSuperview();

		m_children.Add(view);
		view.m_parent = this;

		// Called on this view so the walk covers the whole subtree, including the new view and its
		// descendants.
		if (m_window != null) {
			AssignWindowToTree(m_window);
		}

		// The hooks run after the view is linked and has its window, so both can read Superview
		// and Window.
		SubviewAdded(view);
		view.AddedToSuperview(this);

		return view;
	}

	public void RemoveSubview(GUIView view) {
		// Calls no hook and leaves the removed view's window reference as it was.
		m_children.Remove(view);
		view.m_parent = null;
	}

	public void RemoveAllSubviews() {
		// Clears each child's parent link before dropping it; no hooks are called.
		while (m_children.Count > 0) {
			m_children[0].m_parent = null;
			m_children.RemoveAt(0);
		}
	}

	public void RemoveFromSuperview() {
		if (m_parent != null) {
			m_parent.RemoveSubview(this);
		}
	}

	public void SendSubviewToFront(GUIView view) {
		// Remove returns false for a non-child, so nothing is appended in that case.
		if (m_children.Remove(view)) {
			m_children.Add(view);
		}
	}

	public void SendSubviewToBack(GUIView view) {
		if (m_children.Remove(view)) {
			m_children.Insert(0, view);
		}
	}

	/// <summary>
	/// The index of subview is found after AddSubview: if view is already a child placed before
	/// subview, moving it shifts subview down one.
	/// </summary>
	public void AddSubviewAboveSubview(GUIView view, GUIView subview) {
		// Throws before touching the tree, so view keeps its old superview when subview is not a
		// child here.
		if (FindChildIndex(subview) < 0) {
			throw new Exception("Given subview is not a child of this GUIView.");
		}

		AddSubview(view);
		// AddSubview appended view at the end; it is taken out so it can be reinserted right after
		// subview.
		m_children.Remove(view);
		m_children.Insert(FindChildIndex(subview) + 1, view);
	}

	public void AddSubviewBelowSubview(GUIView view, GUIView subview) {
		if (FindChildIndex(subview) < 0) {
			throw new Exception("Given subview is not a child of this GUIView.");
		}

		AddSubview(view);
		m_children.Remove(view);
		// Inserting at subview's own index moves subview up one slot, leaving view just below it.
		m_children.Insert(FindChildIndex(subview), view);
	}

	public GUIView ReplaceSubviewWithSubview(GUIView subview, GUIView new_view) {
		// new_view first takes the slot just above subview, so after subview leaves it occupies
		// the old draw position.
		AddSubviewAboveSubview(new_view, subview);
		subview.RemoveFromSuperview();
		return new_view;
	}

	public Vector2 ConvertPointToView(Vector2 pnt, GUIView view) {
		// A null view means screen space; pnt is in this view's local coordinates and no scale or
		// rotation is applied.
		if (view == null) {
			return GetScreenPosition() + pnt;
		}
		return GetScreenPosition() + pnt - view.GetScreenPosition();
	}

	public Vector2 ConvertPointFromView(Vector2 pnt, GUIView view) {
		// Inverse of ConvertPointToView: the result is in this view's local coordinates.
		if (view == null) { return pnt - GetScreenPosition(); }
		return view.GetScreenPosition() + pnt - GetScreenPosition();
	}

	public Rect ConvertRectToGUIView(Rect rect, GUIView view) {
		if (view == null) {
			// Only the origin is converted; width and height are copied unchanged.
			Vector2 pt = GetScreenPosition() + new Vector2(rect.x, rect.y);
			Rect r = new Rect(pt.x, pt.y, rect.width, rect.height);
			return r;
		}
		Vector2 pnt = new Vector2(rect.x, rect.y);
		pnt = GetScreenPosition() + pnt - view.GetScreenPosition();
		Rect rr = new Rect(pnt.x, pnt.y, rect.width, rect.height);
		return rr;
	}

	public Rect ConvertRectFromGUIView(Rect rect, GUIView view) {
		Vector2 pnt = new Vector2(rect.x, rect.y);
		pnt = ConvertPointFromView(pnt, view);
		Rect rr = new Rect(pnt.x, pnt.y, rect.width, rect.height);
		return rr;
	}

	/// <summary>
	/// point is in the superview's coordinates; returns the front-most descendant under it, or this
	/// view when no child claims it.
	/// </summary>
	protected GUIView GetViewForPoint(Vector2 point) {

		// A hidden view or one with HandlesEvents off returns null for its whole subtree, so its
		// children never receive hits.
		if (!m_handles_events) { return null; } 

		if (m_hidden) { return null; }

		if (!PointInGUIView(point)) { return null; }

		// Shift into local coordinates, which is the superview space the children's frames use.
		point -= new Vector2(m_frame.x, m_frame.y);

		int sc = m_children.Count;
		// Walk back to front so the child drawn last, on top, wins overlapping hits.
		for (int i = sc-1; i >= 0; i--) {
			GUIView child = m_children[i];
			GUIView test = child.GetViewForPoint(point);
			if (test != null) {
				return test;
			}
		}
		return this;
	}

	protected virtual bool PointInGUIView(Vector2 point) {
		return m_frame.Contains(point);
	}

	public string Name {
		get {
			return m_name;
		}
		set {
			m_name = value;
		}
	}

	public GUIView Find(string name) {
		// Depth-first, parent before children, returning the first match in child order.
		if (m_name == name) { return this; }

		GUIView test = null;

		foreach (GUIView view in m_children) {
			if ((test = view.Find(name)) != null) {
				return test;
			}
		}

		return null;
	}


	public bool IsKeyResponder {
		get {
			return m_keyboard_capable;
		}
		set {
			m_keyboard_capable = value;
		}
	}

	public GUIView NextKeyResponder {
		get {
			return m_next_key_responder;
		}
		set {
			m_next_key_responder = value;
		}
	}

	public GUIView PrevKeyResponder {
		get {
			return m_prev_key_responder;
		}
		set {
			m_prev_key_responder = value;
		}
	}

	public void DispatchEvent(GUIEvent e) {
		// Runs before the handler so focus moves to the view receiving the press; a MouseDown that
		// bubbles up calls this again for each superview it reaches.
		if (e.Type == GUIEventType.MouseDown) {
			Window.BecomeFocus(this);
		}

		switch (e.Type) {
		case GUIEventType.MouseDown:
			MouseDown(e);
			break;
		case GUIEventType.MouseUp:
			MouseUp(e);
			break;
		case GUIEventType.MouseEnter:
			MouseEnter(e);
			break;
		case GUIEventType.MouseExit:
			MouseExit(e);
			break;
		case GUIEventType.MouseDragged:
			MouseDragged(e);
			break;
		case GUIEventType.LostFocus:
			LostFocus(e);
			break;
		case GUIEventType.GainedFocus:
			GainedFocus(e);
			break;
		}
	}

	/// <summary>
	/// Default mouse handlers pass the event here, so unhandled events climb until the root, which
	/// has no superview.
	/// </summary>
	protected void NextResponder(GUIEvent evt) {
		if (Superview != null) {
			Superview.DispatchEvent(evt);
		}
	}

	public virtual void MouseDown(GUIEvent evt) {
		NextResponder(evt);
	}

	public virtual void MouseUp(GUIEvent evt) {
		NextResponder(evt);
	}

	public virtual void MouseEnter(GUIEvent evt) {
		NextResponder(evt);
	}

	public virtual void MouseExit(GUIEvent evt) {
		NextResponder(evt);
	}

	public virtual void MouseDragged(GUIEvent evt) {
		NextResponder(evt);
	}

	/// <summary>
	/// Focus events stop at the view they were sent to, unlike the mouse handlers above.
	/// </summary>
	public virtual void LostFocus(GUIEvent evt) { }


	public virtual void GainedFocus(GUIEvent evt) { }


	public float Alpha {
		get {
			return m_alpha;
		}
		set {
			m_alpha = value;
		}
	}

	public Color BGColor {
		get {
			return m_bg_color;
		}
		set {
			m_bg_color = value;
		}
	}

	public bool ClipSubviews {
		get {
			return m_clip_subviews;
		}
		set {
			m_clip_subviews = value;
		}
	}

	public bool Hidden {
		get {
			return m_hidden;
		}
		set {
			m_hidden = value;
		}
	}

	public Vector2 Scale {
		get {
			return m_scale;
		}
		set {
			m_scale = value;
		}
	}

	public float ScaleX {
		get {
			return m_scale.x;
		}
		set {
			m_scale.x = value;
		}
	}

	public float ScaleY {
		get {
			return m_scale.y;
		}
		set {
			m_scale.y = value;
		}
	}

	public Color Tint {
		get {
			return m_tint;
		}
		set {
			m_tint = value;
		}
	}

	public float Angle {
		get {
			return m_angle;
		}
		set {
			m_angle = value;
		}
	}

	public void SetScale(float s) {
		m_scale.x = s;
		m_scale.y = s;
	}

	public GUIAnchor PivotAnchor {
		get { 
			return m_pivot_anchor;
		}
		set {
			m_pivot_anchor = value;
		}
	}

	public Vector2 PivotOffset {
		get { 
			return m_pivot_offset;
		}
		set {
			m_pivot_offset = value;
		}
	}

	public Vector2 Shear {
		get { 
			return m_shear;
		}
		set {
			m_shear = value;
		}
	}

	public float ShearX {
		get {
			return m_shear.x;
		}
		set {
			m_shear.x = value;
		}
	}

	public float ShearY {
		get {
			return m_shear.y;
		}
		set {
			m_shear.y = value;
		}
	}

	/// <summary>
	/// A hidden view skips itself and its whole subtree; all pushes below are matched by pops
	/// before returning.
	/// </summary>
	protected void RenderTree(Graphics2D g) {
		if (m_hidden) { return; }

		s_rendertree_count++;
		// Calculate the pivot center for this view
		Vector2 pivot = new Vector2(0, 0);

		// HCenter takes precedence over Right, and VCenter over Bottom; with no flags the pivot is
		// the top-left corner.
		if ((m_pivot_anchor & GUIAnchor.HCenter) != 0) {
			pivot.x = m_frame.width / 2;
		}
		else if ((m_pivot_anchor & GUIAnchor.Right) != 0) {
			pivot.x = m_frame.width;
		}

		if ((m_pivot_anchor & GUIAnchor.VCenter) != 0) {
			pivot.y = m_frame.height / 2;
		}
		else if ((m_pivot_anchor & GUIAnchor.Bottom) != 0) {
			pivot.y = m_frame.height;
		}

		// The offset is applied after the anchor, so it is relative to the anchored point.
		pivot += m_pivot_offset;

		g.Push();
		g.Translate(new Vector2(m_frame.x, m_frame.y));

		// The offset pivot * (1 - scale) keeps the pivot fixed: pivot 50 with scale 2 gives -50,
		// and -50 + 50 * 2 = 50.
		float ox = pivot.x * (1 - m_scale.x);
		float oy = pivot.y * (1 - m_scale.y);
		g.Translate(new Vector2(ox, oy));
		g.Scale(m_scale.x, m_scale.y);


		// Rotation and, below, shear are each bracketed by translations to the pivot and back so
		// they turn around it.
		g.Translate(pivot.x, pivot.y);
		g.Rotate(m_angle);
		g.Translate(-pivot.x, -pivot.y);

		g.Translate(pivot.x, pivot.y);
		g.Shear(m_shear.x, m_shear.y);
		g.Translate(-pivot.x, -pivot.y);



		if (m_clip_subviews) {
			// The clip rectangle is in local coordinates, set after the transforms so it follows
			// them.
			g.SetClip(new Rect(0, 0, m_frame.width, m_frame.height));
		}

		// Applied inside this view's push, so the children drawn below inherit it.
		g.MultAlpha(m_alpha);

		// A fully transparent background is skipped; its own push keeps its color and alpha from
		// reaching Render or the children.
		if (m_bg_color.a > 0) {
			g.Push();
			g.SetColor(m_bg_color.r, m_bg_color.g, m_bg_color.b);
			g.MultAlpha(m_bg_color.a);
			g.DrawRect(new Rect(0, 0, m_frame.width, m_frame.height));
			g.Pop();
		}

		// set the tint color
		g.MultColor(new Color(m_tint.r, m_tint.g, m_tint.b, 1));

		g.Push();
		Render(g);
		g.Pop();

		// Children draw after Render and before LateRender, inside this view's transform, clip,
		// alpha and tint.
		foreach (GUIView view in m_children) {
			view.RenderTree(g);
		}

		g.Push();
		LateRender(g);
		g.Pop();

		g.Pop();
	}

	protected virtual void Render(Graphics2D g) { }
	protected virtual void LateRender(Graphics2D g) { }

	protected void UpdateTree() {
		// A hidden or blocking view stops its tweener, its Update and every descendant.
		if (m_hidden || m_blocks_update) { return; }

		// The tweener advances before Update, so Update sees values already stepped for this
		// frame.
		m_tweener.Update(FTTime.deltaTime);

		Update();

		// Count is read on each pass, so the loop sees children added or removed during a child's
		// update.
		for (int i = 0; i < m_children.Count; i++) {
			m_children[i].UpdateTree();
		}

	}

	protected virtual void Update() { }

	public void IGTweenable_SetProperty(int type, float val) {
		// Integer codes select which field a tween writes; it must match the getter below, and
		// unlisted codes are ignored.
		switch (type) {
		case 3: m_frame.x = val; break;
		case 4: m_frame.y = val; break;
		case 5: m_frame.width = val; break;
		case 6: m_frame.height = val; break;
		case 8: m_scale.x = val; break;
		case 9: m_scale.y = val; break;
		case 12: m_angle = val; break;
		case 10: m_shear.x = val; break;
		case 11: m_shear.y = val; break;
		case 13: m_tint.r = val; break;
		case 14: m_tint.g = val; break;
		case 15: m_tint.b = val; break;
		case 16: m_tint.a = val; break;
		case 7: m_alpha = val; break;
		}
	}

	public float IGTweenable_GetProperty(int type) {
		// Unlisted codes read as 0.
		float val = 0;
		switch (type) {
		case 3: val = m_frame.x; break;
		case 4: val = m_frame.y; break;
		case 5: val = m_frame.width; break;
		case 6: val = m_frame.height; break;
		case 8: val = m_scale.x; break;
		case 9: val = m_scale.y; break;
		case 12: val = m_angle; break;
		case 10: val = m_shear.x; break;
		case 11: val = m_shear.y; break;
		case 13: val = m_tint.r; break;
		case 14: val = m_tint.g; break;
		case 15: val = m_tint.b; break;
		case 16: val = m_tint.a; break;
		case 7: val = m_alpha; break;

		}
		return val;
	}

	public void TweenSetX(float x) { 
		// Like the other TweenSet methods this skips FrameChanged.
		m_frame.x = x;
	}

	public float TweenGetX() { 
		return m_frame.x;
	}


	public void TweenSetY(float y) { 
		m_frame.y = y;
	}

	public float TweenGetY() { 
		return m_frame.y;
	}


	/// <summary>
	/// Z is not stored; setting it does nothing and reading it gives 0.
	/// </summary>
	public void TweenSetZ(float z) { 

	}

	public float TweenGetZ() { 
		return 0;
	}


	public void TweenSetW(float sz) { 
		m_frame.width = sz;
	}

	public float TweenGetW() { 
		return m_frame.width;
	}


	public void TweenSetH(float sz) { 
		m_frame.height = sz;
	}

	public float TweenGetH() { 
		return m_frame.height;
	}


	public void TweenSetScaleX(float sx) { 
		m_scale.x = sx;
	}

	public float TweenGetScaleX() { 
		return m_scale.x;
	}


	public void TweenSetScaleY(float sy) { 
		m_scale.y = sy;
	}

	public float TweenGetScaleY() { 
		return m_scale.y;
	}


	public void TweenSetAngle(float angle) { 
		m_angle = angle;
	}

	public float TweenGetAngle() { 
		return m_angle;
	}


	public void TweenSetShearX(float shx) { 
		m_shear.x = shx;
	}

	public float TweenGetShearX() { 
		return m_shear.x;
	}


	public void TweenSetShearY(float shy) { 
		m_shear.y = shy;
	}

	public float TweenGetShearY() { 
		return m_shear.y;
	}


	public void TweenSetR(float r) { 
		m_tint.r = r;
	}

	public void TweenSetG(float g) { 
		m_tint.g = g;
	}

	public void TweenSetB(float b) { 
		m_tint.b = b;
	}

	public void TweenSetA(float a) { 
		m_tint.a = a;
	}

	public float TweenGetR() { 
		return m_tint.r;
	}

	public float TweenGetG() { 
		return m_tint.g;
	}

	public float TweenGetB() { 
		return m_tint.b;
	}

	public float TweenGetA() { 
		return m_tint.a;
	}


	public void TweenSetAlpha(float alpha) { 
		m_alpha = alpha;
	}

	public float TweenGetAlpha() { 
		return m_alpha;
	}

	/// <summary>
	/// Sums frame origins from this view upward, skipping the root: a view at (10,5) inside one at
	/// (20,20) under the root returns (30,25).
	/// </summary>
	public Vector2 GetScreenPosition() {
		GUIView view = this;
		Vector2 pt = Vector2.zero;
		while (view.m_parent != null) {
			pt.x += view.m_frame.x;
			pt.y += view.m_frame.y;
			view = view.m_parent;
		}
		return pt;
	}

	/// <summary>
	/// Returns -1 when child is not in the list.
	/// </summary>
	int FindChildIndex(GUIView child) {
		int sc = m_children.Count;
		for (int i = 0; i < sc; i++) {
			if (m_children[i] == child) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The recursion continues even when this view already had the window, so deeper views that
	/// differ still get updated.
	/// </summary>
	void AssignWindowToTree(GUIWindow window) {
		if (window != m_window) {
			m_window = window;
			AssignedToWindow(window);
		}
		foreach (GUIView view in m_children) {
			view.AssignWindowToTree(window);
		}
	}

	/// <summary>
	/// One line per view, indented by one tab per depth, built from ToString.
	/// </summary>
	public string Print(int depth) { 
		string str = "";
		for (int i = 0; i < depth; i++) {
			str += "\t";
		}
		str += this;
		str += "\n";

		foreach (GUIView view in m_children) {
			str += view.Print(depth+1);
		}

		return str;
	}


	public int TreeNumViews(int count) {
		// Adds itself to the passed count: a view with two leaf children returns 3 when given 0.
		count++;
		foreach (GUIView view in m_children) {
			count += view.TreeNumViews(0);
		}

		return count;
	}


	/// <summary>
	/// Visits this view before its children, in child-list order.
	/// </summary>
	protected void DepthSearchTree(DepthSearchDelegate callback_func) {
		callback_func(this);

		foreach (GUIView view in m_children) {
			view.DepthSearchTree(callback_func);
		}
	}

	public override string ToString() {
		return GetType().ToString() + " @ " + m_frame;
	}

}
