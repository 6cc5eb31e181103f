/*
 * Shows a modal yes/no confirmation over the whole screen and reports the player's choice through
 * a DelegateClosed callback. The constructor builds the view tree once: a black backdrop, then a
 * centred frame holding a description label and YES and NO buttons. A small state machine moves
 * closed, opening, open, closing, closed, and FSM_Enter plays the fades for each step.
 * Tween-completion callbacks advance opening to open and closing to closed. Buttons only respond
 * while open, and the callback runs before the closing animation begins.
 */
using UnityEngine;

public class DialogueViewController {
	public delegate void DelegateClosed(bool result);

	const int STATE_CLOSED = 0;
	const int STATE_OPENING = 1;
	const int STATE_OPEN = 2;
	const int STATE_CLOSING = 3;

	ButtonView			m_view_root;
	PrimitiveView		m_bg;
	ImageView			m_image_frame;
	LabelView			m_label_description;
	
	DelegateClosed		m_delegate;
	
	FSM					m_fsm;

	public DialogueViewController()
	{
		m_view_root = new ButtonView();
		
		m_view_root.ClickSound = SFX.NONE;
		// The root spans the full screen size, and the backdrop is created with this same frame so
		// it covers everything behind the dialogue.
		m_view_root.Frame = new Rect(0.0f, 0.0f, Const.SCREEN_W, Const.SCREEN_H);

		m_bg = new PrimitiveView(m_view_root.Frame, Color.black);
		
		m_view_root.AddSubview(m_bg);
		
		m_image_frame = new ImageView();
		
		m_image_frame.Image = GUIImage.Load("image.confirm_delete_bg");
		
		// The frame is centred on the root here, before any subviews are added; the opening
		// animation later offsets its Y from this position.
		m_image_frame.CenterOn(m_view_root);
		
		LabelView label = new LabelView();

        label.Frame = new Rect(12.0f, 12.0f, 258.0f, 38.0f);
        label.WordWrap = true;
        label.TextAnchor = GUIAnchor.Middle;
        label.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		
		m_image_frame.AddSubview(label);
		
		m_label_description = label;
		
		ButtonView button_yes = new ButtonView();
		button_yes.Origin = new Vector2(21.0f, 59.0f);
		button_yes.IdleImage = GUIImage.Load("image.green_button_idle");
		button_yes.OverImage = GUIImage.Load("image.green_button_idle");
		button_yes.DownImage = GUIImage.Load("image.green_button_down");
        button_yes.PressedDelegate = ButtonView_PressedYes;

        label = new LabelView();
        label.Frame = new Rect(0.0f, 0.0f, button_yes.Width, button_yes.Height);
        label.WordWrap = true;
        label.TextAnchor = GUIAnchor.Middle;
        label.Font = GUIFont.Load("font.floraless_stroked_64pt");
		label.Text = "YES";
		button_yes.AddSubview(label);
		
		m_image_frame.AddSubview(button_yes);
	
		ButtonView button_no = new ButtonView();
		button_no.Origin = new Vector2(156.0f, 59.0f);
		button_no.IdleImage = GUIImage.Load("image.green_button_idle");
		button_no.OverImage = GUIImage.Load("image.green_button_idle");
		button_no.DownImage = GUIImage.Load("image.green_button_down");
		button_no.PressedDelegate = ButtonView_PressedNo;

		label = new LabelView();
		label.Frame = new Rect(0.0f, 0.0f, button_no.Width, button_no.Height);
        label.WordWrap = true;
        label.TextAnchor = GUIAnchor.Middle;
        label.Font = GUIFont.Load("font.floraless_stroked_64pt");
		label.Text = "NO!!";
		button_no.AddSubview(label);
		
		m_image_frame.AddSubview(button_no);
        				
		m_view_root.AddSubview(m_image_frame);
		
		// init state
	
		m_fsm = new FSM();
		// The enter handler is registered before the first state is assigned.
		m_fsm.EnterStateDelegate = FSM_Enter;
		m_fsm.State = STATE_CLOSED;
	}
	
	// MARK: properties
	
	public GUIView View
	{
		get
		{
			return this.m_view_root;
		}
	}

	public void OpenWithTextAndDelegate(string text, DelegateClosed _delegate)
	{																		
					
		// Calls made while opening, open or closing are ignored, and their text and callback are
		// dropped rather than queued.
		if(	this.m_fsm.State == STATE_CLOSED )
		{
			this.m_delegate = _delegate;
			this.m_label_description.Text = text;
			this.m_fsm.State = STATE_OPENING;
		}
	}
		
	// MARK: fsm
	
	void FSM_Enter(int state)
	{
		switch(state)
		{
		case STATE_CLOSED:
			{
				m_view_root.Hidden = true;
			}
			break;
		
		case STATE_OPENING:
			{
				m_view_root.Hidden = false;
				
				// bg
				
				m_bg.Tweener.Using(Interpolation.smoothStep).ForDuration(0.125f).FadeTo(0.5f).Tween();
				
				m_bg.Alpha = 0.0f;
				
				// image_frame
				
				m_image_frame.Tweener.Using(Interpolation.smoothStep).ForDuration(0.125f).FadeTo(1.0f).ScaleTo(1.0f).MoveY(m_image_frame.Y).Tween(Tweener_StateOpeningComplete);
				
				m_image_frame.Alpha = 0.5f;
				m_image_frame.Scale = new Vector2(0.95f, 0.95f);
				m_image_frame.Y += 4;
			}
			break;
		
		case STATE_OPEN:
			break;
		
		case STATE_CLOSING:
			{
				// bg
				
				m_bg.Tweener.Using(Interpolation.smoothStep).ForDuration(0.125f).FadeTo(0.0f).Tween();
				
				// image_frame
				
				m_image_frame.Tweener.Using(Interpolation.smoothStep).ForDuration(0.125f).FadeTo(0.0f).Tween(Tweener_StateClosingComplete);
			}
			break;
		
		}
	}
	
	void Tweener_StateOpeningComplete(Tweenable obj)
	{
		// The state check stops a tween that finishes after the state has already changed from
		// moving the machine forward.
		if(m_fsm.State == STATE_OPENING)
		{
			m_fsm.State = STATE_OPEN;
		}
	}
	
	void Tweener_StateClosingComplete(Tweenable obj)
	{
		if(m_fsm.State == STATE_CLOSING)
		{
			m_fsm.State = STATE_CLOSED;
		}
	}

	// MARK: views

	void ButtonView_PressedYes(ButtonView view)
	{	
		// Presses during the opening or closing animations do nothing, so each open reports at
		// most one answer.
		if(m_fsm.State == STATE_OPEN)
		{
			if(m_delegate != null)
			{
				m_delegate(true);
			}
		
			// The closing state is entered only after the callback has returned.
			m_fsm.State = STATE_CLOSING;
		}
	}
	
	void ButtonView_PressedNo(ButtonView view)
	{	
		if(m_fsm.State == STATE_OPEN)
		{
			if(m_delegate != null)
			{
				m_delegate(false);
			}
			
			m_fsm.State = STATE_CLOSING;
		}
	}
}
