/*
 * Draws a word-wrapped caption that belongs to a comment view, laying out each line itself from
 * the anchor flags. While the parent's state machine is IDLE, lines go through
 * Commentator_DrawString with a scale taken from how far the parent's timer has run; otherwise
 * they draw plainly.
 */
using UnityEngine;
using System;
using System.Text;

public class BouncerView : LabelView {
    public CommentView parent;
    
    public BouncerView() : this(null, Rect.zero, null) { }

    public BouncerView(CommentView _parent, Rect _frame, String _text) : base(_frame, _text) {
        parent = _parent;
        Font = GUIFont.Load("font.floraless_stroked_64pt");
        LineBreakMode = GUILineBreakMode.WordWrap;
        TextAnchor = GUIAnchor.Middle;
        // A parent priority of exactly 100000 draws the caption in amber; any other priority uses
        // the comment colour. Without a parent the comment colour is used.
        if (parent != null && parent.priority == 100000) {
            TextColor = Colours.AMBER;
        } else {
            TextColor = Colours.COMMENT;
        }
    }

    protected override void Render(Graphics2D g) {
        // Runs before the layout reads m_font and m_render_lines.
        Sync();
        
        float left = 0;
        float top = 0;
        float textWidth = 0;
        float textHeight = 0;

        top = 0;

        // Block height uses font Height, while each line advances by TileHeight. Example: two
        // lines of height 64 in a 200-high frame centre at top = 100 - 64 = 36.
        textHeight = m_font.Height * m_render_lines.Length;

        if ((m_text_anchor & GUIAnchor.Bottom) != 0) {
            top = m_frame.height - textHeight;
        } else if ((m_text_anchor & GUIAnchor.VCenter) != 0) {
            top = (m_frame.height / 2f) - (textHeight / 2f);
        }

        top = (int) top;
        
        foreach (string line in m_render_lines) {
            left = 0;
            textWidth = m_font.GetStringWidth(line);
            
            // Horizontal centring is tested before right alignment, so it wins when both flags are
            // set.
            if ((m_text_anchor & GUIAnchor.HCenter) != 0) {
                left = (m_frame.width / 2f) - (textWidth / 2f);
            } else if ((m_text_anchor & GUIAnchor.Right) != 0) {
                left = m_frame.width - textWidth;
            }
            
            left = (int) left;
            
            g.Push();
            g.Translate(left, top);
            if (parent != null && parent.tsm.State == BaseState.IDLE) {
                // Example: tsm.Timer 0.5 with parent.timer 2 gives 0.5 / 2 * 8 = 2.
                float scale = ((parent.tsm.Timer) / parent.timer) * 8f;
                g.Commentator_DrawString(m_font, line, scale);
            } else {
                g.DrawString(m_font, line);
            }
            g.Pop();

            top += m_font.TileHeight;
        }
    }
    
    public void Print() {
        Debug.Log(ToString());
    }

    public override String ToString() {
        StringBuilder sb = new StringBuilder();
        
        sb.Append(Text);
        
        sb.Append(", Alpha: ");
        sb.Append(Alpha);
        
        sb.Append(", Hidden: ");
        sb.Append(Hidden);

        return sb.ToString();
    }
}
