/*
 * Scrolls its subviews vertically with drag, fling and rubber-band behavior. Each subview added is
 * moved into an inner offset view whose Y is the negated scroll position, and the allowed range
 * m_scroll_y0..m_scroll_y1 widens to cover each child. An FSM switches between idle, drag and
 * physics states. During drag, mouse events set the scroll directly. During physics, Update
 * integrates velocity at a fixed 1/60 s step with drag and edge pull-back. Update also hides
 * children outside the frame, and LateRender draws a scrollbar that brightens while scrolling and
 * fades when idle.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ScrollView : GUIView
{
    const int STATE_IDLE      = 0;
    const int STATE_PHYSICS   = 1;
    const int STATE_DRAG      = 2;
    const float PHYSICS_TIMESTEP = 1f / 60f;
    const float PHYSICS_DRAG = 0.925f;
    const float PHYSICS_LOCK_EPSILON = 0.125f;
    const float SCROLLBAR_ALPHA_MIN = 0.5f;
    const float SCROLLBAR_ALPHA_MAX = 1f;
    const float SCROLLBAR_ALPHA_ADDMULT = 2f;
    const float SCROLLBAR_ALPHA_SUBMULT = 0.5f;
    
    /// <summary>
    /// Elapsed time not yet consumed by fixed physics steps.
    /// </summary>
    float m_frame_time;
    float m_scroll_y0;
    float m_scroll_y1;
    float m_scroll_y;
    float m_velocity;
    GUIView m_view_offset;

    FSM m_fsm;
    
    GUIImage m_image_bar_bg;
    GUIImage m_image_bar_top;
    GUIImage m_image_bar_mid;
    GUIImage m_image_bar_bot;
    
    /// <summary>
    /// m_tick_curr counts updates while dragging, and m_tick_drag records the tick of the last drag
    /// movement. The gap between them tells whether the pointer was still before release.
    /// </summary>
    int m_tick_curr;
    int m_tick_drag;
    
    float m_scrollbar_alpha;
    
    public ScrollView()
    {
        m_image_bar_bg = GUIImage.Load("image.scrollbar_bg");
        m_image_bar_top = GUIImage.Load("image.scrollbar_nub_top");
        m_image_bar_mid = GUIImage.Load("image.scrollbar_nub_middle");
        m_image_bar_bot = GUIImage.Load("image.scrollbar_nub_bottom");

        m_view_offset = new GUIView();
        AddSubview(m_view_offset);

        m_fsm = new FSM();
        m_fsm.EnterStateDelegate = FSM_Enter;
        m_fsm.State = STATE_IDLE;
    }
    
    private void FSM_Enter(int state)
    {
        switch(state)
        {
            case STATE_IDLE:
            {
                // Entering idle snaps the position to a whole unit inside the range, removing any
                // overshoot left by physics.
                m_scroll_y = Mathf.Clamp(
                    (float)Mathf.RoundToInt(m_scroll_y),
                    m_scroll_y0, 
                    m_scroll_y1);
                m_view_offset.Y = -m_scroll_y;
                break;
            }
            
            case STATE_PHYSICS:
            {
                // If the last drag movement was more than one tick before release, the pointer was
                // held still and there is no fling. For example, a last move at tick 5 and a
                // release at tick 7 give a gap of 2 and zero velocity.
                if(m_tick_curr - m_tick_drag > 1)
                {
                    m_velocity = 0f;
                }
                break;
            }
            
            case STATE_DRAG:
            {
                m_velocity = 0f;
                break;
            }
        }
    }
    
    // Scroll Stuff
    private void FSM_Update(int state)
    {
        if(state == STATE_IDLE)
        {
            // Scrollbar opacity falls at 0.5 per second when idle and rises at 2 per second
            // otherwise, clamped to 0.5..1.
            m_scrollbar_alpha -= FTTime.deltaTime * SCROLLBAR_ALPHA_SUBMULT;
        }
        else
        {
            m_scrollbar_alpha += FTTime.deltaTime * SCROLLBAR_ALPHA_ADDMULT;
        }
        
        m_scrollbar_alpha = Mathf.Clamp(m_scrollbar_alpha, SCROLLBAR_ALPHA_MIN, SCROLLBAR_ALPHA_MAX);
        
        switch(state)
        {
            case STATE_IDLE:
            {
                break;
            }

            case STATE_PHYSICS:
            {
                float pt = PHYSICS_TIMESTEP;
                float drag;
                float old_scroll = m_scroll_y;
                m_frame_time += FTTime.deltaTime;
                // This is a fixed-step accumulator: each 1/60 s of elapsed time runs one step, and
                // the remainder waits for the next frame.
                if(m_frame_time > pt)
                {
                    while(m_frame_time > pt)
                    {
                        drag = PHYSICS_DRAG;
                        if(m_scroll_y < m_scroll_y0 || m_scroll_y > m_scroll_y1)
                        {
                            // Past either edge, velocity halves each step instead of losing 7.5%.
                            drag = 0.5f;
                        }
                        m_velocity *= drag;
                        m_scroll_y += m_velocity;
                        if(m_scroll_y < m_scroll_y0)
                        {
                            // Overshoot shrinks by an eighth per step. With m_scroll_y0 0 and
                            // position -16, the result is -112 / 8 = -14.
                            m_scroll_y = (m_scroll_y0 + m_scroll_y * 7f) / 8f;
                        }
                        if(m_scroll_y > m_scroll_y1)
                        {
                            m_scroll_y = (m_scroll_y1 + m_scroll_y * 7f) / 8f;
                        }
                        m_view_offset.Y = -m_scroll_y;
                        m_frame_time -= pt;
                    }
                    
                    // Movement is measured over all steps of this frame. Below 0.125 the view
                    // settles into idle, which rounds and clamps the position.
                    if(Mathf.Abs(m_scroll_y - old_scroll) < PHYSICS_LOCK_EPSILON)
                    {
                        m_fsm.State = STATE_IDLE;
                    }
                }
                
                break;
            }
            
            case STATE_DRAG:
            {
                m_tick_curr++;
                break;
            }
        }
    }
    
    // Culling Stuff
    protected override void Update()
    {
        // The state machine runs first, so culling uses this frame's offset.
        FSM_Update(m_fsm.State);
        float oy;
        float ot;
        
        float ww = m_frame.height;
        float wt = m_view_offset.Y;
        
        foreach(GUIView child in m_view_offset.Subviews)
        {
            oy = child.Y;
            ot = oy + child.Height;
            wt = m_view_offset.Y;
            // A child is hidden only when it lies entirely above the top or below the bottom. With
            // offset Y -150, a child at y 0 of height 100 ends at -50 and is hidden.
            bool hide = !((ot + wt) >= 0f && oy + wt <= ww);
            child.Hidden = hide;
        }
    }
    
    protected override void LateRender(Graphics2D g)
    {
        float nub_x;
        float nub_y;
        float nub_h;
        // Content height is taken as m_scroll_y1 plus the frame height. Example: frame 100,
        // m_scroll_y1 150 and scroll 75 give scroll_h 250, t0 30 and t1 70, so the nub spans 30 to
        // 70.
        float scroll_h = m_scroll_y1 + m_frame.height;
        float t0 = m_scroll_y / scroll_h * m_frame.height;
        float t1 = (m_scroll_y + m_frame.height) / scroll_h * m_frame.height;
        if(t0 < 0)
        {
            t0 = 0f;
        }
        if(t1 > m_frame.height)
        {
            t1 = m_frame.height;
        }
        
        nub_x = m_frame.width - m_image_bar_mid.Width;
        nub_y = ((int)t0);
        // The middle segment's height excludes the two cap images, and the segment is drawn only
        // when that height is positive.
        nub_h = (int)(t1 - t0 - m_image_bar_top.Height - m_image_bar_bot.Height);
        
        g.Push();
        // Track alpha is the scrollbar alpha minus its minimum. The track is therefore invisible
        // once the bar has faded to 0.5, and half-opaque when the bar is at full alpha.
        g.MultAlpha(m_scrollbar_alpha - SCROLLBAR_ALPHA_MIN);
        g.DrawImage(m_image_bar_bg, nub_x, 0, m_image_bar_bg.Width, m_frame.height);
        g.Pop();
        g.MultAlpha(m_scrollbar_alpha);
        g.DrawImage(m_image_bar_top, nub_x, nub_y);
        nub_y += m_image_bar_top.Height;
        if(nub_h > 0f)
        {
            g.DrawImage(m_image_bar_mid, nub_x, nub_y, m_image_bar_mid.Width, nub_h);
            nub_y += nub_h;
        }
        g.DrawImage(m_image_bar_bot, nub_x, nub_y);
    }
    
    public override void SubviewAdded(GUIView subview)
    {
        if(subview == m_view_offset)
        {
            return;
        }
        // User subviews go into the offset view so that moving it scrolls them together. The range
        // only widens here.
        m_view_offset.AddSubview(subview);
        float oy = subview.Y;
        // ot is the scroll value that brings the child's bottom to the frame's bottom. Example:
        // frame height 100 and a child at y 0 of height 250 give 150.
        float ot = oy + subview.Height - m_frame.height;
        if(oy < m_scroll_y0)
        {
            m_scroll_y0 = oy;
        }
        if(ot > m_scroll_y1)
        {
            m_scroll_y1 = ot;
        }
        // The offset view's height covers the whole range plus one frame.
        m_view_offset.Height = m_scroll_y1 - m_scroll_y0 + m_frame.height;
    }
    
    public void SizeToSubviews()
    {
        // Starting at zero keeps 0 inside the range even when all children lie below the top.
        m_scroll_y0 = 0f;
        m_scroll_y1 = 0f;
        foreach(GUIView child in m_view_offset.Subviews)
        {
            float oy = child.Y;
            float ot = oy + child.Height - m_frame.height;
            if(oy < m_scroll_y0)
            {
                m_scroll_y0 = oy;
            }
            if(ot > m_scroll_y1)
            {
                m_scroll_y1 = ot;
            }
        }
        m_view_offset.Height = m_scroll_y1 - m_scroll_y0 + m_frame.height;
    }

    protected override void FrameChanged()
    {
        // Keeps the offset view's size in step with the frame and the scroll range.
        m_view_offset.Width = Width;
        m_view_offset.Height = m_scroll_y1 - m_scroll_y0 + m_frame.height;
    }

    public override void MouseDown(GUIEvent evt)
    {
        if(m_fsm.State == STATE_IDLE || m_fsm.State == STATE_PHYSICS)
        {
            // Pressing during a fling stops it, since entering drag zeroes the velocity.
            m_fsm.State = STATE_DRAG;
        }
    }
    
    public override void MouseUp(GUIEvent evt)
    {
        if(m_fsm.State == STATE_DRAG)
        {
            m_fsm.State = STATE_PHYSICS;
        }
    }
    
    public override void MouseEnter(GUIEvent evt)
    {
        // Entering the view also starts a drag, as MouseDown does.
        if(m_fsm.State == STATE_IDLE || m_fsm.State == STATE_PHYSICS)
        {
            m_fsm.State = STATE_DRAG;
        }
    }
    
    public override void MouseExit(GUIEvent evt)
    {
        if(m_fsm.State == STATE_DRAG)
        {
            m_fsm.State = STATE_PHYSICS;
        }
    }
    
    public override void MouseDragged(GUIEvent evt)
    {
        if(m_fsm.State == STATE_DRAG)
        {
            // Dragging the pointer up increases the scroll value, which moves the content up.
            float vel = -evt.MouseDelta.y;
            if(m_scroll_y < m_scroll_y0)
            {
                float t0 = m_scroll_y0 - m_frame.height / 2f;
                float t1 = m_scroll_y0;
                // Beyond the top, the drag is damped by a rubber-band factor t that is 1 at the
                // edge and 0 half a frame past it. Frame 100 and position -25 give t 0.5.
                float t = (m_scroll_y - t0) / (t1 - t0);
                vel *= t;
            }
            if(m_scroll_y > m_scroll_y1)
            {
                float t0 = m_scroll_y1;
                float t1 = m_scroll_y1 + m_frame.height / 2f;
                float t = 1f - (m_scroll_y - t0) / (t1 - t0);
                vel *= t;
            }
            // The last drag delta becomes the fling velocity that physics uses after release.
            m_velocity = vel;
            m_scroll_y += vel;
            m_view_offset.Y = -m_scroll_y;
            // Records the tick of this movement for the still-pointer check on entering physics.
            m_tick_drag = m_tick_curr;
        }
    }
}
