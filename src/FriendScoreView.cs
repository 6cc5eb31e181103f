/*
 * Draws one friend leaderboard row: rank, profile portrait, name and score, with an optional
 * highlight border. A TSM<BaseState> starts in SETUP, and Activate moves it to ENTERING. If a
 * border exists, entering fades it in and then keeps it pulsing by rescheduling its own tween
 * callback. Rows without a border do nothing visible on activation.
 */
using UnityEngine;
using System.Text;
using DorleRel;

public class FriendScoreView : GUIView
{
	public const int	WIDTH				= 110;
	public const int	HEIGHT				= 38;
	
	public const int	MARGIN				= 2;
	
	public const float	FADE_DURATION		= 0.3f;
	public const float	GLOW_DURATION		= 1.25f;
	
	public const int NUMBER_Y = 2;
	public const float NUMBER_WIDTH = 12f;
	
	public const int ICON_SIZE = 32;
	
	public const int TEXT_X = 44;
	public const int TEXT_WIDTH = 60;
	
	public const int	PORTRAIT_X		= 12;
	public const int	PORTRAIT_Y		= 3;
	
	public const int	NAME_X			= 44;
	public const int	NAME_Y			= 7;
	public const int	NAME_HEIGHT		= 10;
	
	public const int	LEVEL_X			= 44;
	public const int	LEVEL_Y			= 16;
	public const int	LEVEL_HEIGHT	= 10;
	
	public const int	SCORE_X			= 44;
	public const int	SCORE_Y			= 12;
	public const int	SCORE_HEIGHT	= 20;
	
	public const float	MIN_GLOW_ALPHA	= 0.65f;
	
	public static Vector2 AREA 			= new Vector2(WIDTH,HEIGHT);
	public static Vector2 MAX_GLOW_SCALE = new Vector2(3f,1.5f);
	
	public TSM<BaseState>	m_tsm;
	public GUIView			m_bg;
	public LabelView		m_number;
	public ImageView		m_portrait;
	public LabelView		m_name;
	public LabelView		m_score;
	/// <summary>
	/// Created only for glowing rows, so ENTERING checks it for null and only its own tween
	/// callbacks use it unchecked.
	/// </summary>
	public ImageView		m_border;
	
	
	// CONSTRUCTOR(S)
	public FriendScoreView(Vector2 start, int number, bool glowing, HighScoreModel score) : base(AREA) {
		
		Origin = start;
		
		// SETUP FIELDS
		m_bg = new ImageView(AREA);
		AddSubview(m_bg);
		
		// BORDER EFFECT
		if (glowing) {
			m_border = new ImageView(GUIImage.Load("image.score_highlight"));
			m_border.Alpha = 0;
			m_border.X = -1f;
			m_border.Y = -2f;
			AddSubview(m_border);
		}
		
		// Shows the zero-based index plus one; index 0 gives "1.".
		m_number = new LabelView(
			new Rect(0,NUMBER_Y,NUMBER_WIDTH,HEIGHT),
			(number+1)+"."
		);
		m_number.TextAnchor = GUIAnchor.Middle;
		m_number.Font = GUIFont.Load("font.helvetica_naked_32pt");
		m_number.LineBreakMode = GUILineBreakMode.Clip;
		m_number.TextColor = Colours.MENU_BROWN;
		AddSubview(m_number);
		
		//PORTRAIT
		m_portrait = new ImageView(WelsaVo.GetProfileImage(score.m_id));
		// The portrait sits just right of the 12-pixel rank column and is 32 pixels square; the
		// border image below reuses its frame.
		m_portrait.Frame = new Rect(NUMBER_WIDTH,PORTRAIT_Y,ICON_SIZE,ICON_SIZE);
		AddSubview(m_portrait);
		
		ImageView profile_border = new ImageView((GUIImage.Load("image.profile_border")));
		profile_border.Frame = m_portrait.Frame;
		AddSubview(profile_border);
		
		//NAME
		m_name = new LabelView(new Rect(TEXT_X,NAME_Y,TEXT_WIDTH,NAME_HEIGHT), score.m_name);
		
		m_name.TextAnchor = GUIAnchor.Right;
		m_name.Font = GUIFont.Load("font.helvetica_naked_32pt");
		m_name.LineBreakMode = GUILineBreakMode.TailTruncation;
		m_name.TextColor = Colours.MENU_BROWN;
		AddSubview(m_name);

		
		//SCORE
		m_score = new LabelView(new Rect(-56,NUMBER_WIDTH,160,20),
							"" + Util.GetCommadScore(score.m_score));
		m_score.TextAnchor = GUIAnchor.Right;
		m_score.Font = GUIFont.Load("font.floraless_stroked_64pt");
		m_score.LineBreakMode = GUILineBreakMode.TailTruncation;
		m_score.TextColor = Colours.MENU_ORANGE;
		AddSubview(m_score);
		
		//SETUP STATE MACHINE
		m_tsm = new TSM<BaseState>();
		m_tsm.EnterStateDelegate = EnterState;
		m_tsm.State = BaseState.SETUP;
	}
	
	
	// STATE MACHINE
	public void EnterState(BaseState state) {
		switch (state) {
			case BaseState.SETUP:
				break;
			case BaseState.ENTERING:
				if (m_border != null) {
					m_border.Tweener.ForDuration(FADE_DURATION)
					.Using(Interpolation.smoothStep)
						.FadeTo(1f)
					.Tween(TweenCallback_Glow);
				}
				break;
			case BaseState.IDLE:
				break;
			case BaseState.EXITING:
				break;
			case BaseState.GONE:
				// GONE resets straight to SETUP so the row can be activated again.
				m_tsm.State = BaseState.SETUP;
				break;
		}
	}
	
	public void Activate() {
		m_tsm.State = BaseState.ENTERING;
	}
	
	// PRIVATE STUFF
	private void TweenCallback_Glow(Tweenable obj) {
		// Alternates targets: a tween that ended at 1 is followed by one to 0.65, then back to 1.
		// This gives an endless 1.25 s pulse after the first 0.3 s fade-in.
		m_border.Tweener.ForDuration(GLOW_DURATION)
		.Using(Interpolation.smoothStep)
		.FadeTo(m_border.Alpha != 1f ? 1f : MIN_GLOW_ALPHA)
		.Tween(TweenCallback_Glow);
	}
	
	// HELPERS
	public void Print() {
		Debug.Log(ToString());
	}
	
	public override string ToString() {
		StringBuilder buff = new StringBuilder();
		buff.Append(GetType().ToString());
		buff.Append(m_tsm);
		buff.Append(", Name: ");
		buff.Append(m_name.Text);
		buff.Append(", Score: ");
		buff.Append(m_score.Text);
		return buff.ToString();
	}
}
