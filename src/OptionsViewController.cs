/*
 * Builds and runs a pop-out options panel with three tabbed pages: settings toggles, social links,
 * and an about page with credits. The constructor builds the whole view tree once and keeps the
 * widgets that change later in fields. A small FSM then moves from intro to idle to outro to
 * complete: tween callbacks move on from intro and outro, and entering the complete state calls
 * the closed delegate. Tab, close and website presses are acted on only while idle. Music, sound
 * and delete-save presses change FTModel.Player or the confirmation flag, and SyncSettingsViews
 * then sets the settings widgets' visibility and labels from those values.
 */
using System;
using UnityEngine;
using Incubator;

public class OptionsViewController{
	/// <summary>
	/// Sizes both the page array and the tab-highlight array, and DisplayPage loops over it, so a
	/// new page needs an entry filled in both arrays at the new index.
	/// </summary>
	const int NUM_PAGES = 3;

	/// <summary>
	/// Page ids are also indices into m_page_list and m_image_tab_list, in the order the
	/// constructor fills them.
	/// </summary>
	const int PAGE_SETTINGS = 0;
	const int PAGE_SOCIAL = 1;
	const int PAGE_INFO = 2;

	// States
	const int STATE_INTRO = 0;
	/// <summary>
	/// Idle is the only state in which the tab, close and website handlers act.
	/// </summary>
	const int STATE_IDLE = 1;
	const int STATE_OUTRO = 2;
	/// <summary>
	/// Complete has no way out; entering it only calls the closed delegate.
	/// </summary>
	const int STATE_COMPLETE = 3;

	// Containers
	ButtonView m_root;
	/// <summary>
	/// Holds the "active" tab image placed over each tab button; DisplayPage shows only the image
	/// of the current page.
	/// </summary>
	GUIView[] m_image_tab_list = new GUIView[NUM_PAGES];
	GUIView[] m_page_list = new GUIView[NUM_PAGES];
	
	/// <summary>
	/// Containers made by CreateSettingsButton; SyncSettingsView finds their children by name.
	/// </summary>
	GUIView m_view_music;
	GUIView m_view_sound;
	/// <summary>
	/// The delete-save panel; its X scale is tweened to flip it between normal and confirmation
	/// layouts.
	/// </summary>
	GUIView m_view_delete;

	/// <summary>
	/// Shown only when a save exists and confirmation mode is off; otherwise m_image_delete, placed
	/// at the same spot, may show instead.
	/// </summary>
	ButtonView m_button_delete;
	ButtonView m_button_delete_confirm;
	ButtonView m_button_delete_cancel;

	LabelView m_label_delete;
	LabelView m_label_delete_confirm;
	ImageView m_image_delete;

	/// <summary>
	/// Page that the idle state displays; the tab handlers set it before assigning STATE_IDLE.
	/// </summary>
	int m_page_id;
	/// <summary>
	/// FSM_Enter is its enter delegate, so each state's setup runs in that switch.
	/// </summary>
	FSM m_fsm;
	
	public delegate void DelegateClosed();
	/// <summary>
	/// Called on entering STATE_COMPLETE; it may be null, which is checked before the call.
	/// </summary>
	DelegateClosed m_delegate_closed;

	DialogueViewController m_dialogue;

	/// <summary>
	/// True while the delete panel shows Yes/No. ButtonView_DeleteSavePressed toggles it, and
	/// DisplayPage resets it to false whenever the settings page is shown.
	/// </summary>
	bool m_confirmation_mode;
	
	/************************************************************
	 * Constructor
	 */
	public OptionsViewController(){

		// Defs
		float x, y;
		GUIView container;
		GUIView page;
		GUIView content;
		ImageView image;
		ScrollView scrollview;
		LabelView label;
		ButtonView button;
		ButtonView menu;

		// Create Root Node
		m_root = new ButtonView();
		// The root fills the screen and uses the close handler, so a press on it outside the menu
		// closes the panel once idle.
		m_root.Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		m_root.ClickSound = SFX.NONE;
		m_root.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_ClosePressed);

		// Pop-out Menu
		// Annoyingly, we need to create this view before the tabs, because the tab 
		// states depend on the page. It has to be the first controller we display
		menu = new ButtonView();
		menu.Frame = new Rect(50, 25, 288, 452);
		menu.ClickSound = SFX.NONE;
		{
			menu.CenterOn(m_root);
			
			image = new ImageView();
			image.Image = GUIImage.Load("image.tab_menu_bg");
			menu.AddSubview(image);
			
			// Settings tab
			button = new ButtonView();
			// Tab buttons sit at x 24, 115 and 206, 91 apart. Each active image is 15 left and 12
			// above its button (9,72; 100,72; 191,72), so it overlays that button.
			button.Origin = new Vector2(24, 84);

			button.IdleImage = GUIImage.Load("image.tab_button_settings_inactive");
			button.OverImage = GUIImage.Load("image.tab_button_settings_inactive");
			button.DownImage = GUIImage.Load("image.tab_button_settings_down");
			button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_SettingsTabPressed);
			button.ClickSound = SFX.PAGE_TURN;
			
			menu.AddSubview(button);
			
			image = new ImageView();
			image.Origin = new Vector2(9, 72);
			image.Image = GUIImage.Load("image.tab_button_settings_active");
			menu.AddSubview(image);
			// Index 0 must match PAGE_SETTINGS; DisplayPage hides this image while another page is
			// shown.
			m_image_tab_list[0] = image;
		}
		{
			button = new ButtonView();
			button.Origin = new Vector2(115, 84);
			
			button.IdleImage = GUIImage.Load("image.tab_button_social_inactive");
			button.OverImage = GUIImage.Load("image.tab_button_social_inactive");
			button.DownImage = GUIImage.Load("image.tab_button_social_down");
			button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_SocialTabPressed);
			button.ClickSound = SFX.PAGE_TURN;
			
			menu.AddSubview(button);

			image = new ImageView();
			image.Origin = new Vector2(100, 72);
			image.Image = GUIImage.Load("image.tab_button_social_active");
			menu.AddSubview(image);
			m_image_tab_list[1] = image;
		}
		{
			button = new ButtonView();
			button.Origin = new Vector2(206, 84);
			
			button.IdleImage = GUIImage.Load("image.tab_button_info_inactive");
			button.OverImage = GUIImage.Load("image.tab_button_info_inactive");
			button.DownImage = GUIImage.Load("image.tab_button_info_down");
			button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_InfoTabPressed);
			button.ClickSound = SFX.PAGE_TURN;
			
			menu.AddSubview(button);
			
			image = new ImageView();
			image.Origin = new Vector2(191, 72);
			image.Image = GUIImage.Load("image.tab_button_info_active");
			menu.AddSubview(image);
			m_image_tab_list[2] = image;
		}
		{
			// Close button
			button = new ButtonView();
			button.Origin = new Vector2(41, 410);
			
			button.IdleImage = GUIImage.Load("image.green_button_long_idle");
			button.OverImage = GUIImage.Load("image.green_button_long_idle");
			button.DownImage = GUIImage.Load("image.green_button_long_down");
			button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_ClosePressed);
			
			// Label
			label = new LabelView();
			// Height 0 with a TopCenter anchor; the label spans the button's full width, 3 down
			// from its top.
			label.Frame = new Rect(0, 3, button.Width, 0);
			label.Font = GUIFont.Load("font.floraless_stroked_64pt");
			label.TextColor = Color.white;
			label.TextAnchor = GUIAnchor.TopCenter;
			label.Font.AdvanceOffset = 2;
			label.Text = "Close";
			button.AddSubview(label);
			
			menu.AddSubview(button);
		}
		
		x = 0;
		y = 0;
		
		// Settings Page
		page = new GUIView();
		page.Frame = new Rect(18, 127, 260,277);
		{
			// Content View
			content = new GUIView();
			content.Frame = new Rect(5, 0, 255, 277);
			{
				// Heading
				y += 5;
				container = GUIViewFactory.CreateTabMenuHeading("Settings", 0, y);
				content.AddSubview(container);
				
				// Spacing
				x += 35;
				// After the heading at y 5, the music toggle goes at (35, 45) and the sound toggle
				// 105 to the right at (140, 45).
				y += 40;
				
				// Music Button
				container = OptionsViewController.CreateSettingsButton();
				container.Origin = new Vector2(x, y);
				
				// Finds children by the names set in CreateSettingsButton; a renamed child would
				// make this cast or the next property set fail.
				button = (ButtonView)container.Find("button_on");
				button.IdleImage = GUIImage.Load("image.settings_button_music_on_idle");
				button.OverImage = GUIImage.Load("image.settings_button_music_on_idle");
				button.DownImage = GUIImage.Load("image.settings_button_music_on_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_MusicPressed);
				button.ActivateOnDown = true;
				
				button = (ButtonView)container.Find("button_off");
				button.IdleImage = GUIImage.Load("image.settings_button_music_off_idle");
				button.OverImage = GUIImage.Load("image.settings_button_music_off_idle");
				button.DownImage = GUIImage.Load("image.settings_button_music_off_down");
				// The on and off buttons share one handler because only one is visible at a time
				// and either press inverts the setting.
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_MusicPressed);
				button.ActivateOnDown = true;
				
				label = (LabelView)container.Find("label_name");
				// Starting text only; SyncSettingsViews overwrites it from the model each time the
				// settings page is displayed.
				label.Text = "Music: On";
				
				content.AddSubview(container);
				
				m_view_music = container;
				
				// Spacing
				x += 105;
				
				// Sound Button
				container = OptionsViewController.CreateSettingsButton();
				container.Origin = new Vector2(x, y);
				
				button = (ButtonView)container.Find("button_on");
				button.IdleImage = GUIImage.Load("image.settings_button_sound_on_idle");
				button.OverImage = GUIImage.Load("image.settings_button_sound_on_idle");
				button.DownImage = GUIImage.Load("image.settings_button_sound_on_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_SoundPressed);
				button.ActivateOnDown = true;
				
				button = (ButtonView)container.Find("button_off");
				button.IdleImage = GUIImage.Load("image.settings_button_sound_off_idle");
				button.OverImage = GUIImage.Load("image.settings_button_sound_off_idle");
				button.DownImage = GUIImage.Load("image.settings_button_sound_off_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_SoundPressed);
				button.ActivateOnDown = true;
				
				label = (LabelView)container.Find("label_name");
				label.Text = "Sound: On";
				
				content.AddSubview(container);

				m_view_sound = container;
				
				// Spacing
				x = 0;
				// The delete panel sits at y 45 + 76 = 121 on the content view; y is then reset to
				// 0 because its children use the panel's own coordinates.
				y += 76;
				
				// Delete Save Background
				container = new GUIView();
				container.Frame = new Rect(x, y, 239, 135);
				
				y = 0;
				
				image = new ImageView();
				image.Origin = new Vector2(x, y);
				image.Image = GUIImage.Load("image.delete_save_bg_left");
				container.AddSubview(image);
				
				// The background is a left cap, 25 middle tiles and a right cap of width 7; x
				// grows by each image's width so the tiles meet edge to edge.
				x += image.Width;
				
				// Stretch to width
				for(int j = 0; j < 25; j++){
					image = new ImageView();
					image.Image = GUIImage.Load("image.delete_save_bg_mid");
					image.Origin = new Vector2(x, y);
					container.AddSubview(image);
					
					x += image.Width;
				}
				
				image = new ImageView();
				image.Origin = new Vector2(x, y);
				image.Width = 7;
				image.Image = GUIImage.Load("image.delete_save_bg_right");
				container.AddSubview(image);


				// Heading
				x = 0;
				// Inside the panel the heading goes at y 5, the delete and Yes/No buttons at 37,
				// and the message labels at 83.
				y += 5;
				
				label = new LabelView();
				label.Origin = new Vector2(x, y);
				label.Font = GUIFont.Load("font.floraless_stroked_64pt");
				label.Width = 240;
				label.TextAnchor = GUIAnchor.TopCenter;
				label.Text = "Delete Save Data";

				container.AddSubview(label);
				
				// Delete Button
				x = 98;
				y += 32;
				
				button = new ButtonView();
				button.Origin = new Vector2(x, y);
				
				button.IdleImage = GUIImage.Load("image.settings_button_delete_idle");
				button.OverImage = GUIImage.Load("image.settings_button_delete_idle");
				button.DownImage = GUIImage.Load("image.settings_button_delete_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_DeleteSavePressed);
				
				m_button_delete = button;
				
				container.AddSubview(button);
				
				image = new ImageView();
				image.Origin = new Vector2(x, y);
				image.Image = GUIImage.Load("image.settings_button_delete_inactive");
				// Sits exactly over the delete button and takes no events; SyncSettingsViews shows
				// it when no save exists and confirmation mode is off.
				image.HandlesEvents = false;
				
				m_image_delete = image;
				container.AddSubview(image);
				
				// Confirm Button
				x = 10;
				
				// The Yes button at x 10 and the No button at x 125 both start hidden;
				// SyncSettingsViews shows them only in confirmation mode.
				button = new ButtonView();
				button.Origin = new Vector2(x, y);
				
				button.IdleImage = GUIImage.Load("image.green_button_idle");
				button.OverImage = GUIImage.Load("image.green_button_idle");
				button.DownImage = GUIImage.Load("image.green_button_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_DeleteConfirmed);
				button.Hidden = true;
				
				m_button_delete_confirm = button;
				
				container.AddSubview(button);
				
				// Confirm Label
				label = new LabelView();
				label.Font = GUIFont.Load("font.floraless_stroked_64pt");
				label.Width = 105;
				label.Height = 30;
				label.TextAnchor = GUIAnchor.Middle;
				label.Text = "Yes :(";
				button.AddSubview(label);
				
				x = 125;
				
				button = new ButtonView();
				button.Origin = new Vector2(x, y);
				
				button.IdleImage = GUIImage.Load("image.green_button_idle");
				button.OverImage = GUIImage.Load("image.green_button_idle");
				button.DownImage = GUIImage.Load("image.green_button_down");
				// The cancel button reuses the delete handler because that handler toggles
				// confirmation mode, so pressing it returns the panel to its normal layout.
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_DeleteSavePressed);
				button.Hidden = true;
				
				m_button_delete_cancel = button;
				
				container.AddSubview(button);

				// Cancel Button
				label = new LabelView();
				label.Font = GUIFont.Load("font.floraless_stroked_64pt");
				label.Width = 105;
				label.Height = 30;
				label.TextAnchor = GUIAnchor.Middle;
				label.Text = "No!!!!";
				button.AddSubview(label);
				
				x = 10;
				y += 46;
				
				// Label
				label = new LabelView();
				label.Origin = new Vector2(x, y);
				label.Font = GUIFont.Load("font.helvetica_naked_32pt");
				label.Width = 220;
				label.Height = 52;
				label.Tint = Util.GetColour(0xF5DDAE);
				label.Text = "This will erase all progress and goals you have earned. (This is an irreversible action)";
				label.TextAnchor = GUIAnchor.Middle;
				label.WordWrap = true;
				
				// This label and m_label_delete_confirm share one area; SyncSettingsViews shows
				// exactly one of them, depending on m_confirmation_mode.
				m_label_delete = label;
				
				container.AddSubview(label);
				
				x = 35;
				
				// Label
				label = new LabelView();
				label.Origin = new Vector2(x, y);
				label.Font = GUIFont.Load("font.helvetica_naked_40pt");
				label.Width = 170;
				label.Height = 52;
				label.Tint = Util.GetColour(0xF5DDAE);
				label.Text = "Are you sure you want to delete your save data?";
				label.TextAnchor = GUIAnchor.Middle;
				label.WordWrap = true;
				label.Hidden = true;
				
				m_label_delete_confirm = label;
				
				container.AddSubview(label);

				m_view_delete = container;
				
				content.AddSubview(container);
			}
			
			page.AddSubview(content);
		}
		
		menu.AddSubview(page);
		m_page_list[0] = page;
		

		// Social page
		x = 0;
		y = 0;
		
		page = new GUIView();
		page.Frame = new Rect(23, 127, 260, 277);
		{
			y += 5;
			
			// Heading
			container = GUIViewFactory.CreateTabMenuHeading("Social", x, y);
			page.AddSubview(container);

			// spacing
			x += 5;
			// The four social rows start at x 5 and y 60, then 111, 162 and 213, each 51 below the
			// last.
			y += 55;
			
			// Like on Facebook
			{
				// CreateSocialButton returns a ButtonView named "button" with a child label named
				// "label".
				container = OptionsViewController.CreateSocialButton();
				container.Origin = new Vector2(x, y);
				
				button = (ButtonView)container.Find("button");
				button.IdleImage = GUIImage.Load("image.social_facebook_idle");
				button.OverImage = GUIImage.Load("image.social_facebook_idle");
				button.DownImage = GUIImage.Load("image.social_facebook_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_FacebookPressed);
				
				label = (LabelView)container.Find("label");
				label.Text = "Like us on Facebook";

				page.AddSubview(container);
			}
			
			y += 51;
			
			// Follow on twitter
			{
				container = OptionsViewController.CreateSocialButton();
				container.Origin = new Vector2(x, y);
				
				button = (ButtonView)container.Find("button");
				button.IdleImage = GUIImage.Load("image.social_twitter_idle");
				button.OverImage = GUIImage.Load("image.social_twitter_idle");
				button.DownImage = GUIImage.Load("image.social_twitter_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_TwitterPressed);
				
				label = (LabelView)container.Find("label");
				label.Text = "Follow us on Twitter";

				page.AddSubview(container);
			}
			
			y += 51;
			
			// Invite a Friend
			{
				container = OptionsViewController.CreateSocialButton();
				container.Origin = new Vector2(x, y);
				
				button = (ButtonView)container.Find("button");
				button.IdleImage = GUIImage.Load("image.social_gamecenter_idle");
				button.OverImage = GUIImage.Load("image.social_gamecenter_idle");
				button.DownImage = GUIImage.Load("image.social_gamecenter_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_InvitePressed);
				
				label = (LabelView)container.Find("label");
				label.Text = "Invite a Friend!";

				page.AddSubview(container);
			}
			
			y += 51;
			
			// Support
			{
				container = OptionsViewController.CreateSocialButton();
				container.Origin = new Vector2(x, y);
				
				button = (ButtonView)container.Find("button");
				button.IdleImage = GUIImage.Load("image.social_contact_idle");
				button.OverImage = GUIImage.Load("image.social_contact_idle");
				button.DownImage = GUIImage.Load("image.social_contact_down");
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_ContactUsPressed);
				
				label = (LabelView)container.Find("label");
				label.Text = "E-Mail Sample Studio";

				page.AddSubview(container);
			}
		}
		
		menu.AddSubview(page);
		m_page_list[1] = page;
		
		
		// Info page
		x = 0;
		y = 0;
		
		page = new GUIView();
		page.Frame = new Rect(18, 127, 260,277);
		{
			// Scroll View
			scrollview = new ScrollView();
			scrollview.Frame = new Rect(5, 0, 255, 277);
			// ClipSubviews keeps content taller than the 277-high frame inside the page.
			scrollview.ClipSubviews = true;
			{
				// Heading
				y += 5;
				container = GUIViewFactory.CreateTabMenuHeading("About", 0, y);
				scrollview.AddSubview(container);
				
				// Background top
				y += 34;
				
				image = new ImageView();
				image.Origin = new Vector2(0, y);
				image.Image = GUIImage.Load("image.info_bg_top");
				scrollview.AddSubview(image);
				
				// middle
				image = new ImageView();
				// The middle strip starts 7 below the top piece with height 0; it is stretched
				// once all content is placed.
				image.Frame = new Rect(0, y + 7, 240, 0);
				image.Image = GUIImage.Load("image.info_bg_middle");
				scrollview.AddSubview(image);
				
				ImageView middle = image;
				
				// Background bottom
				image = new ImageView();
				// The bottom piece is placed at y for now and moved to the middle strip's end
				// after the credits are laid out.
				image.Origin = new Vector2(0, y);
				image.Image = GUIImage.Load("image.info_bg_bottom");
				scrollview.AddSubview(image);
				
				ImageView bottom = image;
				
				// logo
				y += 14;
				
				image = new ImageView();
				image.Origin = new Vector2(45, y);
				image.Image = GUIImage.Load("image.info_incubator_logo");
				scrollview.AddSubview(image);
				
				// y spacing
				y += 68;
				
				label = new LabelView();
				label.Frame = new Rect(0, y, 240, 0);
				label.Font = GUIFont.Load("font.helvetica_naked_32pt");
				label.Text = "Copyright Sample Studio 2013. All Rights Reserved.";
				label.TextColor = ColorAux.ColorFromHex(0x8A5F2D);
				label.TextAnchor = GUIAnchor.TopCenter;
				scrollview.AddSubview(label);
				
				y += 10;
				
				label = new LabelView();
				label.Frame = new Rect(0, y, 240, 0);
				label.Font = GUIFont.Load("font.helvetica_naked_32pt");
				label.Text = "www.samplestudio.example";
				label.TextColor = ColorAux.ColorFromHex(0x40A0FF);
				label.TextAnchor = GUIAnchor.TopCenter;
				scrollview.AddSubview(label);
				

				// This button has no images; it is a 240x32 tap area over the link text at the
				// same y.
				button = new ButtonView();
				button.Frame = new Rect(0, y, 240, 32);
				button.PressedDelegate = new ButtonView.ButtonPressedDelegate(ButtonView_incubatorURLPressed);
				
				scrollview.AddSubview(button);
				
				
				y += 10;
				
				label = new LabelView();
				label.Frame = new Rect(0, y, 240, 0);
				label.Font = GUIFont.Load("font.helvetica_naked_32pt");
				label.Text = "Feeding Time Version 1.0.0";
				label.TextColor = ColorAux.ColorFromHex(0x8A5F2D);
				label.TextAnchor = GUIAnchor.TopCenter;
				scrollview.AddSubview(label);
				
				y += 26;
				
				// Credits
				label = new LabelView();
				label.Frame = new Rect(0, y, 240, 0);
				label.Font = GUIFont.Load("font.helvetica_naked_40pt");
				label.Text = "Credits";
				label.TextColor = ColorAux.ColorFromHex(0x8A5F2D);
				label.TextAnchor = GUIAnchor.TopCenter;
				scrollview.AddSubview(label);
				
				y += 18;
				
				// A non-empty line is drawn and moves y down 10; an empty line draws nothing and
				// moves y down 18, leaving a gap. For example, "A", "", "B" puts A at 185 and B at
				// 213, and y ends at 223.
				string[] lines = CreditsDB.GetCreditLines();
				int c;
				int j;

				for(j = lines.Length, c = 0; c < j; c++){
					string line = lines[c];
					
					if(line.Length > 0){
						label = new LabelView();
						label.Frame = new Rect(0, y, 240, 0);
						label.Font = GUIFont.Load("font.helvetica_naked_32pt");
						label.Text = line;
						label.TextColor = ColorAux.ColorFromHex(0x8A5F2D);
						label.TextAnchor = GUIAnchor.TopCenter;
						scrollview.AddSubview(label);
						
						y += 10;
					}else{
						y += 18;
					}
				}
				
				// Spacing
				y += 18;
				
				// Resize background
				middle.Height = y - middle.Y;
				// The middle strip runs from its Y (46) to the final y. With no credit lines y
				// ends at 203, giving height 157. The bottom piece is then moved to where the
				// middle ends.
				bottom.Y = middle.Y + middle.Height;
				
				// lazy background hack
				scrollview.AddSubview(label);
				
				// Called after the last child is added, so every label and the resized background
				// count toward the size.
				scrollview.SizeToSubviews();
			}
			
			page.AddSubview(scrollview);
		}
		
		menu.AddSubview(page);
		m_page_list[2] = page;
		
		
		
		// Add Dialogue to Screen
		m_root.AddSubview(menu);
		
		
		// Create FSM
		m_fsm = new FSM();
		// The enter delegate is set before the first State assignment, so the intro setup in
		// FSM_Enter runs for the starting state.
		m_fsm.EnterStateDelegate = new FSM.FSMDelegate(FSM_Enter);
		
		m_fsm.State = STATE_INTRO;
	}
	
	/************************************************************
	 * Accessors
	 */	
	public GUIView View{
		get{
			return m_root;
		}
	}
	
	public DelegateClosed ClosedDelegate{
		set{
			m_delegate_closed = value;
		}
	}
	
	private void FSM_Enter(int state){		
		switch(state){
		// Intro
		case STATE_INTRO:
			Audio.PlaySound(SFX.MENU_SLIDE_IN);
			
			// Nice little enter animation
			m_page_id = PAGE_SETTINGS;
			// Every intro resets the page to settings, so the panel always opens on that tab.
			DisplayPage(m_page_id);

			// The target is the root's current origin, read before X is changed below. The next
			// lines then push the root off-screen to the right and tilt it by 0.7, and the tween
			// brings it back over 0.6 seconds.
			m_root.Tweener.
				Using(new Interpolation.Delegate(Interpolation.linear)).
				ForDuration(0.6f).
				MoveTo(m_root.Origin).
				RotateTo(0.0f). 
					Tween(new IGTweener.CallbackDelegate(this.Tweener_IntroAnimationComplete));

			// Screen width plus the root's own width puts it wholly past the right edge.
			m_root.X = Const.SCREEN_W + m_root.Width;
			m_root.Angle = 0.7f;
			break;
		
		// Idle
		case STATE_IDLE:			
			// Display the current page
			DisplayPage(m_page_id);
			break;
		// Outro
		case STATE_OUTRO:
			// The outro moves the root left by twice its width and turns it to -0.7 over 0.6
			// seconds; the tween's callback then enters STATE_COMPLETE.
			Audio.PlaySound(SFX.MENU_SLIDE_OUT);
			
			// And a smooth little exit as well
			m_root.Tweener.
				Using(new Interpolation.Delegate(Interpolation.linear)).
				ForDuration(0.6f).
				MoveX(-m_root.Width * 2).
				RotateTo(-0.7f).
					Tween(new IGTweener.CallbackDelegate(this.Tweener_OutroAnimationComplete));

			break;
		// Complete
		case STATE_COMPLETE:
			// The final thing we must do is invoke the delegate that 
			// governs Dialogue view things
			if(m_delegate_closed != null){
				// Reached only through the outro tween callback, so this runs once the exit
				// animation ends.
				m_delegate_closed();
			}
			break;
		}
	}
	
	/*************************************************************
	 * Button Presses
	 */
	private void ButtonView_incubatorURLPressed(ButtonView button){
		if(m_fsm.State == STATE_IDLE){
			// The website opens only if ParentalGate_incubatorWebsite receives true from the gate.
			DorleRel.ParentalGate.AskForPermission(new DorleRel.ParentalGate.ParentalGateDelegate(ParentalGate_incubatorWebsite));
		}
	}

	private void ParentalGate_incubatorWebsite(bool success){
		if(success){
			Application.OpenURL("http://www.samplestudio.example");
		}
	}

	private void ButtonView_SettingsTabPressed(ButtonView button){
		// Each tab handler stores the page and assigns STATE_IDLE, relying on FSM_Enter's idle
		// case to call DisplayPage.
		if(m_fsm.State == STATE_IDLE){
			m_page_id = PAGE_SETTINGS;
			m_fsm.State = STATE_IDLE;
		}
	}
	
	private void ButtonView_SocialTabPressed(ButtonView button){
		if(m_fsm.State == STATE_IDLE){
			m_page_id = PAGE_SOCIAL;
			m_fsm.State = STATE_IDLE;
		}
	}
	
	private void ButtonView_InfoTabPressed(ButtonView button){
		if(m_fsm.State == STATE_IDLE){
			m_page_id = PAGE_INFO;
			m_fsm.State = STATE_IDLE;
		}
	}
	
	
	/// <summary>
	/// Unlike the tab handlers this has no idle check; it flips the model flag and then resyncs
	/// both toggles and the delete panel.
	/// </summary>
	private void ButtonView_MusicPressed(ButtonView button){
		// Invert the state
		FTModel.Player.MusicEnabled = !FTModel.Player.MusicEnabled;

		SyncSettingsViews();
	}
	
	private void ButtonView_SoundPressed(ButtonView button){
		// Invert the state
		FTModel.Player.SoundEnabled = !FTModel.Player.SoundEnabled;

		Audio.Sync();
		
		SyncSettingsViews();
	}
	
	/// <summary>
	/// The mode flips first, then two 0.2-second tweens run on the panel's X scale, to 0 and back
	/// to 1. The first tween's callback, Tweener_DeleteRotationComplete, runs SyncSettingsViews, so
	/// the widgets swap when that tween ends.
	/// </summary>
	private void ButtonView_DeleteSavePressed(ButtonView button){
		// Toggle confirmation mode
		if(m_confirmation_mode){
			m_confirmation_mode = false;
		}else{
			m_confirmation_mode = true;
		}

		// Create new tween
		m_view_delete.Tweener.
			Using(new Interpolation.Delegate(Interpolation.easeInSine)).
			ScaleX(0.0f).
			ForDuration(0.2f).
				Tween(new IGTweener.CallbackDelegate(this.Tweener_DeleteRotationComplete));

		m_view_delete.Tweener.
			Using(new Interpolation.Delegate(Interpolation.easeOutSine)).
			ScaleX(1.0f).
			ForDuration(0.2f).
				Tween();
		
	}
	
	/// <summary>
	/// After the save is deleted and the player is reset, reusing the toggle handler turns
	/// confirmation mode off and plays the flip. The resync then checks DoesSaveExist to choose
	/// between the delete button and the inactive image.
	/// </summary>
	private void ButtonView_DeleteConfirmed(ButtonView button){
		// Delete the save
		Avatar.DeleteSave();

		// And initiate the player defaults
		FTModel.Player.Init();

		// And end confirmation mode
		ButtonView_DeleteSavePressed(button);
	}
	
	private void ButtonView_FacebookPressed(ButtonView button){
		DorleRel.Facebook.Like();
	}
	
	private void ButtonView_TwitterPressed(ButtonView button){
		DorleRel.Twitter.Follow();
	}
	
	private void ButtonView_GiftPressed(ButtonView button){
		DorleRel.Rating.Gift();
	}
	
	private void ButtonView_InvitePressed(ButtonView button){
		DorleRel.WelsaVo.AddFriend();
	}
	
	private void ButtonView_ContactUsPressed(ButtonView b){
		Debug.Log("BEFORE CONTACT US");
		DorleRel.Rating.ContactUs();
		Debug.Log("AFTER  CONTACT US");
	}
	
	
	/// <summary>
	/// Presses during the intro or outro are ignored, so the outro can't be started twice and can't
	/// start mid-intro.
	/// </summary>
	private void ButtonView_ClosePressed(ButtonView button){
		if(m_fsm.State == STATE_IDLE){
			m_fsm.State = STATE_OUTRO;
		}
	}
	
	private void Tweener_DeleteRotationComplete(Tweenable obj){
		SyncSettingsViews();
	}
	
	private void Tweener_IntroAnimationComplete(Tweenable obj){
		// The state check stops a late callback from moving the FSM if the state has changed since
		// the tween began.
		if(m_fsm.State == STATE_INTRO){
			m_fsm.State = STATE_IDLE;
		}
	}
	
	private void Tweener_OutroAnimationComplete(Tweenable obj){
		if(m_fsm.State == STATE_OUTRO){
			m_fsm.State = STATE_COMPLETE;
		}
	}
	
	// Set display state
	private void DisplayPage(int page_id){
		// m_page_list and m_image_tab_list are both sized by NUM_PAGES, and every index from 0 to 2
		// is filled in the constructor, so page_id must lie in 0..2 for a page to show.
		for(int i = 0; i < NUM_PAGES; ++i){
			if(page_id == i){
				m_page_list[i].Hidden = false;
				m_image_tab_list[i].Hidden = false;
			}else{
				m_page_list[i].Hidden = true;
				m_image_tab_list[i].Hidden = true;
			}
		}
		
		// Showing settings always leaves confirmation mode, and CompleteAllTweens finishes any
		// flip in progress before the widgets are resynced.
		if(page_id == PAGE_SETTINGS){
			m_confirmation_mode = false;
			m_view_delete.Tweener.CompleteAllTweens();
			
			SyncSettingsViews();
		}
	}

	// Sync dialogue states
	private void SyncSettingsViews(){
		SyncSettingsView(m_view_music, FTModel.Player.MusicEnabled, "Music");
		SyncSettingsView(m_view_sound, FTModel.Player.SoundEnabled, "Sound");
		
		// Handle save delete button
		bool exists = FTModel.Player.DoesSaveExist();
		
		// With confirmation off and a save present, the delete button shows and takes events while
		// the inactive image hides. With no save, the button hides and the image shows. With
		// confirmation on, both hide and the Yes/No buttons and confirm label show.
		m_button_delete.Hidden = (m_confirmation_mode || !exists);
		m_button_delete.HandlesEvents = !m_button_delete.Hidden;
		
		m_image_delete.Hidden = (m_confirmation_mode) ? true : exists;
		
		m_button_delete_confirm.Hidden = !m_confirmation_mode;
		m_button_delete_cancel.Hidden = !m_confirmation_mode;
		
		m_label_delete.Hidden = m_confirmation_mode;
		m_label_delete_confirm.Hidden = !m_confirmation_mode;
	}
	
	/// <summary>
	/// Both buttons sit at x 10 on top of each other, and SyncSettingsView shows one at a time. The
	/// label sits below at y 46. Callers find the children by these names to set images and
	/// handlers.
	/// </summary>
	public static GUIView CreateSettingsButton(){
		GUIView view = new GUIView();
		view.Frame = new Rect(0, 0, 64, 41);
		
		// On button
		{
			ButtonView button = new ButtonView();
			button.X = 10;
			button.Name = "button_on";
			
			view.AddSubview(button);
		}
		
		// Off button
		{
			ButtonView button = new ButtonView();
			button.X = 10;
			button.Name = "button_off";
			
			view.AddSubview(button);
		}
		
		// Label
		LabelView label = new LabelView();
		label.Origin = new Vector2(0, 46);
		label.Width = 64;
		label.TextAnchor = GUIAnchor.TopCenter;
		label.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		label.Name = "label_name";
		view.AddSubview(label);

		return view;
	}
	
	/// <summary>
	/// The tag forms the label text, for example "Music" with enabled false gives "Music: Off".
	/// </summary>
	private void SyncSettingsView(GUIView view, bool enabled, string tag){		
		if(enabled){
			((ButtonView)view.Find("button_on")).Hidden = false;
			((ButtonView)view.Find("button_off")).Hidden = true;
			((LabelView)view.Find("label_name")).Text = tag + ": On";
		}else{
			((ButtonView)view.Find("button_on")).Hidden = true;
			((ButtonView)view.Find("button_off")).Hidden = false;
			((LabelView)view.Find("label_name")).Text = tag + ": Off";
		}
	}
	
	/// <summary>
	/// The row is the button itself, with its label offset 41 right and 18 down inside it; callers
	/// set the images, handler and text after finding the children by name.
	/// </summary>
	public static GUIView CreateSocialButton(){
		ButtonView button = new ButtonView();
		button.Name = "button";
		
		LabelView label = new LabelView();
		label.Frame = new Rect(41, 18, 184, 0);
		label.Font = GUIFont.Load("font.helvetica_stroked_40pt");
		label.TextAnchor = GUIAnchor.TopCenter;
		label.Name = "label";
		
		button.AddSubview(label);
		
		return button;
	}
}
