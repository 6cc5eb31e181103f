/*
 * Queues timed property animations for a Tweenable owner. Builder calls stage ops and settings,
 * and Tween() packs them into an IGTween appended to a FIFO queue. Only the queue head runs: on
 * its first Update it samples each property's start value from the owner, then interpolates toward
 * the targets by elapsed fraction. On completion it pops, plays the next tween's sound and invokes
 * the callback. IGTweenOp and IGTween come from locked free lists, and freeing a tween returns its
 * ops too.
 */
using UnityEngine;
using System;

/// <summary>
/// One property animation: property code, interpolation function, start x0 and target x1. next
/// links it within a tween's op list or within the free list.
/// </summary>
internal class IGTweenOp
{
    /// <summary>
    /// Count of ops handed out and not yet freed.
    /// </summary>
    public static int alloc_sz = 0;
    public int property;
    public Interpolation.Delegate func;
    public float x0, x1;
    public IGTweenOp next;
    public static IGTweenOp Alloc()
    {
        // The lock serialises pool access across threads. IGTween.Free takes its own lock and then
        // this one, and this class never takes IGTween's lock.
        lock (s_lock) {
        if (s_freelist == null) {
            s_freelist = new IGTweenOp();
        }
        IGTweenOp ret = s_freelist;
        s_freelist = s_freelist.next;
        ret.property = IGTweener.PROPERTY_NONE;
        ret.func = null;
        ret.x0 = 0.0f;
        ret.x1 = 0.0f;
        ret.next = null;
        alloc_sz++;
        return ret;
        }
    }
    public static void Free(IGTweenOp obj)
    {
        lock (s_lock) {
        obj.next = s_freelist;
        obj.func = null;
        s_freelist = obj;
        alloc_sz--;
        }
    }
    public IGTweenOp()
    {
    }
    private static IGTweenOp s_freelist = null;
    private static readonly object s_lock = new object();
}

internal class IGTween
{
    public static int alloc_sz = 0;
    public bool active;
    public float time, duration;
    public IGTweenOp op_list;
    public IGTweener.CallbackDelegate callback;
    public IGTween next;
    /// <summary>
    /// Played when this tween becomes the queue head after the previous one completes.
    /// </summary>
    public SFX sound_id;
    public static IGTween Alloc()
    {
        lock (s_lock) {
        if (s_freelist == null) {
            s_freelist = new IGTween();
        }
        IGTween ret = s_freelist;
        s_freelist = s_freelist.next;
        ret.active = false;

        ret.time = 0.0f;
        ret.duration = 0.0f;
        ret.op_list = null;
        ret.callback = null;
        ret.next = null;
        alloc_sz++;
        return ret;
        }
    }
    public static void Free(IGTween obj)
    {
        lock (s_lock) {
        // Returns every op in the tween's list to the op pool before pooling the tween itself.
        while (obj.op_list != null)
        {
            IGTweenOp op = obj.op_list;
            obj.op_list = obj.op_list.next;
            IGTweenOp.Free(op);
        }
        obj.callback = null;
        obj.next = s_freelist;
        s_freelist = obj;
        alloc_sz--;
        }
    }
    public IGTween()
    {
    }
    private static IGTween s_freelist = null;
    private static readonly object s_lock = new object();
}

public class IGTweener
{
    /// <summary>
    /// 255 lies outside the 0–16 codes, so it matches no property.
    /// </summary>
    public const int PROPERTY_NONE = 255;
    public const int PROPERTY_VOLUME = 0;
    public const int PROPERTY_PANNING = 1;
    public const int PROPERTY_PITCH = 2;
    public const int PROPERTY_ORIGIN_X = 3;
    public const int PROPERTY_ORIGIN_Y = 4;
    public const int PROPERTY_WIDTH = 5;
    public const int PROPERTY_HEIGHT = 6;
    public const int PROPERTY_ALPHA = 7;
    public const int PROPERTY_SCALE_X = 8;
    public const int PROPERTY_SCALE_Y = 9;
    public const int PROPERTY_SHEAR_X = 10;
    public const int PROPERTY_SHEAR_Y = 11;
    public const int PROPERTY_ANGLE = 12;
    public const int PROPERTY_COLOR_R = 13;
    public const int PROPERTY_COLOR_G = 14;
    public const int PROPERTY_COLOR_B = 15;
    public const int PROPERTY_COLOR_A = 16;

    public delegate void CallbackDelegate(Tweenable obj);
    public IGTweener(Tweenable owner)
    {
        m_owner = owner;
        InitForNewTween();
    }
    /// <summary>
    /// Drains the staged ops and all queued tweens back into their pools.
    /// </summary>
    ~IGTweener()
    {
        while (m_curr_op_list != null)
        {
            IGTweenOp op = m_curr_op_list;
            m_curr_op_list = m_curr_op_list.next;
            IGTweenOp.Free(op);
        }
        while (m_tween_queue_head != null)
        {
            IGTweenQueue_Pop();
        }
    }
    public bool IsTweening()
    {
        // True while any tween is queued, including one that has not started.
        return (m_tween_queue_head != null);
    }

    // returns a float between 0 and 1 to indicate progress
    // if no tween op is running, returns 1
    public float CheckProgress()
    {
        float ret = 1.0f;
        IGTween tween = m_tween_queue_head;
        if (tween != null)
        {
            // A head with no ops or zero duration reports 0, so a Wait always reads 0 until it
            // finishes.
            if (tween.op_list == null || tween.duration <= 0.0f)
            {
                ret = 0.0f;
            }
            else
            {
                ret = tween.time / tween.duration;
            }
        }
        return ret;
    }

    public bool Paused {
        get { return m_paused; }
        set { m_paused = value; }
    }

    public IGTweener Using(Interpolation.Delegate val)
    {
        // Applies to ops added afterwards by FieldTo in the current tween; each Tween() resets it
        // to Mathf.Lerp.
        m_curr_interpolation_func = val;
        return this;
    }

    public IGTweener ForDuration(float val)
    {
        m_curr_duration = val;
        return this;
    }
    /// <summary>
    /// Ops are prepended, so they apply in reverse call order; MoveTo(x, y) sets Y before X. x0
    /// stays 0 until the tween activates.
    /// </summary>
    public IGTweener FieldTo(int property, float val)
    {
        IGTweenOp op = IGTweenOp.Alloc();
        op.property = property;
        op.func = m_curr_interpolation_func;
        op.x1 = val;
        op.next = m_curr_op_list;
        m_curr_op_list = op;
        return this;
    }
    public IGTweener Wait(float val)
    {
        // Any ops staged before Wait become part of this tween, so they animate over the wait
        // duration.
        ForDuration(val);
        return Tween(null); 
    }
    public IGTweener Tween()
    {
        return Tween(null);
    }
    /// <summary>
    /// Snapshots the staged ops, duration and sound into a pooled tween, then resets staging so the
    /// duration defaults back to 1 second.
    /// </summary>
    public IGTweener Tween(CallbackDelegate tween_delegate)
    {
        IGTween tween = IGTween.Alloc();
        tween.sound_id = m_curr_sound_id;
        tween.duration = m_curr_duration;
        tween.op_list = m_curr_op_list;
        tween.callback = tween_delegate;
        IGTweenQueue_Push(tween);
        InitForNewTween(); // prime for next tween()
        return this;
    }
    public IGTweener MoveX(float val) 
    {
        return FieldTo(PROPERTY_ORIGIN_X, val);
    }
    public IGTweener MoveY(float val) 
    {
        return FieldTo(PROPERTY_ORIGIN_Y, val);
    }
    public IGTweener MoveTo(float x, float y) 
    { 
        MoveX(x);
        MoveY(y);
        return this;
    }
    public IGTweener MoveTo(Vector2 v) {
        return MoveTo(v.x, v.y);
    }
    public IGTweener WidthTo(float val)  
    { 
        return FieldTo(PROPERTY_WIDTH, val);
    }
    public IGTweener HeightTo(float val)  
    { 
        return FieldTo(PROPERTY_HEIGHT, val);
    }
    public IGTweener ScaleX(float val)       
    { 
        return FieldTo(PROPERTY_SCALE_X, val);
    }
    public IGTweener ScaleY(float val)       
    { 
        return FieldTo(PROPERTY_SCALE_Y, val);
    }
    public IGTweener ScaleTo(float s) {
        return ScaleTo(s, s);
    }
    public IGTweener ScaleTo(Vector2 v) {
        return ScaleTo(v.x, v.y);
    }
    public IGTweener ScaleTo(float sx, float sy)
    {
        ScaleX(sx);
        ScaleY(sy);
        return this;
    }

    public IGTweener FadeTo(float val)    
    { 
        return FieldTo(PROPERTY_ALPHA, val);
    }
    public IGTweener FadeTo(Color color) {
        FieldTo(PROPERTY_COLOR_R, color.r);
        FieldTo(PROPERTY_COLOR_G, color.g);
        FieldTo(PROPERTY_COLOR_B, color.b);
        FieldTo(PROPERTY_COLOR_A, color.a);
        return this;
    }
    public IGTweener FadeTo(float r, float g, float b) {
        FieldTo(PROPERTY_COLOR_R, r);
        FieldTo(PROPERTY_COLOR_G, g);
        FieldTo(PROPERTY_COLOR_B, b);
        return this;
    }
    public IGTweener RotateTo(float val) 
    {
        return FieldTo(PROPERTY_ANGLE, val);
    }
    public IGTweener ShearX(float val)    
    { 
        return FieldTo(PROPERTY_SHEAR_X, val);
    }
    public IGTweener ShearY(float val)    
    { 
        return FieldTo(PROPERTY_SHEAR_Y, val);
    }
    public IGTweener ShearTo(Vector2 shear) {
        return ShearTo(shear.x, shear.y);
    }
    public IGTweener ShearTo(float shx, float shy)
    {
        ShearX(shx);
        ShearY(shy);
        return this;
    }

    public IGTweener VolumeTo(float val)
    {
        return FieldTo(PROPERTY_VOLUME, val);
    }
    public IGTweener PitchTo(float val)
    {
        return FieldTo(PROPERTY_PITCH, val);
    }
    public IGTweener PanTo(float val)
    {
        return FieldTo(PROPERTY_PANNING, val);
    }

    public IGTweener Play(SFX id)         
    {
        // The sound plays only when an earlier tween completes and this one becomes the head. A
        // tween queued into an empty queue never triggers it.
        m_curr_sound_id = id;
        return this;
    }
    public void CancelTweens()
    {
        // Properties keep their current mid-tween values and no callbacks run. Ops staged but not
        // yet queued remain staged.
        while (m_tween_queue_head != null)
        {
            IGTweenQueue_Pop();
        }
    }

    public void CompleteAllTweens()
    {
        CompleteAllTweens(true);
    }
    public void CompleteAllTweens(bool executeCallback)
    {
        IGTween tween;
        // With k = 1, Lerp yields x1 even for tweens that never activated. Sounds are not played.
        // The head is re-read each pass, so tweens queued by a callback are completed too.
        while ((tween = m_tween_queue_head) != null)
        {
            IGTweenOpList_ApplyWithFactor(tween.op_list, 1.0f);
            if (executeCallback && tween.callback != null)
                tween.callback(m_owner);
            IGTweenQueue_Pop();
        }
    }

    public void Update(float delta_time)
    {
        if (m_paused) {
            return;
        }
        // Only the head advances. Time past its duration is not carried into the next tween.
        IGTween tween;
        if ((tween = m_tween_queue_head) != null)
        {
            // Start values are sampled on activation rather than when queued, so each tween
            // continues from where the previous one left the owner.
            if (!tween.active)
            {
                tween.active = true;
                for (IGTweenOp op = tween.op_list; op != null; op = op.next)
                {
                    op.x0 = m_owner.IGTweenable_GetProperty(op.property);
                }
            }
            tween.time += delta_time;
            // For example, duration 2 and time 0.5 give k 0.25. A duration of 0 with a positive
            // delta gives infinity, clamped to 1, so it completes on its first Update.
            float k = Mathf.Clamp01(tween.time / tween.duration);
            IGTweenOpList_ApplyWithFactor(tween.op_list, k);
            if (k >= 1.0f)
            {
                // The callback is saved because Free clears it. Popping first means the callback
                // sees the queue without the finished tween and can append more.
                CallbackDelegate callback = tween.callback;
                IGTweenQueue_Pop(); 
                
                if (m_tween_queue_head != null && m_tween_queue_head.sound_id != SFX.NONE)
                {
                    Audio.PlaySound(m_tween_queue_head.sound_id);
                }
                if (callback != null)
                    callback(m_owner);
            }
        }
    }
    private void InitForNewTween() 
    {
        m_curr_op_list = null;
        m_curr_duration = 1.0f;
        m_curr_sound_id = SFX.NONE;
        m_curr_interpolation_func = Mathf.Lerp;
    }

    private void IGTweenQueue_Push(IGTween tween)
    {
        if (m_tween_queue_head == null)
        {
            m_tween_queue_head = tween;
            m_tween_queue_tail = tween;
        }
        else
        {
            m_tween_queue_tail.next = tween;
            m_tween_queue_tail = tween;
        }
    }
    
    /// <summary>
    /// Assumes a non-empty queue. Freeing the tween also returns its ops to their pool.
    /// </summary>
    private void IGTweenQueue_Pop()
    {
        IGTween tween = m_tween_queue_head;
        m_tween_queue_head = m_tween_queue_head.next;
        if (m_tween_queue_head == null)
        {
            m_tween_queue_tail = null;
        }
        IGTween.Free(tween);
    }

    private void IGTweenOpList_ApplyWithFactor(IGTweenOp op_list, float k)
    {
        // Each op writes func(x0, x1, k) to the owner through IGTweenable_SetProperty.
        for (IGTweenOp op = op_list; op != null; op = op.next)
        {
            int property = op.property;
            float v = op.func(op.x0, op.x1, k);
            m_owner.IGTweenable_SetProperty(property, v);
        }
    }

    private Tweenable m_owner;

    // settings to be applied the next time FieldTo() is called
    private IGTweenOp m_curr_op_list;
    private Interpolation.Delegate m_curr_interpolation_func;
    private float m_curr_duration;
    private SFX m_curr_sound_id;
    
    // tween queue
    private IGTween m_tween_queue_head;
    /// <summary>
    /// The tail pointer lets Push append without walking the queue.
    /// </summary>
    private IGTween m_tween_queue_tail;
    
    // runtime characteristics
    private bool m_paused;
}
