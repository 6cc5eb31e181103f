/*
 * Holds the state of one 2D particle. ParticleSystem counts cur_life down from life, moves the
 * particle by velocity and force, and scales it from min_scale to max_scale as it ages.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Particle2D
{
    public Vector2 position;
    public Vector2 velocity;
    public Vector2 force;
    public float angle;
    public float rot_speed;
    public GUIImage image;
    public float life;
    public float cur_life;
    public float max_scale = 1f;
    public float min_scale = 1f;
    public bool fade_out;
    public bool temp_rotate;

    public Particle2D()
    {
    }
}
