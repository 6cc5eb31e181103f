/*
 * Root view that links the tree to Unity mouse input and a Graphics2D target. ProcessEvents
 * samples the mouse, maps it into graphics coordinates, hit-tests the tree and queues press,
 * release, drag, enter and exit events for the pressed view; UpdateWindow then dispatches the
 * queue and runs UpdateTree, and RenderWindow draws. Events queued by ProcessEvents reach views
 * only at the next UpdateWindow.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIWindow : GUIView {
	Graphics2D m_graphics = null;

	Queue m_event_queue = new Queue();

	GUIView				m_view_key_head		=	null;
	GUIView				m_view_key_tail		=	null;

	GUIView				m_view_focus		=	null;
	GUIView				m_view_mouse		=	null;
	Vector2				m_mouse_pos			=	new Vector2();
	Vector2				m_mouse_down_pos	=	new Vector2();
	bool				m_can_drag			=	false;



	public GUIWindow(Graphics2D graphics) : base(0, 0, graphics.Width, graphics.Height) {
		m_graphics = graphics;
		// Being its own window lets AddSubview on the root pass this window down to attached
		// subtrees.
		m_window = this;
	}

	public void RenderWindow() {
		GUIView.s_rendertree_count = 0;
		RenderTree(m_graphics);
	}

	public void ProcessEvents() {

		Vector2 mpos = GetMousePosition();
		Vector2 delta = mpos - m_mouse_pos;

		GUIView test_mouse = GetViewForPoint(mpos);

		// A press starts only when nothing is focused; the pressed view then keeps receiving
		// events until release, even after the pointer leaves it.
		if (m_view_focus == null) {
			if (Input.GetMouseButton(0) && test_mouse != null) {
				m_can_drag = false;
				m_view_focus = test_mouse;
				m_mouse_down_pos = mpos;
				m_event_queue.Enqueue(new GUIEvent(GUIEventType.MouseDown, m_view_focus, mpos, delta));
			}
		}
		else {
			if (!Input.GetMouseButton(0)) {
				m_event_queue.Enqueue(new GUIEvent(GUIEventType.MouseUp, m_view_focus, mpos, delta));
				m_view_focus = null;
			}
			else {
				if (delta != Vector2.zero) {
					// Dragging switches on once Vector2Aux.Magnitude of the offset from the press
					// point exceeds 10 and stays on until the next press.
					if (!m_can_drag && Vector2Aux.Magnitude(mpos - m_mouse_down_pos) > 10) {
						m_can_drag = true;
					}

					if (m_can_drag) {
						m_event_queue.Enqueue(new GUIEvent(GUIEventType.MouseDragged, m_view_focus, mpos, delta));
					}

					// Enter and exit are reported only for the pressed view, and only while the
					// button is held and the pointer moves.
					if (m_view_mouse != test_mouse) {
						if (m_view_mouse == m_view_focus) {
							m_event_queue.Enqueue(new GUIEvent(GUIEventType.MouseExit, m_view_mouse, mpos, delta));
						}

						if (test_mouse == m_view_focus) {
							m_event_queue.Enqueue(new GUIEvent(GUIEventType.MouseEnter, test_mouse, mpos, delta));
						}
					}
				}
			}
		}

		m_mouse_pos = mpos;
		m_view_mouse = test_mouse;

	}

	public void UpdateWindow() {
		// process events
		while (m_event_queue.Count > 0) {
			GUIEvent e = (GUIEvent)m_event_queue.Dequeue();

			// Count is re-read each pass, so focus events that BecomeFocus queues during a
			// dispatch are delivered in the same loop.
			e.View.DispatchEvent(e);
		}

		UpdateTree();
	}

	public string PrintWindow() {
		return Print(0);
	}

	public void ResetFocus() {
		m_view_focus = null;
		m_view_mouse = null;
	}

	public void BecomeFocus(GUIView view) {
		// Focus moves only when some view already holds it and it differs from view; the old view
		// gets LostFocus, the new one GainedFocus.
		if (m_view_focus != null && m_view_focus != view) {
			m_event_queue.Enqueue(new GUIEvent(GUIEventType.LostFocus, m_view_focus, m_mouse_pos, Vector2.zero));	
			m_view_focus = view;
			m_event_queue.Enqueue(new GUIEvent(GUIEventType.GainedFocus, m_view_focus, m_mouse_pos, Vector2.zero));	
		}
	}

	public void SetKeyListener(GUIView view) {
		throw new Exception("SetKetListener is not supported on mobile platforms");
	}

	public Vector2 ScreenToGraphics(Vector2 pnt) {
		pnt.x = ((pnt.x / ScreenWidth) * m_graphics.Width);
		pnt.y = ((pnt.y / ScreenHeight) * m_graphics.Height);

		return pnt;
	}

	public Vector2 GetMousePosition() { 

		Vector2 touch_pos = Input.mousePosition;

		Vector2 mpos = Vector2.zero;
		mpos.x = ((touch_pos.x / ScreenWidth) * m_graphics.Width);
		// Unity counts mouse y up from the bottom, so y is flipped: screen height 1000, graphics
		// height 500 and mouse y 800 give 100.
		mpos.y = (((Screen.height - touch_pos.y) / ScreenHeight) * m_graphics.Height);

		return mpos;

	}
	public override string ToString() {
		return "GUIWindow";
	}


	public int NumViews() {
		return TreeNumViews(0);
	}

	public static float ScreenWidth {
		get {
			return Screen.width;
		}
	}

	public static float ScreenHeight {
		get {
			return Screen.height;
		}
	}

	void KeyNodeProcessor(GUIView node) {
		// Only leaf views that accept keys join, appended in depth-first order.
		if (node.IsKeyResponder && node.Subviews.Count == 0) {
			if (m_view_key_head == null) {
				m_view_key_head = node;
				m_view_key_tail = node;
			}
			else {
				node.PrevKeyResponder = m_view_key_tail;
				m_view_key_tail.NextKeyResponder = node;
				m_view_key_tail = node;
			}
		}
	}

	void BuildKeyNodeList() {
		m_view_key_head = null;
		DepthSearchTree(new DepthSearchDelegate(KeyNodeProcessor));

		if (m_view_key_head == null) { return; }

		// Linking tail back to head closes the ring, so stepping past the last responder wraps to
		// the first.
		m_view_key_head.PrevKeyResponder = m_view_key_tail;
		m_view_key_tail.NextKeyResponder = m_view_key_head;
	}

}
