/*
 * Holds the settings shared by 2D particle emitters and turns an emission rate into whole
 * particles per frame. Subclasses supply CreateParticle. When AutoEmit is on, Update emits the
 * number of particles due this frame through Emit and carries the leftover fraction forward, so
 * low rates still emit over time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract partial class ParticleEmitter2D
{
    private bool m_auto_emit;
    private float m_emit_rate = 1f;
    private ParticleSystem m_particle_system;
    /// <summary>
    /// The fractional particle count left over from earlier frames. It stays in [0, 1) for
    /// non-negative rates.
    /// </summary>
    private float m_fraction_carry;
    private Vector2 m_position = Vector2.zero;
    private Vector2 m_scale = Vector2.zero;
    private Vector2 m_min_velocity = Vector2.zero;
    private Vector2 m_max_velocity = Vector2.zero;
    private Vector2 m_force = Vector2.zero;
    private bool m_fade = true;
    private Vector2 m_life = Vector2.zero;
    private List<GUIImage> m_images;
    private bool m_temp_rotate;
    
    public ParticleEmitter2D()
    {
        m_images = new List<GUIImage>();
    }

    public bool TempRotate
    {
        set
        {
            m_temp_rotate = value;
        }
    }
    
    public ParticleSystem ParticleSystem
    {
        get
        {
            return m_particle_system;
        }
        set
        {
            m_particle_system = value;
        }
    }
    
    public float EmitRate
    {
        get
        {
            return m_emit_rate;
        }
        set
        {
            m_emit_rate = value;
        }
    }
    
    public Vector2 Position
    {
        get
        {
            return m_position;
        }
        set
        {
            m_position = value;
        }
    }
    
    public Vector2 Scale
    {
        get
        {
            return m_scale;
        }
        set
        {
            m_scale = value;
        }
    }
    
    public Vector2 MinVelocity
    {
        get
        {
            return m_min_velocity;
        }
        set
        {
            m_min_velocity = value;
        }
    }
    
    public Vector2 MaxVelocity
    {
        get
        {
            return m_max_velocity;
        }
        set
        {
            m_max_velocity = value;
        }
    }
    
    public Vector2 Force
    {
        get
        {
            return m_force;
        }
        set
        {
            m_force = value;
        }
    }
    
    public bool Fade
    {
        get
        {
            return m_fade;
        }
        set
        {
            m_fade = value;
        }
    }
    
    public Vector2 Life
    {
        get
        {
            return m_life;
        }
        set
        {
            m_life = value;
        }
    }
    
    public abstract Particle2D CreateParticle();

    public virtual void AddImage(GUIImage img)
    {
        m_images.Add(img);
    }

    public bool AutoEmit
    {
        get
        {
            return m_auto_emit;
        }
        set
        {
            m_auto_emit = value;
        }
    }
    
    public void Emit(int num)
    {
        // A num of zero or less emits nothing.
        for(int i = 0; i < num; i++)
        {
            Emit();
        }
    }
    
    public void Update()
    {
        if(m_auto_emit)
        {
            // Example: a rate of 30 per second and a 0.05 s frame give 1.5, so one particle is
            // emitted and 0.5 is carried. The next such frame gives 2.0 and emits two.
            float ntick = FTTime.deltaTime * m_emit_rate + m_fraction_carry;
            int wholetick = (int)ntick;
            Emit(wholetick);
            m_fraction_carry = ntick - wholetick;
        }
    }
}
