/*
 * Shows one badge as a slider panel: a background image, the badge icon, and a word-wrapped label.
 * The label gives the badge description when the player has the badge unlocked, and a level-up
 * hint otherwise. A TSM drives the view through SETUP, ENTERING, IDLE, EXITING and GONE via
 * EnterState. EnterState clears the skipping flag on entry and exit and sends GONE back to SETUP,
 * so the panel can cycle again.
 */
using System.Text;
using UnityEngine;


public class BadgePanelView : GUIView
{
	public const float WIDTH = 185, HEIGHT = 40;
	
	public const int BADGE_X = 7, BADGE_Y = 8;
	public const int ICON_SIZE = 32;
	
	public const float DESCRIPTION_X = 33, DESCRIPTION_Y = 1;
	public const float DESCRIPTION_WIDTH = 144;
	
	// MEMBERS
	public static Vector2 AREA = new Vector2(WIDTH,HEIGHT);
	
	public TSM<BaseState>		m_tsm;
	public BadgeType		m_badge;
	public bool			m_skipping;
	
	// VIEWS
	public GUIView			m_bg;
	public BadgeIconView	m_badge_icon;


	public BadgePanelView () : this(BadgeType.DEBUG) {}
	public BadgePanelView (BadgeType badge) : base(AREA)
	{
		m_badge = badge;
		
		// Background
		m_bg = new ImageView(GUIImage.Load("image.badge_slider_bg"));
		AddSubview(m_bg);

		// Badge icon
		m_badge_icon = new BadgeIconView(badge, GUIImage.Load(BadgeModel.GetIconName(badge)), 24, 0, false);
		m_badge_icon.Origin = new Vector2(BADGE_X,BADGE_Y);
		AddSubview(m_badge_icon);

		// Description
		LabelView lbl = new LabelView();
		lbl.Frame = new Rect(DESCRIPTION_X,DESCRIPTION_Y,DESCRIPTION_WIDTH,HEIGHT);
		// Checked once at construction, so the text does not follow later unlocks.
		if (FTModel.Player.IsUnlocked(badge)) lbl.Text = BadgeModel.GetDescription(m_badge);
		else lbl.Text = "Level up to get this badge!";
		lbl.TextAnchor = GUIAnchor.LeftCenter;
		lbl.Font = GUIFont.Load("font.helvetica_naked_32pt");
		lbl.LineBreakMode = GUILineBreakMode.WordWrap;
		lbl.TextColor = Colours.MENU_BROWN;
		AddSubview(lbl);
		
		// TSM: listen for state changes to this view
		m_tsm = new TSM<BaseState>();
		// Hooked up before the first State assignment so that change can reach EnterState.
		m_tsm.EnterStateDelegate = this.EnterState;
		m_tsm.State = BaseState.SETUP;
	}



	// TRANSITION METHODS
	public void EnterState (BaseState state)
	{
		switch (state)
		{
			// *** 1. NOT IN VIEW
			case BaseState.SETUP:
				break;
			
			// *** 2. ENTERING VIEW
			case BaseState.ENTERING:
				m_skipping = false;
				break;
			
			// *** 3. IN VIEW
			case BaseState.IDLE:
				break;
			
			// *** 4. EXITING VIEW
			case BaseState.EXITING:
				m_skipping = false;
				break;
			
			// *** 5. LEFT VIEW
			case BaseState.GONE:
				m_tsm.State = BaseState.SETUP;
				break;
		}
	}

	/// <summary>
	/// Called on the Tweener type itself, not on this panel's own tweener.
	/// </summary>
	public void Skip () {Tweener.CompleteAllTweens();}

	public void Print () {Debug.Log(ToString());}
	public override string ToString ()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(this.GetType().ToString());
		// Appended straight after the type name, with no separator.
		builder.Append(m_tsm);
		
		return builder.ToString();
	}
}
