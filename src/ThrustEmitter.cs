/*
 * Emits particles from a line of length Width, each moving at unit speed in direction Angle,
 * jittered by up to half of Spread either way.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ThrustEmitter : ParticleEmitter2D
{
    private float m_theta;
    private float m_spread;
    private float m_width = 1f;
    
    public ThrustEmitter()
    {
    }

    public float Width
    {
        get
        {
            return m_width;
        }
        set
        {
            m_width = value;
        }
    }
    
    public float Angle
    {
        get
        {
            return m_theta;
        }
        set
        {
            m_theta = value;
        }
    }
    
    public float Spread
    {
        get
        {
            return m_spread;
        }
        set
        {
            m_spread = value;
        }
    }

    public override Particle2D CreateParticle()
    {
        // p is a random offset in [-Width/2, Width/2] along the line, and t varies the direction
        // by up to Spread/2 either way.
        float p = (UnityEngine.Random.value - 0.5f) * m_width;
        float t = m_theta + (UnityEngine.Random.value - 0.5f) * m_spread;
        
        Vector2 pos;
        pos = new Vector2();
        // The start offset (sin, cos) is perpendicular to the base direction (cos, -sin). With
        // Angle 0, particles start on a vertical line and move along +x.
        pos.x = Mathf.Sin(m_theta) * p;
        pos.y = Mathf.Cos(m_theta) * p;
        
        Vector2 vel;
        vel = new Vector2();
        vel.x = Mathf.Cos(t);
        vel.y = Mathf.Sin(t) * -1f;

        Particle2D p2 = new Particle2D();
        p2.position = pos;
        p2.velocity = vel;
        // The sprite angle is 5π/2 minus Angle. Life, image and scale keep their Particle2D
        // defaults.
        p2.angle = (Mathf.PI * 2f) - (m_theta - (Mathf.PI / 2f));
        return p2;
    }
}
