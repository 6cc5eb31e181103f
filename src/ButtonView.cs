/*
 * Clickable view with up, down and hover states, each with its own image, that reports activation
 * to a pressed delegate and to a list of ButtonListener objects. Mouse handlers only set the FSM
 * state. EnterState, registered as the FSM's enter callback, runs the hover delegate, the sounds
 * and the notification, and then SyncImage picks the image that Render stretches over the frame.
 * ActivateOnDown chooses press or release as the trigger, and with it on, Update can repeat
 * activation while the button is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonView : GUIView
{
	public ButtonView()
	{
		m_listener_list	= new List<ButtonListener>();

		m_fsm = new FSM();
		m_fsm.EnterStateDelegate = EnterState;
		m_fsm.ExitStateDelegate = ExitState;
		m_fsm.State = STATE_UP;
	}
	/// <summary>
	/// A single image serves all three states, and the frame size comes from its scaled Width and
	/// Height.
	/// </summary>
	public ButtonView(GUIImage img) : this()
	{
		m_image_up = img;
		m_image_hover = img;
		m_image_down = img;

		m_frame.width = img.Width;
		m_frame.height = img.Height;

		m_fsm.State = STATE_UP;
	}
	/// <summary>
	/// Chaining through this(up) first fills all three states with up, so only down is replaced
	/// here and hover stays the up image.
	/// </summary>
	public ButtonView(GUIImage up, GUIImage down) : this(up)
	{
		m_image_down = down;
		m_fsm.State = STATE_UP;		
	}
	public ButtonView(GUIImage up, GUIImage down, GUIImage hover) : this(up, down)
	{
		m_image_hover = hover;
		m_fsm.State = STATE_UP;
	}
	public ButtonView(GUIImage up, GUIImage down, GUIImage hover, SFX click, SFX cancel, SFX enter) : this(up, down, hover)
	{
		m_sound_confirm = click;
		m_sound_cancel = cancel;
		m_sound_hover = enter;
		m_fsm.State = STATE_UP;
	}
	
	/// <summary>
	/// The given frame overwrites the size that the chained constructor took from the up image.
	/// </summary>
	public ButtonView(Rect frame, GUIImage up, GUIImage down, GUIImage hover) : this(up, down)
	{
		m_image_hover = hover;
		m_frame = frame;
		m_fsm.State = STATE_UP;
	}

	public SFX HoverSound
	{
		get { return m_sound_hover; }
		set { m_sound_hover = value; }
	}
	public SFX CancelSound
	{
		get { return m_sound_cancel; }
		set { m_sound_cancel = value; }
	}
	public SFX ClickSound
	{
		get { return m_sound_confirm; }
		set { m_sound_confirm = value; }
	}

	public GUIImage IdleImage
	{
		set { UpImage = value; }
	}

	public GUIImage UpImage
	{
		get { return m_image_up; }
		set 
		{
			m_image_up = value;
			// Only an image set while the frame width or height is still 0 sizes the frame.
			// SyncImage then refreshes the drawn image in case this is the current state's image.
			if (value != null)
			{
				if ((m_frame.width == 0.0f) ||
				    (m_frame.height == 0.0f))
				{
					m_frame.width = value.Width;
					m_frame.height = value.Height;
				}
			}
			SyncImage();
		}
	}
	public GUIImage DownImage
	{
		get { return m_image_down; }
		set 
		{
			m_image_down = value;
			if (value != null)
			{
				if ((m_frame.width == 0.0f) ||
				    (m_frame.height == 0.0f))
				{
					m_frame.width = value.Width;
					m_frame.height = value.Height;
				}
			}
			SyncImage();
		}
	}
	public GUIImage OverImage
	{
		set { HoverImage = value; }
	}

	public GUIImage HoverImage
	{
		get { return m_image_hover; }
		set 
		{
			m_image_hover = value;
			if (value != null)
			{
				if ((m_frame.width == 0.0f) ||
				    (m_frame.height == 0.0f))
				{
					m_frame.width = value.Width;
					m_frame.height = value.Height;
				}
			}
			SyncImage();
		}
	}

	public ButtonHoverDelegate HoverDelegate
	{
		get { return m_delegate_hover; }
		set { m_delegate_hover = value; }
	}
	public ButtonPressedDelegate PressedDelegate
	{
		get { return m_delegate_pressed; }
		set { m_delegate_pressed = value; }
	}

	public bool Disabled
	{
		get { return m_disabled; }
		set 
		{
			// Disabling forces the up state, so a held or hovered button drops back to its idle
			// look.
			m_disabled = value;
			if (m_disabled == true)
			{
				m_fsm.State = STATE_UP;
			}
		}
	}

	public bool ActivateOnDown
	{
		get { return m_activate_on_down; }
		set { m_activate_on_down = value; }
	}

	public float ReactivateTime
	{
		get { return m_repeat_time; }
		set { m_repeat_time = value; }
	}

	public void AddListener(ButtonListener listener)
	{
		m_listener_list.Add(listener);
	}
	public void RemoveListener(ButtonListener listener)
	{
		m_listener_list.Remove(listener);
	}

	protected override void Update()
	{
		// Repeats need the button held, ActivateOnDown on and m_repeat_time not -1. With 0.5 and a
		// press notified at t=10, the next notification fires on the first update after 10.5, and
		// NotifyListeners resets the reference time each time.
		if (m_fsm.State == STATE_DOWN)
		{
			if (m_activate_on_down == true)
			{
				if (m_repeat_time != -1.0f)
				{
					if ((FTTime.time - m_activate_time) > m_repeat_time)
					{
						NotifyListeners();
					}
				}
			}
		}
	}

	public void EnterState(int state)
	{
		// While disabled, any state other than up is pushed back to up, and the method returns
		// before the hover delegate, sounds or notification run.
		if (m_disabled == true &&
		    m_fsm.State != STATE_UP)
		{
			m_fsm.State = STATE_UP;
			return;
		}

		// The hover delegate is told false for up and true for both down and hover.
		if (m_delegate_hover != null)
		{
			if (state == STATE_UP)
			{
				m_delegate_hover(false);
			}
			else
			{
				m_delegate_hover(true);
			}
		}

		switch (state)
		{
		case STATE_DOWN:
		{
			// Entering down plays the confirm sound on the UI channel and, when activating on
			// press, notifies at once, which also starts the repeat timer.
			Audio.PlayUISound(m_sound_confirm);
			if (m_activate_on_down == true)
			{
				NotifyListeners();
			}
		}
		break;
		case STATE_HOVER:
			Audio.PlaySound(m_sound_hover);
			break;
		}

		SyncImage();
	}
	public void ExitState(int state)
	{
	}

	public override void MouseDown(GUIEvent evt)
	{
		m_fsm.State = STATE_DOWN;
	}
	public override void MouseUp(GUIEvent evt)
	{
		// Release notifies only when it ends a press in the down state and activation is on
		// release; either way, the button then shows hover.
		if (m_fsm.State == STATE_DOWN)
		{
			if (m_activate_on_down == false)
			{
				NotifyListeners();								
			}
		}
		
		m_fsm.State = STATE_HOVER;
	}

	public override void MouseEnter(GUIEvent evt)
	{
		m_fsm.State = STATE_DOWN;
	}
	public override void MouseExit(GUIEvent evt)
	{
		m_fsm.State = STATE_UP;
	}

	protected override void Render(Graphics2D g)
	{
		if (m_image == null) { return; }
		g.DrawImage(m_image, new Rect(0.0f, 0.0f, m_frame.width, m_frame.height));
	}

	private void NotifyListeners()
	{
		// The repeat reference time is set first; then the pressed delegate runs before the
		// listeners, which run in the order they were added.
		m_activate_time = FTTime.time;

		if (m_delegate_pressed != null)
		{
			m_delegate_pressed(this);
		}

		foreach (ButtonListener listener in m_listener_list)
		{
			listener.ButtonPressed(this);
		}
	}


	private void SyncImage()
	{
		switch (m_fsm.State)
		{
		case STATE_UP:		m_image = m_image_up;		break;
		case STATE_DOWN:	m_image = m_image_down;		break;
		case STATE_HOVER:	m_image = m_image_hover;	break;
		}
	}
	private const int STATE_UP = 0;
	private const int STATE_DOWN = 1;
	private const int STATE_HOVER = 2;

	private FSM 					m_fsm;
	private GUIImage 				m_image_up;
	private GUIImage 				m_image_down;
	private GUIImage 				m_image_hover;
	private GUIImage 				m_image;
	private List<ButtonListener> 	m_listener_list;

	private SFX m_sound_hover = SFX.NONE;
	private SFX m_sound_cancel = SFX.BUTTON_NO;
	private SFX m_sound_confirm = SFX.BUTTON_YES;

	private bool m_activate_on_down = false;
	
	private float m_activate_time = 0.0f;
	/// <summary>
	/// -1 turns repeating off; otherwise it is the minimum number of seconds between repeats while
	/// held.
	/// </summary>
	private float m_repeat_time = -1.0f;
	private bool m_disabled = false;
	
	private ButtonHoverDelegate m_delegate_hover = null;
	private ButtonPressedDelegate m_delegate_pressed = null;

	public delegate void ButtonHoverDelegate(bool inside);
	public delegate void ButtonPressedDelegate(ButtonView button);
}
