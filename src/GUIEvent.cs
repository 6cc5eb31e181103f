/*
 * Holds one input event as a read-only record: its type, the target view and that view's window,
 * the pointer position in window coordinates, the same point converted into view coordinates, and
 * a movement delta. Both public constructors chain to a private one that sets type, view and
 * window first, so the window is ready for the coordinate conversion.
 */
using System;
using System.Text;
using UnityEngine;

public class GUIEvent
{
    private GUIEventType m_type;
    private GUIView m_view;
    private GUIWindow m_window;

    private Vector2 m_window_position = Vector2.zero;
    private Vector2 m_view_position = Vector2.zero;
    /// <summary>
    /// Stays zero for events built with the key overload, which takes no delta.
    /// </summary>
    private Vector2 m_delta = Vector2.zero;

    /// <summary>
    /// The view must be non-null because its window is read here; the window is always taken from
    /// the view, never passed separately.
    /// </summary>
    private GUIEvent(GUIEventType type, GUIView view)
    {
        m_type = type;
        m_view = view;
        m_window = view.Window;
    }

    public GUIEvent(GUIEventType type, GUIView view, Vector2 pos, KeyCode code, char character)
        : this(type, view)
    {
        m_window_position = pos;
        m_view_position = Window.ConvertPointToView(pos, View);
    }

    public GUIEvent(GUIEventType type, GUIView view, Vector2 pos, Vector2 delta)
        : this(type, view)
    {
        m_window_position = pos;
        m_view_position = Window.ConvertPointToView(pos, View);
        m_delta = delta;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("GUIEvent ");
        sb.Append("{");
        // Everything goes on one line, with each field preceded by a tab rather than a newline.
        sb.Append("\t           Type: " + Type);
        sb.Append("\tWindow Position: " + WindowPosition);
        sb.Append("\t  View Position: " + ViewPosition);
        sb.Append("\t          Delta: " + MouseDelta);
        sb.Append("}");
        return sb.ToString();
    }

    // Get info
    public GUIEventType Type
    {
        get
        {
            return m_type;
        }
    }

    public GUIWindow Window
    {
        get
        {
            return m_window;
        }
    }

    public GUIView View
    {
        get
        {
            return m_view;
        }
    }

    public Vector2 MouseDelta
    {
        get { return m_delta; }
    }

    public Vector2 WindowPosition
    {
        get
        {
            return m_window_position;
        }
    }

    public Vector2 ViewPosition
    {
        get
        {
            return m_view_position;
        }
    }

    public bool IsPointerEvent()
    {
        return false;
    }
}
