/*
 * Button view that keeps a title, title color, background image and sound for each State value
 * (Up, Down) in an array indexed by the enum, and shows the title through a child LabelView. Mouse
 * handlers move the FSM between states. EnterState, registered as its enter callback, plays the
 * new state's sound and copies its title and color to the label. Setters of per-state data call
 * SyncToState so the label shows the current state at once. A single Listener hears of presses,
 * either on press or on release as ActivateOnDown says.
 */
using System;
using UnityEngine;

public class GUIButton : GUIView
{
	/// <summary>
	/// Counts the State members, two here, and sizes the per-state array.
	/// </summary>
	private static int NUM_STATES = (Enum.GetValues(typeof(State)) as State[]).Length;
	public string Title
	{
		set
		{
			for (int i = 0; i < NUM_STATES; ++i)
			{ m_state_list[i].title = value; }
			SyncToState((State)m_fsm.State);
		}
	}
	public Color TitleColor
	{
		set
		{
			for (int i = 0; i < NUM_STATES; ++i)
			{ m_state_list[i].color_title = value; }
			SyncToState((State)m_fsm.State);
		}
	}
	public string GetTitleForState(State state)
	{ return m_state_list[(int)state].title; }
	public void SetTitleForState(State state, string title)
	{
		m_state_list[(int)state].title = title;
		SyncToState((State)m_fsm.State);
	}
	public Color GetTitleColorForState(State state)
	{ return m_state_list[(int)state].color_title; }
	public void SetTitleColorForState(State state, Color color)
	{
		m_state_list[(int)state].color_title = color;		
		SyncToState((State)m_fsm.State);
	}

	public float TitleMargin
	{
		set
		{
			m_title_margin = value;
			SyncTitleViewFrame();
		}
	}

	public float LabelYOffset
	{
		get { return m_y_offset; }
		set
		{
			m_y_offset = value;
			SyncTitleViewFrame();
		}
	}
	
	public LabelView TitleLabel
	{
		get { return m_view_title; }
	}

	public GUIFont Font
	{
		set { m_view_title.Font = value; }
	}

	public GUIImage BGImage
	{
		set	
		{
			for (int i = 0; i < NUM_STATES; ++i)
			{ m_state_list[i].image = value; }
			SyncToState((State)m_fsm.State);
		}
	}
	public GUIImage GetBGImageForState(State state)
	{ return m_state_list[(int)state].image; }
	public void SetBGImageForState(State state, GUIImage image)
	{
		m_state_list[(int)state].image = image;
		SyncToState((State)m_fsm.State);
	}

	/// <summary>
	/// These setters skip SyncToState, which touches only the label; Render reads the image from
	/// the array each time it draws.
	/// </summary>
	public GUIImage BGImageUp
	{
		get { return m_state_list[(int)State.Up].image; }
		set { m_state_list[(int)State.Up].image = value; }
	}
	public GUIImage BGImageDown
	{
		get { return m_state_list[(int)State.Down].image; }
		set { m_state_list[(int)State.Down].image = value; }
	}

	public SFX Sound
	{
		set
		{
			for (int i = 0; i < NUM_STATES; ++i)
			{ m_state_list[i].sound = value; }
			SyncToState((State)m_fsm.State);
		}
	}
	public SFX GetSoundForState(State state)
	{ return m_state_list[(int)state].sound; }
	public void SetSoundForState(State state, SFX sound)
	{
		m_state_list[(int)state].sound = sound;
		SyncToState((State)m_fsm.State);
	}

	public string CurrentTitle
	{ get { return m_state_list[(int)m_fsm.State].title; } }
	public Color CurrentTitleColor
	{ get { return m_state_list[(int)m_fsm.State].color_title; } }
	public GUIImage CurrentBGImage
	{ get { return m_state_list[(int)m_fsm.State].image; } }

	public Listener GetListener()
	{ return m_listener; }
	public void SetListener(Listener listener)
	{ m_listener = listener; }

	public bool ActivateOnDown
	{
		get { return m_activate_on_down; }
		set { m_activate_on_down = value; }
	}

	public State GetState
	{ get { return (State)m_fsm.State; } }

	public GUIButton() : base()
	{
		// The array holds structs, so the loop writes the defaults into each element in place.
		m_state_list = new ButtonState[NUM_STATES];
		for (int i = 0; i < NUM_STATES; ++i)
		{
			m_state_list[i].title = "";
			m_state_list[i].image = null;
			m_state_list[i].sound = SFX.NONE;
			m_state_list[i].color_title = Color.white;
		}

		// The label starts with an empty frame and gets its size from SyncTitleViewFrame once
		// FrameChanged runs.
		m_view_title = new LabelView(new Rect(0.0f, 0.0f, 0.0f, 0.0f));
		m_view_title.TextAnchor = GUIAnchor.Middle;
		m_view_title.LineBreakMode = GUILineBreakMode.MiddleTruncation;
		AddSubview(m_view_title);

		m_fsm = new FSM();
		m_fsm.EnterStateDelegate = EnterState;
		m_fsm.State = (int)State.Up;

		// This call must follow the FSM setup, since SetSoundForState reads m_fsm.State to resync.
		SetSoundForState(State.Down, SFX.BUTTON_CLICK);
	}
	public GUIButton(Rect frame) : this()
	{
		Frame = frame;
	}
	public GUIButton(GUIImage image) : this()
	{
		// The frame takes the image's scaled size, not its pixel size.
		Frame = new Rect(0.0f, 0.0f, image.Width, image.Height);
		BGImage = image;
	}

	protected override void FrameChanged()
	{ SyncTitleViewFrame(); }

	public override void MouseDown(GUIEvent evt)
	{
		m_fsm.State = (int)State.Down;
		if (m_activate_on_down == true)
		{
			NotifyListener(evt);
		}
	}
	public override void MouseUp(GUIEvent evt)
	{
		// Release notifies only if the button is still down, so after MouseExit has set Up, a
		// release reports nothing.
		if (m_fsm.State == (int)State.Down)
		{
			m_fsm.State = (int)State.Up;
			if (m_activate_on_down == false)
			{
				NotifyListener(evt);				
			}
		}
	}

	public override void MouseEnter(GUIEvent evt)
	{
		m_fsm.State = (int)State.Down;
	}
	public override void MouseExit(GUIEvent evt)
	{
		m_fsm.State = (int)State.Up;
	}

	protected override void Render(Graphics2D g)
	{
		GUIImage image = m_state_list[(int)m_fsm.State].image;
		if (image != null)
		{
			g.DrawImage(image, new Rect(0.0f, 0.0f, m_frame.width, m_frame.height));
		}
	}

	private void SyncToState(State state)
	{
		int	i = (int)state;

		m_view_title.Text = m_state_list[i].title;
		m_view_title.TextColor = m_state_list[i].color_title;
	}

	private void SyncTitleViewFrame()
	{
		// Insets the label by the margin on all sides and pushes it down by one plus the offset.
		// With margin 4, offset 2 and a 100x30 frame, the label is (4, 7, 92, 20).
		float s = m_title_margin;
		m_view_title.Frame = new Rect(
		    s, 
		    s + 1.0f + m_y_offset, 
		    m_frame.width - (s * 2), 
		    m_frame.height - (s * 2) - m_y_offset);
	}

	private void NotifyListener(GUIEvent evt)
	{
		if (m_listener != null)
		{
			m_listener.GUIButtonPressed(this, evt);
		}		
	}

	private void EnterState(int state)
	{
		// The state number indexes the array directly, so it must be a State value.
		Audio.PlayUISound(m_state_list[state].sound);
		SyncToState((State)state);
	}

	struct ButtonState
	{
		public string title;
		public GUIImage image;
		public SFX sound;
		
		public Color color_title;
	}

	public enum State
	{
		Up,
		Down
	}

	public interface Listener
	{
		void GUIButtonPressed(GUIButton view, GUIEvent evt);
	}

	/// <summary>
	/// Only one listener is kept; SetListener replaces it, and null means presses go unreported.
	/// </summary>
	private Listener    m_listener = null;

	private FSM m_fsm;
	private ButtonState[] m_state_list;

	private LabelView m_view_title;	
	private float m_title_margin = 0.0f;
	private float m_y_offset = 0.0f;

	private bool m_activate_on_down = false;
}
