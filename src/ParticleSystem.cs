/*
 * Owns the live particles. AddParticle starts each particle's countdown, Update ages, moves and
 * removes them, and Render draws them in list order with age-based scale and fade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ParticleSystem
{
    private List<Particle2D> m_particle_list;
    
    public ParticleSystem()
    {
        m_particle_list = new List<Particle2D>();
    }
    
    public void AddParticle(Particle2D p)
    {
        int count = m_particle_list.Count;
        // Inserting at a random index, rather than appending, varies the draw order, since Render
        // draws in list order.
        int index = UnityEngine.Random.Range(0, count - 1);
        p.cur_life = p.life;
        m_particle_list.Insert(index, p);
    }
    
    public void Update()
    {
        for(int i = 0, c = m_particle_list.Count; i < c; i++)
        {
            Particle2D p = m_particle_list[i];
            p.cur_life -= FTTime.deltaTime;
            if(p.cur_life <= 0)
            {
                // After a removal the next particle shifts into slot i, so i and c are decremented
                // to visit it and to stop at the shorter length.
                m_particle_list.Remove(p);
                i--;
                c--;
            }
            else
            {
                p.angle += p.rot_speed * FTTime.deltaTime;
                // Velocity is updated before position, so the force affects movement in the same
                // frame.
                p.velocity += p.force * FTTime.deltaTime;
                p.position += p.velocity * FTTime.deltaTime;
            }
        }
    }
    
    public void Render(Graphics2D g)
    {
        for(int i = 0, c = m_particle_list.Count; i < c; i++)
        {
            Particle2D p = m_particle_list[i];
            // Scale moves from min_scale to max_scale with age. With life 2, cur_life 0.5, min 1
            // and max 3, the result is 0.75 * 2 + 1 = 2.5.
            float scale = ((p.life - p.cur_life) / p.life) * (p.max_scale - p.min_scale) + p.min_scale;
            float w = p.image.Width;
            float h = p.image.Height;
            g.Push();
            g.Translate(new Vector2(p.position.x, p.position.y));
            g.Rotate(p.angle);
            g.Scale(scale);
            if(p.temp_rotate)
            {
                g.Rotate(-(Mathf.PI / 2f));
            }
            if(p.fade_out)
            {
                g.MultAlpha(p.cur_life / p.life);
            }
            // Drawing at minus half the image size centers the image on the particle position, so
            // rotation and scale pivot there.
            g.DrawImage(p.image, -w / 2f, -h / 2f);
            g.Pop();
        }
    }
}
