/*
 * Builds the delivery flyer with two carousels, a stage selector of zone puzzle tableaus and a
 * badge selector of BadgePanelView entries. Each carousel opens on the player's current choice.
 * When either one changes, CarouselUpdated writes the selection into FTModel.Player only if it is
 * unlocked. It also records in m_is_zone_valid or m_is_badge_valid whether the current pick is
 * allowed. StateChanged and SkipCalled take no action for any state.
 */
using UnityEngine;


public class FlyerDeliveryView : FlyerView
{
	public const int TOTAL_SCORES = 5;
	public const int PADDING = 12;
	public const int HEADING_HEIGHT = 30;
	
	public const int ZONE_HEADING_Y = 70;
	public const int ZONE_PANEL_Y = 90;
	public const int ZONE_PANEL_HEIGHT = 140;
	
	public const int BADGE_HEADING_Y = 226;
	public const int BADGE_PANEL_Y = 246;
	public const int BADGE_PANEL_HEIGHT = 40;
	
	// MEMBERS
	public static Vector2 TABLEAU_SCALE = new Vector2(1f/1.50f,1f/1.50f);
	public static Vector2 BADGE_SCALE = new Vector2(1,1);
	
	public LabelView		m_zone_heading;
	public WidgetCarousel	m_zones;
	
	public LabelView		m_badge_heading;
	public WidgetCarousel	m_badges;
	
	/// <summary>
	/// Both start true. Each turns false while its carousel rests on a locked entry, and true again
	/// when an unlocked one is chosen.
	/// </summary>
	public bool			m_is_zone_valid;
	public bool			m_is_badge_valid;
	
	
	public FlyerDeliveryView () : this(Const.VECTOR_ZERO) {}
	public FlyerDeliveryView (Vector2 offset) : base(FlyerType.DELIVERY,offset)
	{
		
		m_is_zone_valid = true;
		m_is_badge_valid = true;


		// ZONE SELECTOR
		m_zone_heading = new LabelView(new Rect(0, ZONE_HEADING_Y, WIDTH, HEADING_HEIGHT), "Stage Select");
		m_zone_heading.TextAnchor = GUIAnchor.Middle;
		m_zone_heading.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		m_zone_heading.LineBreakMode = GUILineBreakMode.Clip;
		m_zone_heading.TextColor = Colours.MENU_WHITE;
		AddSubview(m_zone_heading);
		
		// One slot fewer than the ZoneType enum size, so indices run from 0 to size minus 2, and
		// slot i shows (ZoneType)i.
		GUIView[] puzzleTableaus = new GUIView[Util.GetEnumSize(typeof(ZoneType))-1];
		for (int i = 0; i<puzzleTableaus.Length; ++i)
		{
			puzzleTableaus[i] = new ImageView(GUIImage.Load("image.level_slider_bg"));

			// Built at the player's current level with animating off, and centred on its slider
			// background.
			ZonePuzzleView tableau = new ZonePuzzleView((ZoneType)i, FTModel.Player.level, false);
			tableau.View.CenterOn(puzzleTableaus[i]);
			puzzleTableaus[i].AddSubview(tableau.View); // Add to level background
		}
		
		// The starting index is the player's zone cast to int, so the carousel opens on that
		// zone's tableau.
		m_zones = new WidgetCarousel((int)FTModel.Player.zone, puzzleTableaus, TABLEAU_SCALE);
		m_zones.Frame = new Rect(PADDING, ZONE_PANEL_Y, WIDTH-PADDING*2, ZONE_PANEL_HEIGHT);
		m_zones.ChangedDelegate = CarouselUpdated;
		m_zones.ClipSubviews = true;
		
		ImageView left = new ImageView(GUIImage.Load("image.level_slider_border_left"));
		m_zones.AddSubview(left);
		ImageView right = new ImageView(GUIImage.Load("image.level_slider_border_right"));
		// Aligns the right border to the carousel's right edge; with ClipSubviews on, both borders
		// sit inside the clipped area.
		right.X = m_zones.Width-right.Width;
		m_zones.AddSubview(right);
		
		AddSubview(m_zones);
		
		
		// BADGE SELECTOR
		m_badge_heading = new LabelView(new Rect(0, BADGE_HEADING_Y, WIDTH, HEADING_HEIGHT), "Badge Select");
		m_badge_heading.TextAnchor = GUIAnchor.Middle;
		m_badge_heading.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		m_badge_heading.LineBreakMode = GUILineBreakMode.Clip;
		m_badge_heading.TextColor = Colours.MENU_WHITE;
		AddSubview(m_badge_heading);
		
		// One panel for each badge index from 0 to NumTypes minus 1, each index cast to BadgeType.
		GUIView[] badgeTableaus = new GUIView[BadgeModel.NumTypes()];
		for (int i = 0; i<BadgeModel.NumTypes(); ++i)
		{
			badgeTableaus[i] = new BadgePanelView((BadgeType)i);
		}
		
		// Opens on the player's current badge, the same way the zone carousel opens on the current
		// zone.
		m_badges = new WidgetCarousel((int)FTModel.Player.badge, badgeTableaus, BADGE_SCALE);
		m_badges.Frame = new Rect(PADDING, BADGE_PANEL_Y, WIDTH-PADDING*2, BADGE_PANEL_HEIGHT);
		m_badges.ChangedDelegate = CarouselUpdated;
		m_badges.ClipSubviews = true;
		
		ImageView left2 = new ImageView(GUIImage.Load("image.badge_slider_border_left"));
		m_badges.AddSubview(left2);
		ImageView right2 = new ImageView(GUIImage.Load("image.badge_slider_border_right"));
		right2.X = m_badges.Width-right2.Width;
		m_badges.AddSubview(right2);
		
		AddSubview(m_badges);
	}


	public override void StateChanged (BaseState state)
	{
		switch (state)
		{
			case BaseState.SETUP:
				break;
				
			// *** 2. ENTERING VIEW
			case BaseState.ENTERING:
				break;
			
			// *** 3. IN VIEW
			case BaseState.IDLE:
				break;
			
			// *** 4. EXITING VIEW
			case BaseState.EXITING:
				break;
			
			// *** 5. LEFT VIEW
			case BaseState.GONE:
				break;
		}
	}

	protected override void SkipCalled () {
	
	}

	public void CarouselUpdated (WidgetCarousel carousel)
	{
		if (carousel == m_zones)
		{
			ZoneType type = (ZoneType)carousel.SelectionIndex;
			
			// A locked zone is kept out of the player data, so FTModel.Player.zone keeps the last
			// unlocked pick.
			if (FTModel.Player.IsUnlocked(type))
			{
				FTModel.Player.zone = type;
				m_is_zone_valid = true;
			}
			else m_is_zone_valid = false;
		}
		else if (carousel == m_badges)
		{
			BadgeType type = (BadgeType)carousel.SelectionIndex;
			
			// Same rule for badges: a locked badge only clears m_is_badge_valid and leaves
			// FTModel.Player.badge as it was.
			if (FTModel.Player.IsUnlocked(type))
			{
				FTModel.Player.badge = type;
				m_is_badge_valid = true;
			}
			else m_is_badge_valid = false;
		}
	}

	public void Print () {Debug.Log(ToString());}
	public override string ToString ()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(this.GetType().ToString());
		builder.Append(", ");
		builder.Append(base.ToString());
		
		return builder.ToString();
	}
}
