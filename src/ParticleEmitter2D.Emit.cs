using UnityEngine;

public abstract partial class ParticleEmitter2D
{
    /// <summary>
    /// Adds one particle from CreateParticle to the particle system: placed at Position, its unit
    /// velocity scaled between MinVelocity and MaxVelocity, with the emitter's force, a life
    /// between Life.x and Life.y, a scale growing from Scale.x to Scale.y and one of the images.
    /// </summary>
    public void Emit()
    {
        Particle2D p = CreateParticle();
        p.position += m_position;
        p.velocity = new Vector2(p.velocity.x * Random.Range(m_min_velocity.x, m_max_velocity.x),
                                 p.velocity.y * Random.Range(m_min_velocity.y, m_max_velocity.y));
        p.force = m_force;
        p.life = Random.Range(m_life.x, m_life.y);
        p.min_scale = m_scale.x;
        p.max_scale = m_scale.y;
        p.fade_out = m_fade;
        p.temp_rotate = m_temp_rotate;
        if (m_images.Count > 0)
        {
            p.image = m_images[Random.Range(0, m_images.Count)];
        }
        m_particle_system.AddParticle(p);
    }
}
