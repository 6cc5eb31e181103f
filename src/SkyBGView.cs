/*
 * Draws a scrolling sky: a flat background colour, NUM_PARTICLES cloud images with depth-based
 * parallax that wrap around the screen, and a basket placed relative to a camera. Update advances
 * camera and basket positions in fixed steps of 1/120 s, and Render reads those positions each
 * frame.
 */
using UnityEngine;

public class SkyBGView : GUIView {
	
	private const int NUM_PARTICLES = 64;
	private const float SCALE_MIN = 0.10f;
	private const float SCALE_MAX = 0.75f;
	
	/// <summary>
	/// Despite the name, this is the length of one fixed step, 1/120 of a second.
	/// </summary>
	private const float PHYSICS_STEPS_PER_SECOND = 1f/120;
	
	private static string[] CLOUD_IMAGE_LIST = new string[] {
		"cloud_acorn",
		"cloud_banana",
		"cloud_beetle",
		"cloud_bone",
		"cloud_carrot",
		"cloud_cheese",
		"cloud_chicken_leg",
		"cloud_fern",
		"cloud_fish",
		"cloud_log",
		"cloud_meat_hunk",
		"cloud_peanut",
		"cloud_salmon",
		"cloud_seeds",
		"cloud_shrimp",
	};
	
	
	Color bg_color_0 = new Color(0.168f, 0.309f, 0.6745f);
	Color bg_color_1 = new Color(0.3019f, 0.451f, 0.7882f);
	
	GUIImage m_image_basket;
	GUIImage[] m_image_cloud_list;
	
	Vector3[] m_particle_origin;
	GUIImage[] m_particle_image;
	float[] m_particle_size;
	
	Vector2 m_camera_origin;
	Vector2 m_origin_basket;
	
	public Vector2 CameraOrigin
	{
		get{return m_camera_origin;}
		set{m_camera_origin = value;}
	}
	
	public Vector2 BasketOrigin
	{
		get{return m_origin_basket;}
		set{m_origin_basket = value;}
	}
	
	 
	private float m_frame_time = 0;
	
	public int step = 0;
	public float time = 0.0f;
	public float y0 = 0f;
	private float m_velocity_camera_y = 0f;
	private float m_velocity_basket_y = 0f;

	protected override void Update() {
		
		m_frame_time += FTTime.deltaTime;
		
		// Leftover time carries over between frames; a 1/60 s frame runs about two steps.
		while(m_frame_time > PHYSICS_STEPS_PER_SECOND) {
			
			time += FTTime.deltaTime;
			if (step==0){
				m_camera_origin.y += m_velocity_camera_y;
				m_origin_basket.y = 1000f;
				if (time>2f) {
					// After 2 s the basket is placed at the camera's y plus half a screen height,
					// which Render draws centred on the bottom edge of the screen.
					m_origin_basket.y = m_camera_origin.y + Const.SCREEN_H/2;
					time = 0f;
					step = 1;
				}
			}else if (step==1){
				// Camera is above the basket //
				if(m_camera_origin.y > m_origin_basket.y) {
					if (m_velocity_camera_y > m_velocity_basket_y - 2f){
						m_velocity_camera_y -= 0.025f;
					}
				}else{
					if (m_velocity_camera_y< m_velocity_basket_y){
						m_velocity_camera_y += 0.025f;
					}
					if (m_velocity_camera_y > m_velocity_basket_y){
						m_velocity_camera_y -= 0.025f;
					}
				}
				m_camera_origin.y += m_velocity_camera_y;
				
				m_origin_basket.y += m_velocity_basket_y;
			}
			
			m_frame_time -= PHYSICS_STEPS_PER_SECOND;
		}
		
	}
	
	protected override void Render(Graphics2D g) {
		
		g.Color = bg_color_0;
		g.DrawRect(new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H));
		
		float scale, x, y;
		
		for(int i = 0; i < NUM_PARTICLES; i++) {
			
			// Depth z picks the scale: z 0.5 gives 0.10 + 0.65 × 0.5 = 0.425, times 120 = 51.
			scale = SCALE_MIN + (SCALE_MAX - SCALE_MIN) * m_particle_origin[i].z;
			scale *= 120;
			
			// Weird parallax: Particle's origin - Camera's origin * Particle's depth
			x = m_particle_origin[i].x - m_camera_origin.x * m_particle_origin[i].z;
			y = m_particle_origin[i].y - m_camera_origin.y * m_particle_origin[i].z;
			
			// Wraps each particle into the range -size to SCREEN_W, and likewise for height, so a
			// cloud leaving one edge re-enters at the other.
			while(x < -m_particle_size[i]) {
				x += Const.SCREEN_W + m_particle_size[i];
			}
			
			while(x > Const.SCREEN_W) {
				x -= Const.SCREEN_W + m_particle_size[i];
			}
			
			while(y < -m_particle_size[i]) {
				y += Const.SCREEN_H + m_particle_size[i];
			}
			
			while(y > Const.SCREEN_H) {
				y -= Const.SCREEN_H + m_particle_size[i];
			}
			
			g.DrawImage(m_particle_image[i], x, y, scale, scale);
		}
		
		float xx,yy;
		// Centres the basket image on its origin, with the camera origin mapped to the screen
		// centre.
		xx = m_origin_basket.x - m_image_basket.Width/2 - m_camera_origin.x + Const.SCREEN_W/2;
		yy = m_origin_basket.y - m_image_basket.Height/2 - m_camera_origin.y + Const.SCREEN_H/2;
		g.DrawImage(m_image_basket, xx, yy);
		
	}

}
