/*
 * Builds a reward card for a level promotion: a heading with the level, a clipped and tinted panel
 * holding the reward art, a foreground frame carrying a subheading and description, and a continue
 * button. The constructor picks the art and text from the reward type, reading the level's reward
 * value from UnlockModel and casting it to the enum for that type. Badge, zone and animal rewards
 * keep their puzzle view in m_tableau, which StateChanged activates once the card reaches IDLE.
 * The button closes the card through the base state machine.
 */
using System.Text;
using UnityEngine;

public class FlyerRewardView : FlyerView, GUIButton.Listener {
	
	/// <summary>
	/// Tint applied to the plain white image behind the reward art.
	/// </summary>
	public static Color CLIPPER_COLOUR = Util.GetColour(245f,223f,162f);
	
	public const int	BONUS_POINTS		= -10000;
	
	public const int	FG_X				= 8;
	public const int	FG_Y				= 56;
	public const int	FG_WIDTH			= 245;
	public const int	FG_HEIGHT			= 200;
	
	public const int	BG_X				= 16;
	public const int	BG_Y				= 80;
	public const int	BG_WIDTH			= 230;
	public const int	BG_HEIGHT			= 145;
	
	public const int	TEXT_PADDING			= 5;
	
	public const int	HEADING_HEIGHT		= 24;
	public const int	SUBHEADING_HEIGHT	= 18;
	public const int	SUBHEADING_Y		= 5;
	public const int	DESCRIPTION_HEIGHT	= 24;
	public const int	DESCRIPTION_Y		= 173;
	
	public const int	BUTTON_Y = 260;
	
	public int m_level;
	public RewardType m_reward_type;
	
	/// <summary>
	/// Panel at the BG_* rectangle with ClipSubviews on, so reward art larger than 230 by 145 is
	/// cut at the panel edge.
	/// </summary>
	public GUIView m_reward_clipper;
	public SlamView m_reward_slam;
	public ImageView m_reward_fg;
	
	public LabelView m_heading;
	public LabelView m_subheading;
	/// <summary>
	/// Puzzle view for badge, zone and animal rewards; it stays null for the other types, so
	/// StateChanged must null-check it.
	/// </summary>
	public PuzzleView m_tableau;
	public LabelView m_descriptor;
	
	public ImageView m_go_outline;
	public GUIButton m_go_button;
	
	public FlyerRewardView(Vector2 offset, int level, RewardType reward)
		: base(FlyerType.REWARD, offset) {
		
		m_level = level;
		m_reward_type = reward;
		
		//SETUP!
		
		m_heading = new LabelView(new Rect(0f,38f, 262f,HEADING_HEIGHT), "Level " + m_level + " Promotion!");
		m_heading.TextAnchor = GUIAnchor.Middle;
		m_heading.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		m_heading.LineBreakMode = GUILineBreakMode.Clip;
		m_heading.TextColor = Colours.MENU_WHITE;
		AddSubview(m_heading);
		
		// REWARD CLIPPER
		m_reward_clipper = new GUIView(new Rect(BG_X,BG_Y, BG_WIDTH,BG_HEIGHT));
		{
			m_reward_clipper.ClipSubviews = true;
			
			ImageView bg = new ImageView();
			// Fills the whole clipper: 230 by 145 matches BG_WIDTH and BG_HEIGHT.
			bg.Width = 230f;
			bg.Height = 145f;
			bg.Image = GUIImage.Load("image.white");
			bg.Tint = CLIPPER_COLOUR;
			m_reward_clipper.AddSubview(bg);
		}
		AddSubview(m_reward_clipper);
		
		m_tableau = null;
		
		// REWARD SLAM
		m_reward_slam = new SlamView(IGSlam.Load("fx.reward.slamc"));
		// Centred in clipper coordinates: (230/2, 145/2) = (115, 72.5).
		m_reward_slam.X = m_reward_clipper.Width/2f;
		m_reward_slam.Y = m_reward_clipper.Height/2f;
		m_reward_clipper.AddSubview(m_reward_slam);
		
		// FOREGROUND
		m_reward_fg  = new ImageView(new Rect(FG_X,FG_Y, FG_WIDTH,FG_HEIGHT), GUIImage.Load("image.rewards_fg"));
		AddSubview(m_reward_fg);
		
		//Sub-heading label
		m_subheading = new LabelView(
			new Rect(TEXT_PADDING,SUBHEADING_Y, 
				(m_reward_fg.Width - (TEXT_PADDING * 2f)),SUBHEADING_HEIGHT), "Reward");
		
		m_subheading.TextAnchor = GUIAnchor.Middle;
		m_subheading.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		m_subheading.LineBreakMode = GUILineBreakMode.Clip;
		m_subheading.TextColor = Colours.MENU_ORANGE;
		m_reward_fg.AddSubview(m_subheading);
		
		// Descriptor label
		m_descriptor = new LabelView(
			new Rect(TEXT_PADDING,DESCRIPTION_Y, 
				(m_reward_fg.Width - (TEXT_PADDING * 2f)),DESCRIPTION_HEIGHT), 
			"This is a placeholder description for a reward slider. It should be able to accommodate at least two lines.");
		
		m_descriptor.TextAnchor = GUIAnchor.Middle;
		m_descriptor.Font = GUIFont.Load("font.helvetica_naked_32pt");
		m_descriptor.LineBreakMode = GUILineBreakMode.WordWrap;
		m_descriptor.TextColor = Colours.MENU_BEIGE;
		m_reward_fg.AddSubview(m_descriptor);
		
		// CONTENTS
		switch (m_reward_type) {
			case RewardType.POWERUP:
				PowerupType powerup_type = (PowerupType)UnlockModel.GetRewardForLevel(m_level);
				
				ImageView powerup_view = new ImageView(GUIImage.Load(PowerupModel.GetRewardIconName(powerup_type)));
				m_reward_clipper.AddSubview(powerup_view);
				
				powerup_view.CenterOn(m_reward_clipper);
				
				m_subheading.Text += ": " + PowerupModel.GetSubtitle(powerup_type);
				m_descriptor.Text = PowerupModel.GetDescription(powerup_type);
				break;
			case RewardType.BADGE:
				BadgeType badge_type = (BadgeType)UnlockModel.GetRewardForLevel(this.m_level);
				// Count of badge pieces held at this level, shown out of 3; for example, 2 gives
				// "Badge Piece 2/3".
				int badge_pieces = UnlockModel.GetNumBadgePiecesForLevel(badge_type, this.m_level);
				
				m_tableau = new BadgePuzzleView(badge_type, this.m_level,true);
				m_reward_clipper.AddSubview(m_tableau.View);
				
				m_tableau.View.CenterOn(m_reward_clipper);
				
				m_subheading.Text += ": " + BadgeModel.GetBadgeTitle(badge_type) + " Badge Piece " + badge_pieces + "/" + 3;
				if (badge_pieces == 3) {
					m_descriptor.Text = BadgeModel.GetDescription(badge_type);
				}
				else {
					m_descriptor.Text = BadgeModel.GetDescription(badge_type);
				}
				break;
			case RewardType.ZONE_PIECE:
				ZoneType zone_type = (ZoneType)UnlockModel.GetRewardForLevel(this.m_level);
				// Ten pieces complete a zone. At 10 the text announces the full unlock; otherwise,
				// for example, 4 gives "4 out of 10 zone pieces unlocked!".
				int zone_pieces = UnlockModel.GetNumZonePiecesForLevel(zone_type, m_level);
				
				m_tableau = new ZonePuzzleView(zone_type, this.m_level, true);
				m_reward_clipper.AddSubview(m_tableau.View);
				
				m_tableau.View.CenterOn(m_reward_clipper);
				
				m_subheading.Text += ": " + ZoneModel.GetTitleForZone(zone_type) + " Piece #" + zone_pieces;
				if (zone_pieces == 10) {
					m_descriptor.Text = ZoneModel.GetDescription(zone_type)+" \n All zone pieces now fully unlocked!";
				}
				else {
					m_descriptor.Text = ZoneModel.GetDescription(zone_type)+" \n "+zone_pieces+" out of "+10+" zone pieces unlocked!";
				}
				break;
			case RewardType.ANIMAL:
				AnimalType animal_type = (AnimalType)UnlockModel.GetRewardForLevel(this.m_level);
				// Two pieces complete an animal; the unlock description is appended after a line
				// break only at 2.
				int animal_pieces = UnlockModel.GetNumAnimalPiecesForLevel(animal_type, m_level);
				
				m_tableau = new AnimalPuzzleView(animal_type, this.m_level, true);
				
				m_reward_clipper.AddSubview(m_tableau.View);
				
				m_tableau.View.CenterOn(m_reward_clipper);
				
				m_subheading.Text += ": " + AnimalModel.GetTitle(animal_type) + " Piece "+ animal_pieces + "/" + 2;
				
				if (animal_pieces == 2) {
					m_descriptor.Text = AnimalModel.GetDescription(animal_type) + " \n " + AnimalModel.GetUnlockDescription(animal_type);
				}
				else {
					m_descriptor.Text = AnimalModel.GetDescription(animal_type);
				}
				break;
			case RewardType.MODE:
				Debug.Log("GOT HERE");
				m_descriptor.Text = "Unlocked a new game-mode. Sadly, it has no icon.";
				break;
			case RewardType.XP:
				// For XP rewards, the level's reward value is the XP amount itself.
				int amount = (int)UnlockModel.GetRewardForLevel(this.m_level);
				
				// Looping plus burst, centred in the clipper.
				SlamView plus_burst = new SlamView();
				plus_burst.Origin = new Vector2(m_reward_clipper.Width/2f,m_reward_clipper.Height/2f);
				plus_burst.Slam = IGSlam.Load("fx.plus.slamc");
				plus_burst.Runtime.Loop = true;
				m_reward_clipper.AddSubview(plus_burst);
				
				SlamView number = new SlamView();
				// The number effect sits 4 pixels left of centre and plays once.
				number.Origin = new Vector2(m_reward_clipper.Width/2f-4f,m_reward_clipper.Height/2f);
				bool hasNumber = true;
				// Only the exact amounts from 10000 to 40000 in steps of 5000 have a number
				// effect. Any other amount, such as 12000, clears hasNumber, so only the burst and
				// the text show.
				switch (amount) {
					case 10000:
						number.Slam = IGSlam.Load("fx.10k.slamc"); break;
					case 15000:
						number.Slam = IGSlam.Load("fx.15k.slamc"); break;
					case 20000:
						number.Slam = IGSlam.Load("fx.20k.slamc"); break;
					case 25000:
						number.Slam = IGSlam.Load("fx.25k.slamc"); break;
					case 30000:
						number.Slam = IGSlam.Load("fx.30k.slamc"); break;
					case 35000:
						number.Slam = IGSlam.Load("fx.35k.slamc"); break;
					case 40000:
						number.Slam = IGSlam.Load("fx.40k.slamc"); break;
					default:
						hasNumber = false;
						break;
				}
				if (hasNumber) {
					number.Runtime.Loop = false;
					m_reward_clipper.AddSubview(number);
				}
				
				m_descriptor.Text = "You got "+Util.GetCommadScore(amount)+"XP!";
				break;
			default:
				break;
		}
		
		
		//Show continue button
		m_go_outline = new ImageView(GUIImage.Load("image.placeholder_button_long"));
		m_go_outline.Origin = new Vector2((WIDTH-m_go_outline.Width)/2f,BUTTON_Y);
		AddSubview(m_go_outline);
		
		m_go_button = new GUIButton(GUIImage.Load("image.green_button_long_idle"));
		m_go_button.X = (WIDTH-m_go_button.Width)/2f;
		m_go_button.Y = BUTTON_Y;
		// NameButton picks the title at random each time a card is built.
		m_go_button.Title = NameButton();
		m_go_button.Font = GUIFont.Load("font.floraless_stroked_64pt");
		m_go_button.TitleColor = Colours.WHITE;
		m_go_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.green_button_long_down"));
		// Presses come back to GUIButtonPressed on this view.
		m_go_button.SetListener(this);
		AddSubview(m_go_button);
	}
	
	/// <summary>
	/// Runs after the base EnterState has handled each state, so the tableau starts only once the
	/// slide-in has ended and the card is IDLE.
	/// </summary>
	public override void StateChanged(BaseState state) {
		switch(state) {
			case BaseState.SETUP:
				break;
			case BaseState.ENTERING:
				break;
			case BaseState.IDLE:
				if (m_tableau != null) {
					m_tableau.Activate();
				}
				break;
			case BaseState.EXITING:
				break;
			case BaseState.GONE:
				break;
		}
	}
	
	protected override void SkipCalled() {
		
	}
	
	//////////////////
	#region listener callbacks
	
	public void GUIButtonPressed(GUIButton button, GUIEvent evt) {
		// Presses while the card is sliding in or out are ignored; Close also requires IDLE.
		if (m_tsm.State == BaseState.IDLE && button == m_go_button) {
			Close();
		}
	}
	#endregion
	//////////////////
	#region toString();
	private string NameButton() {
		// Values 0 to 4 from Util.GetRand(5) map to the five titles; any other value leaves
		// "DEBUG".
		string name = "DEBUG";
		int bNum = Util.GetRand(5);
		switch (bNum) {
			case 0:
				name = "OK!";
				break;
			case 1:
				name = "Got it!";
				break;
			case 2:
				name = "Cool!";
				break;
			case 3:
				name = "Alright!";
				break;
			case 4:
				name = "Sweet!";
				break;
		}
		return name;
	}
	public void Print() {
		Debug.Log(ToString());
	}
	public override string ToString() {
		StringBuilder buff = new StringBuilder();
		
		buff.Append(GetType().ToString());
		buff.Append(", ");
		buff.Append(base.ToString());
		
		return buff.ToString();
	}
	#endregion
}
