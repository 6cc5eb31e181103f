/*
 * Fills the rows of a pause panel from an array of goals and a parallel array of completion flags,
 * and logs each row's frames for debugging. Refresh walks the goals by index into five parallel
 * view arrays, so each of those arrays must be at least as long as goals. Rows whose goal id is
 * DEBUG are hidden. The other rows show either a completed look with a checkmark or the goal's own
 * icon centered on its icon background.
 */
using System.Text;
using UnityEngine;

public partial class FillerPause : Filler
{
	public const float FULL_WIDTH = 248;
	public const float FULL_HEIGHT = 258;
	public const float CENTER = 124;
	public const float HEADING_Y = 8;
	
	public const float GOALS_X = 8;
	public const float GOALS_Y = 23;
	public const float GOAL_HEIGHT = 39;
	public const float GOAL_SEPARATION = 2;
	
	public const float BG_X = 6;
	public const float BG_Y = 4;
	
	public const float CHECK_X = 12;
	public const float CHECK_Y = 10;
	
	public const float CAPTION_X = 42;
	public const float CAPTION_Y = 7;
	public const float CAPTION_WIDTH = 182;
	public const float CAPTION_HEIGHT = 32;
	
	private ImageView[] m_goal_panels;
	private ImageView[] m_goal_icon_bgs;
	private ImageView[] m_goal_icons;
	private ImageView[] m_goal_checks;
	private LabelView[] m_goal_captions;
	
	
	GUIImage goalCompleteBG;
	GUIImage goalIncompleteBG;
	
	GUIImage goalCompleteIcon;
	GUIImage goalIncompleteIcon;
	
	GUIImage checkmark;
	
	public FillerPause() : this(Const.VECTOR_ZERO) { }
	
	public void Refresh(Goal[] goals, bool[] goalsTracker)
	{
		for(int index = 0; index < goals.Length; index++) 
		{
			// hide this goal if no goal present
			if(goals[index].id == GoalID.DEBUG)
			{
				// A DEBUG row is hidden and skipped, so its icon, checkmark and caption keep
				// whatever state an earlier call left.
				m_goal_panels[index].Hidden = true;
				continue;	
			}
			else
				m_goal_panels[index].Hidden = false;
			
			// goal has been completed
			if(goalsTracker[index])
			{
				m_goal_panels[index].Image	= goalCompleteBG;
				
				m_goal_icon_bgs[index].Image = goalCompleteIcon;
				m_goal_icon_bgs[index].Hidden = false;
				
				m_goal_icons[index].Hidden	= true;
				m_goal_checks[index].Hidden	= false;
			}
			else
			{
				m_goal_panels[index].Image	= goalIncompleteBG;
				
				m_goal_icon_bgs[index].Image = goalIncompleteIcon;
				
				// The icon is loaded by name on each refresh of an incomplete row, and the icon
				// view's frame is resized to the image before it is positioned.
				GUIImage icon = GUIImage.Load(goals[index].icon);
				m_goal_icons[index].Frame	= new Rect(0, 0, icon.Width, icon.Height);
				m_goal_icons[index].Image	= icon;
				// The centering offsets are cast to int, so they truncate. A 30-wide background
				// with a 17-wide icon gives an offset of 6, not 6.5.
				m_goal_icons[index].Origin	= new Vector2(m_goal_icon_bgs[index].X + (int)((m_goal_icon_bgs[index].Width  - icon.Width )/2.0f),
															  m_goal_icon_bgs[index].Y + (int)((m_goal_icon_bgs[index].Height - icon.Height)/2.0f));
				
				m_goal_icon_bgs[index].Hidden = true;
				m_goal_icons[index].Hidden	= false;
				m_goal_checks[index].Hidden	= true;
			}
			
			m_goal_captions[index].Text	= goals[index].description;
		}
	}
	
	public void Print()
	{
		//print super class
		Debug.Log(ToString());
		
		//print classes members class
		Debug.Log("Filler Panels:");
		// The loop runs to the length of m_goal_panels, so the other four view arrays must be at
		// least that long.
		for(int index = 0; index < m_goal_panels.Length; index++) 
		{
			Debug.Log("Row " + index + ".");
			Debug.Log("Panel: " + m_goal_panels[index].Frame + ", Hidden? " + m_goal_panels[index].Hidden);
			Debug.Log("BG: " + m_goal_icon_bgs[index].Frame + ", Hidden? " + m_goal_panels[index].Hidden);
			Debug.Log("Icon: " + m_goal_icons[index].Frame + ", Hidden? " + m_goal_panels[index].Hidden);
			Debug.Log("Checkmark: " + m_goal_checks[index].Frame + ", Hidden? " + m_goal_panels[index].Hidden);
			Debug.Log("Caption: " + m_goal_captions[index].Frame + ", Hidden? " + m_goal_panels[index].Hidden);
		}
	}

	public override string ToString() 
	{
		StringBuilder buffer = new StringBuilder();
		
		buffer.Append(base.ToString());
		
		return buffer.ToString();
	}
}
