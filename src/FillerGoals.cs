using System;
using System.Text;
using UnityEngine;

public partial class FillerGoals : Filler, GUIButton.Listener
{
	public GoalPanelView[] m_goals;
	public ImageView[] m_bonus_dots;
	public GUIButton m_goals_button;
	public bool m_skipping_fills;
	public bool m_finished_animations;
	public ImageView m_go_outline;

	public const float FULL_WIDTH = 248;
	public const float FULL_HEIGHT = 259;
	public const float CENTER = 124;
	public const float HEADING_Y = 5;
	
	public const float GOALS_X = 7;
	public const float GOALS_Y = 30;
	public const float GOALS_PADDING = 0;
	
	public const float BONUS_PADDING = 4;
	public const float BONUS_LABEL_Y = 203;
	public const float BONUS_BG_Y = 201;
	public const float BONUS_DOT_SIZE = 11;
	public const float BONUS_DOT_X = 2.5f;
	public const float BONUS_DOT_Y = 2.5f;
	public const float BONUS_DOT_PADDING = 17;
	public const float BONUS_DOT_DELAY = 0.35f; // time delay between bonus stars dropping in
	
	public const float BUTTON_Y = 221;
	
	public const int BONUS_STARS_MAX = 5;
	private const int MAX_PARTICLES = 128;
	private const float PARTICLE_TIME = 0.5f;
	private const float PARTICLE_SPAWN_RATE = 0.1f; // rate at which particles spawn
	private static float[] STAR_STAGES = new float[]{0.25f, 0.40f}; // percentage of time when stars switch stages for movement
	
	// private vars
	private int m_num_stars;
	private GUIImage m_star_image;
	private GUIImage m_spark_image;
	
	/// <summary>
	/// Spare particles form a singly linked free list, and live ones move to m_particle_list, so
	/// sparks never allocate per frame. Nothing shown fills the free list, so the pool is capped by
	/// whatever is put there, at most MAX_PARTICLES.
	/// </summary>
	private Particle m_particle_freelist;
	private Particle m_particle_list;
	private Star m_star_list;
	
	private delegate float interpolation_func(float from, float to, float alpha);
	
	public FillerGoals() : this(Const.VECTOR_ZERO) { }
	
	// add a new spark particle
	private void spawnParticle(float x, float y, float vel_x, float vel_y)
	{
		// Once the pool is exhausted, new sparks are dropped silently rather than evicting older
		// ones.
		if(m_particle_freelist == null)
			return;
		
		Particle particle = m_particle_freelist;
		m_particle_freelist = particle.next;
		
		particle.x = x;
		particle.y = y;
		particle.vel_x = vel_x;
		particle.vel_y = vel_y;
		// Time counts down from 1 to 0 in seconds. LateRender also uses it as the alpha, so each
		// spark fades out linearly over one second.
		particle.time  = 1f;
		particle.next  = null;
		
		particle.next = m_particle_list;
		m_particle_list = particle;
	}
	
	/// <summary>
	/// Each frame advances the flying stars through their three movement stages, then ages the
	/// sparks and returns expired ones to the free list.
	/// </summary>
	protected override void Update()
	{
		// update flying bonus stars
		Star star = null;
		Star prev = null;
		
		prev = m_star_list;
		while(prev != null)
		{
			prev.time	+= FTTime.deltaTime;
			float alpha = prev.time;
			
			// A star's time is absolute seconds, and the stage bounds are fractions of duration.
			// For example, with duration 2 the stages switch at 0.5s and 0.8s.
			interpolation_func interpolation = new interpolation_func(Interpolation.smoothStep);
			UnityEngine.Vector2 p, n;
			// change stages depending on goal completion time
			if(prev.time < (prev.duration * STAR_STAGES[0]))
			{
				interpolation	= new interpolation_func(Interpolation.easeInBack);
				p = prev.p0;
				n = prev.n0;
				alpha = alpha / (prev.duration * STAR_STAGES[0]);
			}
			else if(prev.time < (prev.duration * STAR_STAGES[1]))
			{
				interpolation	= new interpolation_func(Interpolation.easeOutExpo);
				p = prev.n0;
				n = prev.n1;
				alpha -= (prev.duration * STAR_STAGES[0]);
				alpha = alpha / (prev.duration  * (STAR_STAGES[1] - STAR_STAGES[0]));
			}
			else
			{
				// An index of 5 or more marks a star that is still parked. It bobs around n1 until
				// AnimateNextStar subtracts BONUS_STARS_MAX and lets it finish its flight.
				if(prev.index >= 5)
				{
					prev.x = prev.n1.x + 37 * Mathf.Sin((prev.time - (prev.duration * STAR_STAGES[1])) * 0.5f);
					
					prev.y = prev.n1.y + 11 * Mathf.Sin(prev.time - (prev.duration * STAR_STAGES[1])*2f);
					prev = prev.next;
					continue;
				}
				
				interpolation	= new interpolation_func(Interpolation.easeInExpo);
				p = prev.n1;
				n = prev.p1;
				alpha -= (prev.duration * STAR_STAGES[1]);
				alpha = alpha / (prev.duration  * (1f - STAR_STAGES[1]));
				// The star shrinks from double size down to normal while it falls onto its dot.
				prev.scale = Interpolation.linear(2f, 1f, alpha);
			}
			
			prev.x = interpolation(p.x, n.x, alpha);
			prev.y = interpolation(p.y, n.y, alpha);
			
			// spawn sparks along the way
			prev.ptime += FTTime.deltaTime;
			// The loop catches up on every missed spawn interval, so a long frame emits several
			// sparks. For example, 0.25s accumulated gives two sparks with 0.05s carried over.
			while(prev.ptime > PARTICLE_SPAWN_RATE)
			{
				// add in a spread of the sparkle
				float rx = prev.x + UnityEngine.Random.value*5;
				float ry = prev.y + UnityEngine.Random.value*5;
				
				// velocity straight up
				spawnParticle(rx, ry, 0, 64f + UnityEngine.Random.value*64f);
				prev.ptime -= PARTICLE_SPAWN_RATE;
			}
			
			// star at end of journey
			if(prev.time >= prev.duration)
			{
				// play audio for star landing
				Audio.PlaySound(SFX.BUTTON_YES);
				
				// set the final star
				m_bonus_dots[prev.index].Alpha = 1;
				
				// remove completed star
				if(star == null)
					m_star_list = prev.next;
				else
					star.next = prev.next;
				// The predecessor (star) stays unchanged when a node is unlinked, so the next node
				// is joined to the right neighbour.
				prev = prev.next;
				continue;
			}
			
			// move to next star
			star = prev;
			prev = prev.next;
		}
		// update particles
		Particle particle = null;
		Particle _prev_particle = null;
		
		_prev_particle = m_particle_list;
		while(_prev_particle != null)
		{
			_prev_particle.time	-= FTTime.deltaTime;
			_prev_particle.x += _prev_particle.vel_x * FTTime.deltaTime;
			_prev_particle.y += _prev_particle.vel_y * FTTime.deltaTime;
			
			// particle completed
			if(_prev_particle.time <= 0)
			{
				// The node is kept before advancing, because its next field is overwritten when it
				// is pushed onto the free list.
				Particle _complete = _prev_particle;
				
				// remove completed particles
				if(particle == null)
					m_particle_list = _prev_particle.next;
				else
					particle.next = _prev_particle.next;
				_prev_particle = _prev_particle.next;
				
				// put back in freelist
				_complete.next = m_particle_freelist;
				m_particle_freelist = _complete;
				continue;
			}
			
			// move to next particle
			particle = _prev_particle;
			_prev_particle = _prev_particle.next;
		}
	}
	
	private bool IsClosing()
	{
		return m_tsm.State == BaseState.EXITING || m_tsm.State == BaseState.GONE;
	}
	
	protected override void LateRender (Graphics2D g)
	{
		// graph doesn't exist at first, so do not render
		if(IsClosing()) return;
		
		// render sparkles
		for(Particle particle = m_particle_list; particle != null; particle = particle.next)
		{
			// The remaining lifetime runs from 1 to 0 and doubles as the opacity.
			g.SetAlpha(particle.time);
			g.DrawImage
			(	
				m_spark_image, 
				particle.x, 
				particle.y,
				m_spark_image.Width, 
				m_spark_image.Height
			);
		}
		
		// Alpha is reset so the stars do not inherit the last spark's fade.
		g.SetAlpha(1);
		
		// render the bonus stars that are falling
		for(Star star = m_star_list; star != null; star = star.next)
		{
			// larger at top
			g.DrawImage
			(	
				m_star_image, 
				star.x, 
				star.y,
				star.scale * m_star_image.Width,
				star.scale * m_star_image.Height
			);
		}
	}
	
	/// <summary>
	/// The switch reads m_tsm.State rather than the state argument.
	/// </summary>
	public override void StateChanged (BaseState state)
	{
		switch(m_tsm.State)
		{
		case BaseState.SETUP:
			
			// reveal filled panels
			for(int index = 0; index < BONUS_STARS_MAX; index++)
			{
				// Dots for stars that are already earned start lit, and the rest start hidden.
				if(m_num_stars > index)
					m_bonus_dots[index].Alpha = 1;
				else
					m_bonus_dots[index].Alpha = 0;
			}
			
			// reset the continue button, start off invisible
			m_goals_button.Hidden = true;
			m_goals_button.Alpha = 0;
			m_goals_button.Title = "";
			
			// reset flag when filling goal panels and finishing animations
			m_skipping_fills = false;
			m_finished_animations = false;
			
			break;
			
		// Only the first visible goal panel is started here. Each later one is started from
		// GoalFinished, so the panels fill one after another.
		case BaseState.IDLE:
			
			// animate goals
			for(int index = 0; index < m_goals.Length; index++) 
			{
				if(m_goals[index].Hidden == false)
				{
					m_goals[index].Activate(false);
					break;	
				}
			}
			break;
			
		case BaseState.EXITING:
			
			// if we are tapping the screen during entering, skip all animations once
			SkipFills();
			
			break;
		}
	}
	
	public override void Skip()
	{
		// close the filler
		Close();
	}
	
	/// <summary>
	/// The same button acts as skip while the panels are filling, and as continue once
	/// m_finished_animations is set.
	/// </summary>
	public void GUIButtonPressed(GUIButton button, GUIEvent evt)
	{
		BaseState state = m_tsm.State;
		// can't do anything until finished idling
		if(state != BaseState.IDLE)
			return;
		
		// goals continue button pressed
		if(m_finished_animations)
		{
			// animate bonus stars if applicable
			if(m_num_stars >= BONUS_STARS_MAX)
			{
				AnimateBonusTime();
				// The flag is cleared so a second press during the star animation does not start
				// it again or close the screen.
				m_finished_animations = false;
			}
			else
			{
				// close everything afterward
				button.Hidden = true;
				Close();
			}
		}
		// skip all filling animations
		else
		{
			// this is the skip button during above all filling animations
			SkipFills();
		}
	}
	
	/// <summary>
	/// This only runs when all BONUS_STARS_MAX stars are earned. It fades every dot and gives each
	/// one a ring of sparks before the stars fly.
	/// </summary>
	private void AnimateBonusTime()
	{
		float duration 		= 0.30f;
	
		// kill button interaction
		m_goals_button.HandlesEvents = false;
		
		// delay bonus stars from starting, fade out panels
		for(int index = 0; index < BONUS_STARS_MAX; index++)
		{
			// add stars on bottom bar
			ImageView bonus_dot = m_bonus_dots[index];
			bonus_dot.Tweener
					.Using(new Interpolation.Delegate(Interpolation.smoothStep))
					.ForDuration(duration)
					.FadeTo(0)
					.Tween();
			
			// add a sparkle
			int velocity = 16;
			for(int num_spawns = 0; num_spawns < 5; num_spawns++)
			{
				// random shoot off of the star
				float rad = num_spawns * Mathf.PI * 2/5.0f;
				
				// spawn particles
				float rx, ry;
				rx = bonus_dot.Center.x + bonus_dot.Superview.X - ((m_spark_image.Width) * 0.5f);
				// Width is used for the vertical offset as well, which centres the spark only if
				// the spark image is square.
				ry = bonus_dot.Center.y + bonus_dot.Superview.Y - ((m_spark_image.Width) * 0.5f);
				spawnParticle(rx, ry, Mathf.Cos(rad) * velocity, Mathf.Sin(rad) * velocity);
			}
		}
		
		// start bonus stars
		AnimateNextStar(null);
	}
	
	/// <summary>
	/// On each call, this releases the first star that is still parked and schedules itself again
	/// after twice BONUS_DOT_DELAY. Once no parked star is left, it closes the screen after the
	/// same delay.
	/// </summary>
	private void AnimateNextStar(Tweenable obj)
	{
		Star next = null;
		
		next = m_star_list;
		while(next != null)
		{
			// can't swoosh until fully on panel
			if(next.index < BONUS_STARS_MAX)
			{
				next = next.next;
				continue;	
			}
			
			// set up start location to be the current location,
			// we want to swoosh now
			next.n1.x = next.x;
			next.n1.y = next.y;
			next.index -= BONUS_STARS_MAX;
			// STAR_STAGES[1] is a fraction, so it is scaled by the duration to give a time in seconds.
			next.time = next.duration * STAR_STAGES[1];
			// don't delay actual swoosh animation, vs dropping down onto GoalPanel which has delay
			Tweener.ForDuration(BONUS_DOT_DELAY * 2).Tween(new IGTweener.CallbackDelegate(AnimateNextStar));
			return;
		}
		
		// no more stars to animate, delay finishing goals
		Tweener.ForDuration(BONUS_DOT_DELAY * 2).Tween(
			delegate(Tweenable t) {
				Close();
			}
		);
	}
	
	/// <summary>
	/// A finished panel either starts the next visible panel or, if it was the last visible one,
	/// shows the continue button and starts the pulses.
	/// </summary>
	public void GoalFinished(GoalPanelView view)
	{
		// figure out which goal we just finished
		int index;
		// If view is not in m_goals, index ends at Length, and the m_goals[index+1] check below
		// would go out of range.
		for(index = 0; index < m_goals.Length; index++)
		{
			if(m_goals[index] == view)
				break;	
		}
		
		// if this was the last goal, start up the continue button
		if(index == m_goals.Length - 1 || m_goals[index+1].Hidden)
		{
			m_goals_button.Hidden = false;
			m_goals_button.Tweener
					.ForDuration(0.30f)
					.Using(new Interpolation.Delegate(Interpolation.smoothStep))
					.FadeTo(1)
					.Tween();
			
			// if we are skipping, continue button fade should be done already.
			if(m_skipping_fills)
				m_goals_button.Tweener.CompleteAllTweens();
			
			// animate completed goal BG pulsing
			foreach (GoalPanelView goal_view in m_goals)
			{
				if(!goal_view.Hidden && goal_view.m_completed)
					goal_view.bg_complete.Tweener
						.ForDuration(GoalIconView.ANIMATE_DURATION)
						.Tween(new IGTweener.CallbackDelegate(goal_view.TweenCallback_Pulsate));
			}
			
			// we have finally finished all possible animations
			m_finished_animations = true;
		}
		else
		{
			// animate the next goal
			m_goals[index+1].Activate(false);
		}
	}
	
	/// <summary>
	/// goals, fills and newFills must each have at least m_goals.Length entries. On a level intro,
	/// the bar starts empty instead of at the previous progress.
	/// </summary>
	public void Refresh(bool levelIntro, Goal[] goals, float[] fills, float[] newFills)
	{
		// continue button title, refresh it
		m_goals_button.Title = (levelIntro) ? "Start Feeding!" : "Continue";

		// refresh all the triple goals
		for(int index = 0; index < m_goals.Length; index++)
		{
			// A goal with the DEBUG id means there is no goal for this slot, so its panel is
			// hidden.
			if(goals[index].id == GoalID.DEBUG)
				m_goals[index].Hidden = true;
			else
				m_goals[index].Refresh(goals[index], (levelIntro) ? 0 : fills[index], newFills[index]);
		}
	}
	
	/// <summary>
	/// This runs at most once per SETUP, since the StateChanged SETUP case clears m_skipping_fills.
	/// Calling it marks the animations as finished even before the panels report back.
	/// </summary>
	public void SkipFills()
	{
		// if skip fills animation all already has happened once, no need to run the code again.
		if(m_skipping_fills)
			return;
		
		m_skipping_fills = true;
		for(int panel_index = 0; panel_index < m_goals.Length; panel_index++)
		{
			if(m_goals[panel_index].Hidden == false)
				m_goals[panel_index].Skip();
		}
		
		// no more animation cues to wait for
		m_finished_animations = true;
	}
	
	public void Print()
	{
		//print super class
		Debug.Log(ToString());
		
		//print classes members class
		Debug.Log("Filler Panels:");
		for(int index = 0; index < m_goals.Length; index++) 
		{
			m_goals[index].Print();
		}
	}

	public override string ToString() 
	{
		StringBuilder buffer = new StringBuilder();
		
		buffer.Append(base.ToString());
		
		return buffer.ToString();
	}
}
