/*
 * Displays text in a font, anchored within its frame. Setters that change layout inputs only mark
 * the view dirty. Sync, called from Render or when FitWidthToText changes, fills zero frame
 * dimensions from the font and text and splits the text into lines with
 * GUIStringDrawing.LineBreak. Render then places the cached lines by the anchor flags and draws
 * each one as a translated string.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LabelView : GUIView
{
    protected string m_text;
    protected GUIFont m_font;
    protected GUIAnchor m_text_anchor;
    protected GUILineBreakMode m_mode_linebreak;
    protected bool m_dirty;
    protected string[] m_render_lines;
    protected bool m_fit_width_to_text;
    
    public LabelView()
    {
        m_text = string.Empty;
        m_font = null;
        m_text_anchor = GUIAnchor.TopLeft;
        // This is the default line-break mode, and also the mode WordWrap = false falls back to.
        m_mode_linebreak = GUILineBreakMode.MiddleTruncation;
        m_dirty = false;
        m_render_lines = null;
    }

    public LabelView(string text)
        : this()
    {
        m_text = text;
        m_fit_width_to_text = false;
    }
    
    public LabelView(Rect frame)
        : this()
    {
        Frame = frame;
        m_fit_width_to_text = false;
    }
    
    public LabelView(Rect frame, string text)
        : this(frame)
    {
        Text = text;
        m_fit_width_to_text = false;
    }
    
    public LabelView(Rect frame, GUIFont font, string text)
        : this(frame)
    {
        Font = font;
        Text = text;
    }
    
    public LabelView(GUIFont font, string text)
        : this()
    {
        Font = font;
        Text = text;
        // The frame is sized up front to the single-line text width and the font's tile height, so
        // this label needs no explicit frame.
        m_frame.width = m_font.GetStringWidth(m_text);
        m_frame.height = m_font.TileHeight;
        m_dirty = true;
    }

    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            m_text = value;
            m_dirty = true;
        }
    }
    
    public GUIFont Font
    {
        get
        {
            return m_font;
        }
        set
        {
            m_font = value;
            m_dirty = true;
            // A zero height is filled from the font. This needs a non-null font, since LineHeight
            // is read.
            if(m_frame.height == 0f)
            {
                m_frame.height = m_font.LineHeight;
            }
        }
    }
    public Color TextColor
    {
        get
        {
            // The text color is stored as the view's Tint.
            return Tint;
        }
        set
        {
            Tint = value;
        }
    }
    
    public GUIAnchor TextAnchor
    {
        get
        {
            return m_text_anchor;
        }
        set
        {
            m_text_anchor = value;
        }
    }
    
    public TextAlignment TextAlignment
    {
        // Right is checked before HCenter here, while Render tests HCenter first. An anchor with a
        // single horizontal bit behaves the same in both.
        get
        {
            TextAlignment align = TextAlignment.Left;
            if((m_text_anchor & GUIAnchor.Right) != 0)
            {
                align = TextAlignment.Right;
            }
            else if((m_text_anchor & GUIAnchor.HCenter) != 0)
            {
                align = TextAlignment.Center;
            }
            return align;
        }
        set
        {
            // All horizontal bits are cleared first, so exactly one remains afterwards and the
            // vertical bits are untouched.
            m_text_anchor &= ~(GUIAnchor.Left | GUIAnchor.HCenter | GUIAnchor.Right);
            if(value == TextAlignment.Left)
            {
                m_text_anchor |= GUIAnchor.Left;
            }
            else if(value == TextAlignment.Center)
            {
                m_text_anchor |= GUIAnchor.HCenter;
            }
            else
            {
                m_text_anchor |= GUIAnchor.Right;
            }
        }
    }
    
    public GUILineBreakMode LineBreakMode
    {
        get
        {
            return m_mode_linebreak;
        }
        set
        {
            m_mode_linebreak = value;
            m_dirty = true;
        }
    }
    
    public bool WordWrap
    {
        get
        {
            return m_mode_linebreak == GUILineBreakMode.WordWrap;
        }
        set
        {
            if(value)
            {
                m_mode_linebreak = GUILineBreakMode.WordWrap;
            }
            else if(m_mode_linebreak == GUILineBreakMode.WordWrap)
            {
                m_mode_linebreak = GUILineBreakMode.MiddleTruncation;
            }
            m_dirty = true;
        }
    }
    
    public bool FitWidthToText
    {
        get
        {
            return m_fit_width_to_text;
        }
        set
        {
            m_fit_width_to_text = value;
            m_dirty = true;
            // Sync runs immediately, so the frame resizes as soon as fitting is switched on,
            // provided a font is set.
            Sync();
        }
    }
    
    public bool AutoSize
    {
        get
        {
            return FitWidthToText;
        }
        set
        {
            FitWidthToText = value;
        }
    }

    protected override void FrameChanged()
    {
        // Frame size feeds line breaking, so a new frame forces the lines to be recomputed on the
        // next render.
        m_dirty = true;
    }
    

    /// <summary>
    /// There is no per-frame work here. Layout is recomputed lazily in Render through Sync.
    /// </summary>
    protected override void Update()
    {
    }

    protected override void Render(Graphics2D g)
    {
        if(m_font == null)
        {
            return;
        }
        if(m_text == null)
        {
            return;
        }
        Sync();
        float x = 0f;
        float y = 0f;
        float tw = 0f;
        float th = 0f;
        
        y = 0f;
        // Block height is the line count times the font height. Example: frame height 100, font
        // height 20 and two lines give th 40, so Bottom puts y at 60 and VCenter at 30 before the
        // ascent is added.
        th = m_font.Height * m_render_lines.Length;

        if((m_text_anchor & GUIAnchor.Bottom) != 0)
        {
            y = m_frame.height - th;
        }
        else if((m_text_anchor & GUIAnchor.VCenter) != 0)
        {
            y = m_frame.height / 2f - th / 2f;
        }
        y += m_font.Ascent;
        y = (int)y;
        foreach(string line in m_render_lines)
        {
            x = 0f;
            tw = m_font.GetStringWidth(line);
            // Each line is aligned by its own width, so the lines of a wrapped block are centered
            // independently.
            if((m_text_anchor & GUIAnchor.HCenter) != 0)
            {
                x = m_frame.width / 2f - tw / 2f;
            }
            else if((m_text_anchor & GUIAnchor.Right) != 0)
            {
                x = m_frame.width - tw;
            }
            x = (int)x;
            g.Push();
            g.Translate(x, y);
            g.DrawString(m_font, line, 20f);
            g.Pop();
            // Lines advance by TileHeight.
            y += m_font.TileHeight;
        }
    }
    
    protected void Sync()
    {
        if(m_dirty && m_font != null)
        {
            float w, h;
            if(m_text == null)
            {
                m_text = string.Empty;
            }
            // In fit mode both dimensions are forced to one line of text. Otherwise only zero
            // dimensions are filled, and explicit sizes are left alone.
            if(m_fit_width_to_text || m_frame.height == 0f)
            {
                m_frame.height = m_font.LineHeight;
            }
            if(m_fit_width_to_text || m_frame.width == 0f)
            {
                m_frame.width = m_font.GetStringWidth(m_text);
            }
            w = m_frame.width;
            h = m_frame.height;
            // Line breaking uses the final frame size. Render reuses the result until something
            // marks the view dirty again.
            m_render_lines = GUIStringDrawing.LineBreak(m_mode_linebreak, m_font, w, h, m_text);
            m_dirty = false;
        }
    }
}
