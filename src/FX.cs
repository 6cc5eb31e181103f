/*
 * Builds short-lived visual effects by adding image subviews to a parent GUIView, giving each a
 * start position, scale and alpha, queuing tweens on its Tweener, and starting a Timer that calls
 * KillViewCallback to cancel the tweens and detach the view when its lifetime ends. Event methods
 * choose counts, distances, lifetimes and random angles, then hand off to the shared
 * CreateParticleView and CreateSmokeEffect helpers. Tweens on one view are queued in call order,
 * so a Wait or an empty tween delays everything queued after it. PlosionView draws its particles
 * itself from elapsed time and removes itself, and TutorialCellView starts its intro tweens from
 * an FSM state change.
 */
using UnityEngine;


public static class FX
{
	//-----------------------------------------------------------------------
	// Constants
	//-----------------------------------------------------------------------
	public const float TIME_STAR_BURST 	= 0.5f;
	
	//-----------------------------------------------------------------------
	// Event handling
	//-----------------------------------------------------------------------
	static Vector2 OriginFromCenter(GUIView view, Vector2 center)
	{
		// Turns a center point into a top-left origin, e.g. a 64x32 view centered at (100,100)
		// gets origin (68,84).
		Vector2 origin = new Vector2(center.x - view.Width/2, center.y - view.Height/2);
		return origin;
	}
	
	public static void EventPotionActivate(GUIView parent, Vector2 center, PowerupType potion)
	{
		
		// A tilt of π/16 (11.25°) that the rotation steps swing between.
		float angle_step = 
			(float)System.Math.PI/16;
		int steps = 8;
		
		GUIImage image = GUIImage.Load(potion.ToString().ToLower());
		
		ImageView view = CreateParticleView(parent, image, 1);
		view.Center = center;
		
		// Eight 0.125 s steps alternate between rotating to -π/16 and +π/16 while alpha falls 1,
		// 0.875 … 0.125; together they fill the 1 s lifetime given to CreateParticleView.
		for(int i = 0; i < steps; i++)
		{
			float multiplier = i % 2 == 0 ? -1 : 1;
			float alpha = 1.0f - (float)i/(float)steps;
			view.Tweener.
				ForDuration(0.125f).
				Using(Mathf.Lerp).RotateTo(angle_step * multiplier).FadeTo(alpha).
				Tween();
		}
		
		
	}
	
	public static void EventPotionMutate(GUIView parent, Vector2 center, float delay, Color shade)
	{
		int num_particles = 4;
			
		// Random starting angle in [0, 2π).
		float off 	= Random.value * Mathf.PI * 2.0f;
		
		for(int i = 0; i < num_particles; i ++)
		{
			// Each particle turns a further 45° to 135°, so the four smoke puffs never start at
			// the same angle.
			off += Mathf.PI/4.0f + Random.value * Mathf.PI/2;
			
			GUIImage image = GetSmokeParticleImage();
			// Top-left corner that puts the image's center on the given center.
			Vector2 p0 = center + new Vector2(-image.Width/2, -image.Height/2);
			
			Vector2 dir = new Vector2(
				Mathf.Cos(off),
				-Mathf.Sin(off));
			float dist = 32;
			
			float life = 1.0f;
		
			Vector2 offset = new Vector2(0,0);
			
			float end_scale 	= 1.50f;
			
			// The kill timer covers the delay plus the 1 s motion.
			ImageView view = CreateParticleView(parent, image, life+delay);
			view.Origin = p0;
			// The puff stays invisible at scale 1.5 through the delay, snaps to full alpha with a
			// zero-length tween, then drifts 32 px out while fading and shrinking to 0.
			view.Alpha 	= 0;
			view.SetScale(end_scale);
			// A random blend between the given shade and white, so puffs differ slightly in color.
			view.Tint = Color.Lerp(shade, Color.white, Random.value);
			
			view.Tweener.Wait(delay);
			view.Tweener.ForDuration(0).FadeTo(1.0f).Tween();
			view.Tweener.ForDuration(life).Using(Mathf.Lerp).
				MoveTo(p0 + (dir * dist) + offset).FadeTo(0.0f).ScaleTo(0.0f).Tween();
		}
	}
	
	public static void EventBombExploded(GUIView parent, Vector2 origin, float duration)
	{
		// bigger smoke
		for(int i = 0; i < 16; i ++)
		{
			// Sixteen puffs with random travel 8–128 px, life 0.5–1.5 s and start scale 5–10;
			// CreateSmokeEffect shrinks each back to scale 1.
			float dist = Random.Range(8f, 128f);
			float life = Random.Range(0.5f, 1.5f);
			float scale = Random.Range(5f, 10f);
			CreateSmokeEffect(parent, origin, dist, life, scale);
		}
	
		CreateBombShockwave(parent, origin, duration);
	}
	
	public static void EventFoodExplodedByShockwave(GUIView parent, Vector2 origin)
	{
		// bigger smoke
		for(int i = 0; i < 4; i ++)
		{
			float dist = Random.Range(32f, 64f);
			// Both bounds are 1, so life is always 1 s.
			float life = Random.Range(1.0f, 1.0f);
			float scale = Random.Range(2.5f, 5);
			CreateSmokeEffect(parent, origin, dist, life, scale);
		}
	}
	
	
	public static void EventLawnmowerProducesExhaust(GUIView parent, 
		Vector2 origin, Dir direction)
	{
		// Each call plays the sound and emits a single puff.
		Audio.PlaySound(SFX.LAWNMOWER_PUFF, 2.0f);
		
		
			GUIImage image = GetSmokeParticleImage();
			
			
			float dist 			=32;
			
			float life 			= 0.75f;
			
			float end_scale 	= Random.Range(0.5f, 1.0f);;
			
			float spread_angle_deg = 90.0f; // *2, since this spread is + AND -;
		
			// Shifts the point by half the image size so the puff is centered on it.
			origin += new Vector2(image.Width/2, image.Height/2) * -1;
			
			// Points opposite the direction's angle ((int)direction × 90 + 180), jittered by ±45°;
			// e.g. direction value 1 gives 270°, so 225°–315°.
			float angle 	= (int)direction * 90 + 180 + Random.Range(-spread_angle_deg/2,spread_angle_deg/2);
			angle *= Mathf.Deg2Rad;
			
			// Intro and outro each take half the life, 0.375 s, adding up to the 0.75 s timer.
			float intro 	= life/4 * 2 ;
			float outro 	= life/4 * 2;
			
			Vector2 p0 = origin; 
			
			Vector2 dir = new Vector2(
				Mathf.Cos(angle),
				-Mathf.Sin(angle));
			
			// The first leg covers half of the 32 px; the second leg, along the same direction,
			// covers the rest.
			Vector2 p1  = p0 + dir * (dist/4 * 2);
			
			Vector2 dir2 = new Vector2(
				Mathf.Cos(angle),
				-Mathf.Sin(angle));
			
			Vector2 p2  = p1 + dir2 * (dist/4 * 2);
			
			
			
			ImageView view = CreateParticleView(parent, image, life);
			view.Origin = p0;
			view.Scale 	= new Vector2(0.5f, 0.5f);
			
			view.Alpha 	= 0;
			// The image is rotated to the direction without the random jitter.
			view.Angle 	= (int)direction * 90 * Mathf.Deg2Rad;
			
			view.Tweener.
				ForDuration(intro).Using(Interpolation.easeOutBack).FadeTo(1.0f).ScaleTo(end_scale, end_scale).
				Using(Mathf.Lerp).MoveTo(p1.x, p1.y).Tween();
			
			view.Tweener.
				ForDuration(outro).Using(Mathf.Lerp).
				FadeTo(0.0f).ScaleTo(0.0f).
				MoveTo(p2.x, p2.y).
				Tween();
	}
	

	
	public static void EventPowerupSpawn(GUIView parent, Vector2 origin)	
	{
		GUIImage image 	= GUIImage.Load("particle_star");
		
		float life 	= 0.5f;
		float dist = 32;
		// 1/√2 scaled, so diagonal stars also end 32 px away (about 22.6 px on each axis).
		float dist_d = 0.70710677f * dist;
		
		
		// With Interpolation_Sine each star moves out to its target at mid-life and back to the
		// origin; equal start and end scale and alpha keep those constant.
		CreateParticleView(parent, image,origin, new Vector2(origin.x-dist,origin.y), 1.5f,1.5f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);			
		CreateParticleView(parent, image,origin, new Vector2(origin.x+dist,origin.y), 1.5f,1.5f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		CreateParticleView(parent, image,origin, new Vector2(origin.x,origin.y-dist), 1.5f,1.5f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		CreateParticleView(parent, image,origin, new Vector2(origin.x,origin.y+dist), 1.5f,1.5f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		
		CreateParticleView(parent, image,origin, new Vector2(origin.x-dist_d,origin.y-dist_d), 1.0f,1.0f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		CreateParticleView(parent, image,origin, new Vector2(origin.x+dist_d,origin.y-dist_d), 1.0f, 1.0f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		CreateParticleView(parent, image,origin, new Vector2(origin.x-dist_d,origin.y+dist_d), 1.0f,1.0f,1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
		CreateParticleView(parent, image,origin, new Vector2(origin.x+dist_d,origin.y+dist_d), 1.0f,1.0f, 1.0f, 1.0f, life, 0.0f, Interpolation_Sine);	
	}
	
	public static void CreateStarShimmer(GUIView parent, Vector2 origin)
	{
		GUIImage star = GUIImage.Load("particle_star");
		
		// Spawn area as wide as HEADING_FONT, centered on origin.x, reaching half that height from
		// origin.y.
		Rect spawn_rect = new Rect(origin.x - Const.HEADING_FONT/2, origin.y, Const.HEADING_FONT*1, Const.HEADING_FONT/2);

		float star_spread_time = 1.0f;
		
		int num_stars = 32;
		
		float star_life = 0.5f;
		
		for(int i = 0; i < num_stars; i ++)
		{
			Vector2 star_origin = Math.RandomVector(spawn_rect);
			// Each star rises 16–32 px straight up.
			Vector2 star_dest = new Vector2(star_origin.x, star_origin.y - Random.Range(16f, 32f));
			
			float star_start_scale = Random.Range(0.25f, 1.0f);
			float star_start_alpha = 1.0f;
			float star_end_alpha = 0f;
			float star_end_scale = 0.0f;
			
			// Start delays are spread evenly over 1 s: 1/32 s apart, the last at 0.96875 s.
			float star_params_delay = star_spread_time / num_stars * i;
		
			CreateParticleView(parent, star, 
				star_origin, star_dest, 
				star_start_scale, star_end_scale, 
				star_start_alpha, star_end_alpha, 
				star_life, 
				star_params_delay);
		}
	}
	
	public static void EventSprinklerPressed(GUIView parent, Vector2 origin, float scale)
	{
		GUIImage image 	= GUIImage.Load("particle_water");
		float life 	= 2.0f;
		// A y coordinate 32 px above the origin, not a distance; the drop moves there in 1 s and
		// returns in the next, filling the 2 s life.
		float dist = origin.y - 32;
		ImageView view = CreateParticleView(parent, image, life);
		
		view.Origin = origin;
		
		view.Tweener.Using(Mathf.Lerp).
			ForDuration(1.0f).MoveTo(origin.x,dist).
			Tween();
		
		view.Tweener.Using(Mathf.Lerp).
			ForDuration(1.0f).MoveTo(origin.x,origin.y).
			Tween();
			
	}
	
	public static void CreateTimerSparkEffect(GUIView parent)
	{
		int num_sparks 	= 16;
		// All spark durations are multiplied by the current time scale.
		float div 		= FTTime.timeScale;
		
		ImageView[] sparks = new ImageView[num_sparks];
		
		for(int i = 0; i < num_sparks; i ++)
		{
			ImageView view 	= new ImageView();
			view.Image 		= GUIImage.Load("image.spark");
			view.Alpha 		= 0;
			view.HandlesEvents = false;
			sparks[i] 		= view;
			
			parent.AddSubview(view);
		}
		
		for(int i = 0; i < num_sparks; i ++)
		{
		
			// A random start of 0–0.5 s keeps the sparks out of step.
			sparks[i].Tweener.Wait(Random.value * 0.5f);
			// Five cycles of re-placing, fading in over 0.25, holding 0.4 and fading out over 0.25
			// take 1.0 s each before scaling; a final zero-length tween removes the spark, since
			// these views get no Timer.
			for(int j = 0; j < 5; j ++)
			{
				sparks[i].Tweener.ForDuration(0.1f*div).Tween(CreatTimerSparkEffect_InitSpark);
				sparks[i].Tweener.Using(Interpolation.smoothStep).ForDuration(0.25f*div).FadeTo(1.0f).Tween();
				sparks[i].Tweener.Wait(0.40f * div);
				sparks[i].Tweener.Using(Interpolation.smoothStep).ForDuration(0.25f*div).FadeTo(0.0f).Tween();
			}
			sparks[i].Tweener.ForDuration(0.0f).Tween(KillViewCallback);
		}
	}
	
	static void CreatTimerSparkEffect_InitSpark(Tweenable obj)
	{
		// Scale between 0.25 and 0.5, a random screen position, and an angle of either 0 or π/4;
		// alpha is reset so the next fade-in starts from invisible.
		float scale = 0.25f + Random.value * 0.25f;
		GUIView spark 	= (GUIView)obj;
		
		spark.X = Random.value * Const.SCREEN_W;
		spark.Y = Random.value * Const.SCREEN_H;
		spark.Scale 	= new Vector2(scale,scale);
		spark.Angle 	= Random.value <= 0.5f ? 0 : Mathf.PI/4;
		spark.Alpha 	= 0;
	}
	
	
	/// <summary>
	/// Only adds the view and schedules its removal; callers set position and tweens.
	/// </summary>
	static ImageView CreateParticleView(GUIView parent, GUIImage img, float duration)
	{
		ImageView view 		= new ImageView(img);
		parent.AddSubview(view);
		
		Timer time 	= new Timer(KillViewCallback, duration, false, view);
		time.Start();
		
		return view;
	}
	
	public static ImageView CreateParticleView(GUIView parent, 
		GUIImage image, 
		Vector2 p0, Vector2 p1, 
		float s0, float s1, 
		float a0, float a1,
		float duration,
		float delay)
	{
		// Defaults to linear interpolation.
		return CreateParticleView(parent, image, p0, p1,s0,s1,a0,a1,duration, delay, Mathf.Lerp);
	}
	
	public static ImageView CreateParticleView(GUIView parent, 
		GUIImage image, 
		Vector2 p0, Vector2 p1, 
		float s0, float s1, 
		float a0, float a1,
		float duration,
		float delay,
		Interpolation.Delegate func
		)
	{
		
		ImageView view = new ImageView(image);
		parent.AddSubview(view);
	
		// Start is given as a center, and the MoveTo target subtracts half the view size, so p0
		// and p1 both mean centers.
		view.Center = p0;
		view.Scale 	= new Vector2(s0,s0);
		view.Alpha 	= 0;
		
		// An empty tween of length delay keeps the view at alpha 0 before it snaps to a0.
		view.Tweener.
			ForDuration(delay).
			Tween();
		
		view.Tweener.
			ForDuration(0).
			FadeTo(a0).
			Tween();
		
		view.Tweener.
			Using(func).
			ForDuration(duration).
			MoveTo(p1.x-view.Width/2, p1.y-view.Height/2).
			ScaleTo(s1).
			FadeTo(a1).
			Tween();

		
		// Lifetime includes the delay.
		Timer time 	= new Timer(KillViewCallback, duration + delay, false, view);
		time.Start();
		
		return view;
	}
	
	public static ImageView CreateSmokeEffect(GUIView parent, Vector2 origin)
	{
		// Random travel of 0–32 px at scale 1 for 1 s.
		return CreateSmokeEffect(parent, origin, 
			Random.Range(0f,32f), 1, 1, Random.value * Mathf.PI * 2);
	}
	
	public static ImageView CreateSmokeEffect(GUIView parent, Vector2 origin, 
		float speed, 
		float life,
		float scale)
	{
		return CreateSmokeEffect(parent, origin, speed, life, scale, 
			Random.value * Mathf.PI * 2);
	}
	
	public static ImageView CreateSmokeEffect(GUIView parent, Vector2 origin, 
		float speed, 
		float life,
		float scale,
		float angle)
	{
	
		GUIImage image 	= GUIImage.Load("image.particle_smoke");
		
		ImageView view 	= new ImageView(image);
		view.Center 	= origin;
		view.Scale 		= new Vector2(scale, scale);
			
		parent.AddSubview(view);
		
		// The view moves by speed in total over its life, measured from its top-left; unlike the
		// other effects, sine is not negated here.
		float x1 = view.X + Mathf.Cos(angle) * speed;
		float y1 = view.Y + Mathf.Sin(angle) * speed;
			
		view.Tweener.
		Using(Mathf.Lerp).
			ForDuration(life).
			ScaleTo(1).
			FadeTo(0).
			MoveTo(x1, y1).
			Tween();
		
		Timer time 	= new Timer(KillViewCallback, life, false, view);
		time.Start();
		
		return view;
	}
	
	
	public static ImageView CreateBombShockwave(GUIView parent, 
		Vector2 origin, float duration)
	{
		GUIImage image 	= GUIImage.Load("tornadoring");
		ImageView iv	= new ImageView(image);
		
		iv.Center 	= origin;
		iv.Scale 	= new Vector2(0,0);
		iv.Tint 	= Color.red;
		
		
		parent.AddSubview(iv);
		
		// End scale of 10.
		float radius = 5f * 2;
		
		iv.Tweener.
			ForDuration(duration + 0.2f).Using(Mathf.Lerp).
			ScaleTo(radius).
			FadeTo(0).
			Tween();
		
		// The timer fires at duration, and KillViewCallback then cancels the tween set for
		// duration + 0.2 s.
		Timer time 	= new Timer(KillViewCallback, duration, false, iv);
		time.Start();
		
		return iv;
	}
	
	public static PlosionView CreateFoodPlosion(GUIView parent, Vector2 origin)
	{
	
		PlosionView pv	= new PlosionView(origin);
		
		parent.AddSubview(pv);
		// Sent to the back so its particles draw behind the parent's other subviews.
		parent.SendSubviewToBack(pv);
        
		return pv;
	}
	
	static void KillViewCallback(object data)
	{
		// Both Timers and the spark's final tween call this; data must be a GUIView or the cast
		// throws.
		GUIView view = (GUIView)data;
		view.Tweener.CancelTweens();
		view.RemoveFromSuperview();
		view.Hidden = true;
	}
	
	static float Interpolation_Sine(float r0, float r1, float t)
	{
		// sin(tπ) is 0 at t=0 and t=1 and 1 at t=0.5, so the value goes r0 → r1 → r0; at t=0.25 it
		// is r0 + 0.707(r1−r0).
		float st = Mathf.Sin(t * Mathf.PI);
		return (r1-r0) * st + r0;
	}
	
	static GUIImage GetSmokeParticleImage()
	{
		// Range with int arguments excludes 3, so three variants, each equally likely.
		int variant = Random.Range(0,3);
		if(variant == 0)
		{
			return GUIImage.Load("particle_smoke_1");
		}
		else if(variant == 1)
		{
			return GUIImage.Load("particle_smoke_2");
		}
		return GUIImage.Load("particle_smoke_4");
	}
}

public class PlosionView : GUIView
{
	
	const float TIME_ACTIVE = 0.5f;
	
	const int NUM_PARTICLES = 16;
	
	float m_time_spawn;
	
	public PlosionView(Vector2 origin)
	{
		// A 3x3 frame centered on the origin.
		Rect frame = new Rect(0,0, 3,3);
		Frame = frame;
		Center = origin;
		
		m_time_spawn = FTTime.time;
	}
    float t;
	protected override void Update ()
	{
		// t drives Render; removal happens once 0.5 s have passed.
		t = FTTime.time - m_time_spawn;
		if(FTTime.time - m_time_spawn >= TIME_ACTIVE)
		{
			RemoveFromSuperview();
		}
		
		
	}
	
	
	
	protected override void Render (Graphics2D g)
	{
		// π/8 × 16 particles makes one full circle.
		float angle_step = 
			(float)System.Math.PI/8;
		float angle = 0.0f;
		
		g.SetColor(Color.white);
		// Alpha falls linearly to 0 at TIME_ACTIVE.
		g.SetAlpha(1.0f - t/TIME_ACTIVE);
		for(int i = 0; i < NUM_PARTICLES; i ++)
		{
			float dist;
			// Even particles move 80 px/s and odd ones 60 px/s, so at 0.5 s they are 40 and 30 px
			// out.
			if(i % 2 == 0)
				dist = t * 80;
			else
				dist = t * 60;
		
			float x = Mathf.Cos(angle) * dist;
			float y = Mathf.Sin(angle) * dist;
			// A 2x2 square centered on the computed point.
			g.DrawRect(x - 1, y - 1, 2,2);
			angle += angle_step;
		}
	}
}


public class TutorialCellView : GUIView
{
	/// <summary>
	/// Only STATE_INTRO has entry behavior in FSM_Enter.
	/// </summary>
	private const int STATE_INTRO 	= 0;
	private const int STATE_IDLE 	= 1;
	private const int STATE_OUTRO 	= 2;
	
	private GUIView		m_view_root;
	private ImageView 	m_image_cell; 
	private FSM  	m_fsm;
	
	public TutorialCellView()
	{
		m_image_cell 		= new ImageView();
		m_image_cell.Image 	= GUIImage.Load("combo255");
		AddSubview(m_image_cell);
		m_view_root 		= this;
		
		m_fsm = new FSM();
		m_fsm.EnterStateDelegate = FSM_Enter;
		m_fsm.State = STATE_INTRO;
	}
	
	void FSM_Enter(int state)
	{
		switch(state)
		{
		case STATE_INTRO:
			// Scales the whole cell to 1 over 5.5 s while the image rotates to 360, using its own
			// interpolation.
			m_view_root.Tweener.Using(Interpolation.smoothStep).ScaleTo(1,1).ForDuration(5.5f).Tween();
			m_image_cell.Tweener.Using(Interpolation.lerp).RotateTo(360).ForDuration(5.5f).Tween();
			break;
		}
	}
	
	
}
