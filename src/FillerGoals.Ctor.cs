using UnityEngine;

public partial class FillerGoals
{
	private const float STAR_DURATION = 1.5f;

	/// <summary>
	/// A heading, a panel for each current goal, the bar of bonus dots and the continue button. The
	/// dots already earned in earlier levels start lit.
	/// </summary>
	public FillerGoals(Vector2 offset) : base(new Rect(offset.x, offset.y, FULL_WIDTH, FULL_HEIGHT))
	{
		m_star_image = GUIImage.Load("image.bonus_star");
		m_spark_image = GUIImage.Load("image.bonus_spark");
		m_num_stars = FTModel.Player.NumBonusDots();
		for (int i = 0; i < MAX_PARTICLES; i++)
		{
			Particle particle = new Particle();
			particle.next = m_particle_freelist;
			m_particle_freelist = particle;
		}

		LabelView heading = new LabelView(new Rect(0, HEADING_Y, FULL_WIDTH, 20), GUIFont.Load("font.floraless_stroked_64pt"), "Goals");
		heading.TextColor = Colours.MENU_WHITE;
		heading.TextAnchor = GUIAnchor.Middle;
		AddSubview(heading);

		m_goals = new GoalPanelView[Avatar.CURRENT_GOALS];
		for (int i = 0; i < m_goals.Length; i++)
		{
			m_goals[i] = new GoalPanelView(new Rect(GOALS_X, GOALS_Y + i * (GoalPanelView.HEIGHT + GOALS_PADDING), GoalPanelView.WIDTH, GoalPanelView.HEIGHT), i);
			m_goals[i].m_goal_finished = GoalFinished;
			m_goals[i].m_fill_finished = GoalFilled;
			AddSubview(m_goals[i]);
		}

		ImageView bonus_bg = new ImageView(GUIImage.Load("image.bonus_bar_bg"));
		bonus_bg.Origin = new Vector2((FULL_WIDTH - bonus_bg.Width) / 2, BONUS_BG_Y);
		AddSubview(bonus_bg);
		m_bonus_dots = new ImageView[BONUS_STARS_MAX];
		for (int i = 0; i < BONUS_STARS_MAX; i++)
		{
			m_bonus_dots[i] = new ImageView(new Rect(BONUS_DOT_X + BONUS_PADDING + i * BONUS_DOT_PADDING, BONUS_DOT_Y, BONUS_DOT_SIZE, BONUS_DOT_SIZE), m_star_image);
			bonus_bg.AddSubview(m_bonus_dots[i]);
		}

		m_go_outline = new ImageView(GUIImage.Load("image.placeholder_button_long"));
		m_go_outline.Origin = new Vector2((FULL_WIDTH - m_go_outline.Width) / 2, BUTTON_Y);
		AddSubview(m_go_outline);

		m_goals_button = new GUIButton(GUIImage.Load("image.green_button_long_idle"));
		m_goals_button.X = (FULL_WIDTH - m_goals_button.Width) / 2;
		m_goals_button.Y = BUTTON_Y;
		m_goals_button.Font = GUIFont.Load("font.floraless_stroked_64pt");
		m_goals_button.TitleColor = Colours.WHITE;
		m_goals_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.green_button_long_down"));
		m_goals_button.SetListener(this);
		AddSubview(m_goals_button);
		m_tsm.State = BaseState.SETUP;
	}

	/// <summary>
	/// A goal met this level sends a star from its panel up and over to the next bonus dot. Once
	/// all the dots are lit, further stars wait above the bar for the bonus round.
	/// </summary>
	private void GoalFilled(GoalPanelView view)
	{
		if (!view.m_completed)
			return;

		int index = m_num_stars++;
		FTModel.Player.AddBonusDot();
		ImageView dot = m_bonus_dots[index % BONUS_STARS_MAX];

		Star star = new Star();
		star.index = index;
		star.duration = STAR_DURATION;
		star.p0 = view.Origin + new Vector2(GoalPanelView.ICON_X, GoalPanelView.ICON_Y);
		star.n0 = star.p0 + new Vector2(0, -GoalPanelView.HEIGHT / 2);
		star.n1 = new Vector2(CENTER, BONUS_BG_Y - GoalPanelView.HEIGHT);
		star.p1 = dot.Origin + dot.Superview.Origin;
		star.x = star.p0.x;
		star.y = star.p0.y;
		star.next = m_star_list;
		m_star_list = star;
	}
	/// <summary>
	/// A spark: position, velocity and the seconds it has left.
	/// </summary>
	private class Particle
	{
		public float x, y, vel_x, vel_y, time;
		public Particle next;
	}

	/// <summary>
	/// A bonus star flying from p0 by way of n0 and n1 to p1, the dot at index.
	/// </summary>
	private class Star
	{
		public float x, y, time, ptime, duration, scale = 1f;
		public Vector2 p0, n0, n1, p1;
		public int index;
		public Star next;
	}
}
