/*
 * Builds the goals list shown on pause: a heading, then one row for each current goal, each row a
 * panel that holds its icon background, icon, check and caption. The five images are loaded once
 * and shared by every row, so they have to be loaded before the loop. Each row starts with the
 * incomplete images, and the state machine is left in SETUP.
 */
using UnityEngine;

public partial class FillerPause
{
	/// <summary>
	/// A heading over one row for each current goal: its panel with the icon background, the icon,
	/// the check and the caption.
	/// </summary>
	public FillerPause(Vector2 offset) : base(new Rect(offset.x, offset.y, FULL_WIDTH, FULL_HEIGHT))
	{
		goalCompleteBG = GUIImage.Load("image.pause_goal_complete_bg");
		goalIncompleteBG = GUIImage.Load("image.pause_goal_incomplete_bg");
		goalCompleteIcon = GUIImage.Load("image.pause_goal_complete_icon");
		goalIncompleteIcon = GUIImage.Load("image.pause_goal_incomplete_icon");
		checkmark = GUIImage.Load("image.pause_goal_check");

		LabelView heading = new LabelView(new Rect(0, HEADING_Y, FULL_WIDTH, 16), GUIFont.Load("font.helvetica_stroked_40pt"), "Goals");
		heading.TextColor = Colours.MENU_WHITE;
		heading.TextAnchor = GUIAnchor.Middle;
		AddSubview(heading);

		int rows = Avatar.CURRENT_GOALS;
		m_goal_panels = new ImageView[rows];
		m_goal_icon_bgs = new ImageView[rows];
		m_goal_icons = new ImageView[rows];
		m_goal_checks = new ImageView[rows];
		m_goal_captions = new LabelView[rows];
		for (int i = 0; i < rows; i++)
		{
			// Rows stack down from GOALS_Y, each one GOAL_HEIGHT plus GOAL_SEPARATION below the
			// last, so row 2 sits at GOALS_Y + 2 * (GOAL_HEIGHT + GOAL_SEPARATION). The width
			// leaves a GOALS_X margin on both sides.
			m_goal_panels[i] = new ImageView(new Rect(GOALS_X, GOALS_Y + i * (GOAL_HEIGHT + GOAL_SEPARATION), FULL_WIDTH - GOALS_X * 2, GOAL_HEIGHT), goalIncompleteBG);
			AddSubview(m_goal_panels[i]);

			m_goal_icon_bgs[i] = new ImageView(goalIncompleteIcon);
			// The icon background, icon, check and caption are children of the panel, so BG_X,
			// CHECK_X and CAPTION_X are measured from the panel's corner, not from this view's.
			m_goal_icon_bgs[i].Origin = new Vector2(BG_X, BG_Y);
			m_goal_panels[i].AddSubview(m_goal_icon_bgs[i]);

			m_goal_icons[i] = new ImageView();
			m_goal_panels[i].AddSubview(m_goal_icons[i]);

			m_goal_checks[i] = new ImageView(checkmark);
			m_goal_checks[i].Origin = new Vector2(CHECK_X, CHECK_Y);
			m_goal_panels[i].AddSubview(m_goal_checks[i]);

			m_goal_captions[i] = new LabelView(new Rect(CAPTION_X, CAPTION_Y, CAPTION_WIDTH, CAPTION_HEIGHT));
			m_goal_captions[i].Font = GUIFont.Load("font.helvetica_naked_32pt");
			m_goal_captions[i].TextColor = Colours.MENU_BROWN;
			m_goal_captions[i].TextAnchor = GUIAnchor.LeftCenter;
			m_goal_captions[i].LineBreakMode = GUILineBreakMode.WordWrap;
			m_goal_panels[i].AddSubview(m_goal_captions[i]);
		}
		m_tsm.State = BaseState.SETUP;
	}
}
