/*
 * Fills its frame with a rectangle whose four corners can have different colors, shaded between
 * them by Graphics2D.DrawShadedRect.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PrimitiveView : GUIView
{
    public Color color_top_left;
    public Color color_top_right;
    public Color color_bot_left;
    public Color color_bot_right;
    
    public PrimitiveView(Rect r)
    {
        Frame = r;
    }
    
    public PrimitiveView(Rect r, Color c)
    {
        Frame = r;
        SetColor(c);
    }
    
    public void SetColor(Color c)
    {
        color_top_left = c;
        color_top_right = c;
        color_bot_left = c;
        color_bot_right = c;
    }
    
    public void SetTopColor(Color c)
    {
        color_top_left = c;
        color_top_right = c;
    }
    
    public void SetBotColor(Color c)
    {
        color_bot_left = c;
        color_bot_right = c;
    }
    
    protected override void Render(Graphics2D g)
    {
        Color c;
        float a;
        c = g.Color;
        a = c.a;
        // Every corner's alpha is overwritten with the current graphics color's alpha before
        // drawing. Opacity therefore follows g.Color, and the stored corner colors keep that alpha
        // afterwards.
        color_bot_right.a = a;
        a = a;
        color_bot_left.a = a;
        a = a;
        color_top_right.a = a;
        color_top_left.a = a;
        // The rect is in view-local coordinates, starting at 0,0 with the frame's size.
        g.DrawShadedRect(new Rect(0, 0, m_frame.width, m_frame.height),
            color_top_left, color_top_right, color_bot_left, color_bot_right);
    }
}
