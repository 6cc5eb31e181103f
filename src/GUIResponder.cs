/*
 * Routes GUI events along a chain of responders that starts at one shared static first responder.
 * DispatchEvent offers the event to each responder in turn, following NextResponder, and stops at
 * the first handler that returns true. Events that no responder takes are dropped silently.
 * Subclasses take part by overriding the virtual handlers, which all default to false.
 */
using System;

public class GUIResponder
{
    /// <summary>
    /// While this is null, DispatchEvent returns without calling any handler.
    /// </summary>
    static GUIResponder s_first_responder;

    public static void DispatchEvent(GUIEvent evt)
    {
        GUIResponder nextResponder = s_first_responder;

        // Example: if the first responder's MouseDown returns false and the next one's returns
        // true, the second consumes it and the loop ends. The chain must end in null or the loop
        // never stops.
        while (nextResponder != null)
        {
            if (DispatchEventToEventMethod(evt, nextResponder))
            {
                return;
            }

            nextResponder = nextResponder.NextResponder();
        }
    }

    private static bool DispatchEventToEventMethod(GUIEvent e, GUIResponder responder)
    {
        // Only these five mouse types reach a handler; key, hover, scroll and move events fall
        // through as unhandled, so the walk continues.
        switch (e.Type)
        {
            case GUIEventType.MouseDown:
                return responder.MouseDown(e);
            case GUIEventType.MouseUp:
                return responder.MouseUp(e);
            case GUIEventType.MouseEnter:
                return responder.MouseEnter(e);
            case GUIEventType.MouseExit:
                return responder.MouseExit(e);
            case GUIEventType.MouseDragged:
                return responder.MouseDragged(e);
        }
        return false;
    }

    // -- Protected -------------------

    protected virtual GUIResponder NextResponder()
    {
        // Returning null ends the chain; subclasses override this to pass on events they decline.
        return null;
    }

    protected bool IsFirstResponder()
    {
        // Reference comparison against the shared static field.
        return (this == s_first_responder);
    }

    protected virtual bool CanBecomeFirstResponder()
    {
        // By default a responder refuses to become first responder but never blocks resigning.
        return false;
    }

    protected virtual bool BecomeFirstResponder()
    {
        return true;
    }

    protected virtual bool CanResignFirstResponder()
    {
        return true;
    }

    protected virtual bool ResignFirstResponder()
    {
        return true;
    }

    protected virtual bool MouseDown(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseUp(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseHoverOn(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseHoverOff(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseEnter(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseExit(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseScroll(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseDragged(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool MouseMoved(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool KeyDown(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool KeyUp(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool KeyHeld(GUIEvent evt)
    {
        return false;
    }

    protected virtual bool KeyTyped(GUIEvent evt)
    {
        return false;
    }
}
