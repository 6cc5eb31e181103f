/*
 * Draws one GUIImage stretched to the view's frame, optionally mirrored horizontally or
 * vertically.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class ImageView : GUIView
{
    protected GUIImage m_image = null;
    
    private bool m_flip_h = false;
    private bool m_flip_v = false;
    
    public ImageView()
    {
    }
    
    public ImageView(Vector2 origin, GUIImage image)
        : this(image)
    {
        // Only the origin is assigned here, so any size set by the chained constructor is kept.
        m_frame.x = origin.x;
        m_frame.y = origin.y;
    }
    
    public ImageView(Rect frame)
        : this()
    {
        m_frame = frame;
    }
    
    public ImageView(Rect frame, GUIImage image)
        : this(image)
    {
        // The whole frame is assigned after the chained constructor, so the given size overrides
        // the image's size.
        m_frame = frame;
    }
    
    public GUIImage Image
    {
        get
        {
            return m_image;
        }
        set
        {
            m_image = value;
            if(m_image != null)
            {
                // An image sizes the frame only while a dimension is still zero. A frame with an
                // explicit size keeps it, and the image is stretched to fit.
                if(m_frame.width == 0f || m_frame.height == 0f)
                {
                    m_frame.width = m_image.Width;
                    m_frame.height = m_image.Height;
                }
            }
        }
    }
    
    public bool HFlip
    {
        get
        {
            return m_flip_h;
        }
        set
        {
            m_flip_h = value;
        }
    }

    public bool VFlip
    {
        get
        {
            return m_flip_v;
        }
        set
        {
            m_flip_v = value;
        }
    }

    protected override void Render(Graphics2D g)
    {
        if(m_image != null)
        {
            // The image is drawn at the view's local origin with the frame's width and height, not
            // the image's, so it scales with the view.
            g.DrawImage(m_image, 0f, 0f, m_frame.width, m_frame.height, m_flip_h, m_flip_v);
        }
    }
}
