/*
 * Builds the shared window for a bonus game: a 248 by 259 root view with border art, an inner
 * frame holding an underlay, a content view, decorative overlays, a foreground view, a title and a
 * status label, and above them an invisible full-window button that holds a fading visible button.
 * Subclasses draw into ContentView or ForegroundContentView and implement Start, Update,
 * ButtonPressed and Skip. Presses on either button go through ButtonView_Pressed into the
 * subclass's ButtonPressed. Status text and the visible button appear and disappear with short
 * smooth-step fades that first cancel any running tween.
 */
using UnityEngine;
	
/*
	Generic viewcontroller for a bonus game
*/
public abstract class BonusGameViewController
{
	/// <summary>
	/// Receives the points the game finished with.
	/// </summary>
	public delegate void CompleteDelegate(int points);
	public delegate void RewardDelegate(SFX sfx);
	
	// public properties
	public GUIView View { get { return m_view_root; } }
	public CompleteDelegate GameOverDelegate { get { return m_delegate_complete; } set { m_delegate_complete = value; } }
	/// <summary>
	/// Starts as PlaceholderSFXDelegate, set in the constructor, so callers get a working handler
	/// until they assign their own.
	/// </summary>
	public RewardDelegate PlayerFinishGameDelegate { get { return m_delegate_reward; } set { m_delegate_reward = value; } }
	
	// protected properties
	protected GUIView ContentView { get { return m_view_content; } }
	/// <summary>
	/// Added after the overlay images, so its subviews draw above the frame art, while ContentView
	/// sits beneath it.
	/// </summary>
	protected GUIView ForegroundContentView { get { return m_view_fg; } }
	
    // display text under the game window
    protected void DisplayLabelText(string text)
    {
        m_label_status.Text = text;
        // Resetting alpha to zero makes every new message fade in from invisible, even if earlier
        // text was fully shown.
        m_label_status.Alpha = 0.0f;
        // Cancelling first stops a fade still running, such as one from HideLabelText, from
        // competing with the new fade-in.
        m_label_status.Tweener.CancelTweens();
		m_label_status.Tweener.Using(Interpolation.smoothStep).ForDuration(0.2f).FadeTo(1.0f).Tween();
    }

    // hide our text
    protected void HideLabelText()
    {
        // Only alpha is animated to zero; the text itself stays set until the next
        // DisplayLabelText.
        m_label_status.Tweener.CancelTweens();
        m_label_status.Tweener.Using(Interpolation.smoothStep).ForDuration(0.2f).FadeTo(0.0f).Tween();
    }

    // disable the button
    protected void DisableWholeWindowButton()
	{
        // Only the full-window button loses its handler; the visible button keeps its own
        // PressedDelegate and can still reach ButtonPressed.
        m_button.PressedDelegate = null;
	}

    /// <summary>
    /// The flag goes to the full-window button, so false stops whole-window presses, while the
    /// visible button fades out in either case.
    /// </summary>
    protected void DisableButton(bool handleEvents)
	{
		m_button.HandlesEvents = handleEvents;

        m_visible_button.Tweener.CancelTweens();
        m_visible_button.Tweener.ForDuration(0.125f).Using(Interpolation.smoothStep).FadeTo(0.0f).Tween();
	}

    // enable a button with label test
    protected void EnableButton(string str)
    {
        // Turns event handling back on for the full-window button and fades the visible button in
        // from zero alpha.
        m_label_button.Text = str;
        m_button.HandlesEvents = true;
        m_visible_button.Alpha = 0.0f;
        m_visible_button.Tweener.CancelTweens();
        m_visible_button.Tweener.ForDuration(0.125f).Using(Interpolation.smoothStep).FadeTo(1.0f).Tween();
    }
	
    // called when the button is pressed
    void ButtonView_Pressed(ButtonView v)
    {
        // Both the full-window button and the visible button are wired to this handler.
        ButtonPressed();
    }
	
	public abstract void Start();
	public abstract void Update(float delta_time);
	protected abstract void ButtonPressed();
	public abstract void Skip();


    // protected constructor
    protected BonusGameViewController()
	{
        // default delegate logs a warning and plays the sound
        m_delegate_reward = PlaceholderSFXDelegate;
		
		// setup the window
        m_view_root = new GUIView(0, 0, 248, 259);
        {
			// add some borders
            {
                ImageView iv = new ImageView();
                iv.Origin = new Vector2(0, 0);
                iv.Image = GUIImage.Load("image.goals_filler_bg");
                m_view_root.AddSubview(iv);				
			}

			GUIView view = new GUIView();
			// Offsets the inner frame 6 across and 8 down inside the root, so it ends at y 213.
			view.Frame = new Rect(6, 8, 235, 205);
			{
	            // underlay
	            {
	                ImageView iv = new ImageView();
	                iv.Origin = new Vector2(3, 32.5f);
	                iv.Image = GUIImage.Load("image.game_underlay");
	                view.AddSubview(iv);				
				}     

	            // our wrapping lip
	            m_view_content = new GUIView(0, 0, 235, 205);
				// Added after the underlay and before the overlays, so subclass content is framed
				// by them.
				view.AddSubview(m_view_content);
				
	            // overlay bits
	            {
	                ImageView iv = new ImageView();
	                iv.Origin = new Vector2(0, 0);
	                iv.Image = GUIImage.Load("image.game_overlay_top");
	                view.AddSubview(iv);
	            }     
	            {
	                ImageView iv = new ImageView();
	                iv.Origin = new Vector2(0, 36.5f);
	                iv.Image = GUIImage.Load("image.game_overlay_side");
	                view.AddSubview(iv);
	            }     
	            {
	                ImageView iv = new ImageView();
	                iv.Origin = new Vector2(232, 36.5f);
	                iv.Image = GUIImage.Load("image.game_overlay_side");
	                iv.HFlip = true;
	                view.AddSubview(iv);
	            }     
	            {
	                ImageView iv = new ImageView();
	                iv.Origin = new Vector2(0, 173.5f);
	                iv.Image = GUIImage.Load("image.game_overlay_bottom");
	                view.AddSubview(iv);
	            }     

				// foreground
				m_view_fg = new GUIView(0, 0, 235, 205);
				view.AddSubview(m_view_fg);

				{
                    LabelView lv = new LabelView();
                    lv.Frame = new Rect(0, 0, 235, 35);
                    lv.Font = GUIFont.Load("font.floraless_stroked_64pt");
                    lv.TextColor = ColorAux.ColorFromHex(16774350);
                    lv.TextAnchor = GUIAnchor.Middle;
                    lv.Text = "Bonus Game";
                    view.AddSubview(lv);
				}				
				{
                    m_label_status = new LabelView();
                    // Placed at y 175, near the bottom of the 205-high inner frame, below the card
                    // area.
                    m_label_status.Frame = new Rect(0, 175, 235, 35);
                    m_label_status.Font = GUIFont.Load("font.helvetica_stroked_40pt");
                    m_label_status.TextColor = ColorAux.ColorFromHex(16776403);
                    m_label_status.TextAnchor = GUIAnchor.Middle;
                    m_label_status.Text = "";
                    view.AddSubview(m_label_status);
				}				
			}     
            m_view_root.AddSubview(view);
        }
        

        // window we use to handle whole-click
        m_button = new ButtonView();
        // Covers the whole root, so a press anywhere in the window reaches ButtonView_Pressed.
        m_button.Frame = new Rect(0, 0, 248, 259);
        m_button.ClickSound = SFX.NONE;
        m_button.ActivateOnDown = true;
        m_button.PressedDelegate = ButtonView_Pressed;
        m_button.ActivateOnDown = true;
        {
            // the button that can sometimes appear
            m_visible_button = new ButtonView();
            m_visible_button.IdleImage = GUIImage.Load("image.green_button_long_idle");
            m_visible_button.OverImage = GUIImage.Load("image.green_button_long_idle");
            m_visible_button.DownImage = GUIImage.Load("image.green_button_long_down");
            // Centred horizontally as (248 minus button width) / 2, at y 221, below the inner
            // frame that ends at 213.
            m_visible_button.Origin = new Vector2((m_button.Width - m_visible_button.Width) / 2, 221);
            m_visible_button.ClickSound = SFX.NONE;
            m_visible_button.PressedDelegate = ButtonView_Pressed;
            m_visible_button.ActivateOnDown = true;
            {
                // label on the button
                m_label_button = new LabelView();
                // Spans the full button width, 3 px down from its top edge.
                m_label_button.Frame = new Rect(0, 3, m_visible_button.Width, 0);
                m_label_button.Font = GUIFont.Load("font.floraless_stroked_64pt");
                m_label_button.TextColor = Color.white;
                m_label_button.TextAnchor = GUIAnchor.TopCenter;
                m_label_button.Text = "";
                m_visible_button.AddSubview(m_label_button);
            }
            m_button.AddSubview(m_visible_button);
	
			// frame around button
			ImageView iv = new ImageView();
			iv.Image = GUIImage.Load("image.placeholder_button_long");
			iv.Origin = m_visible_button.Origin;
			// The frame image shares the visible button's origin and sits beneath it, so it stays
			// on screen while the button fades out.
			m_button.AddSubviewBelowSubview(iv, m_visible_button);
			
        }
        // Added last, so it lies above every other subview of the root.
        m_view_root.AddSubview(m_button);
    }
	
	/// <summary>
	/// Default reward handler: logs a message and still plays the requested sound.
	/// </summary>
	void PlaceholderSFXDelegate(SFX sfx)
	{
		UnityEngine.Debug.Log("Missing delegate for player finishing a minigame...");
		Audio.PlaySound(sfx);
	}


    // member fields
    GUIView m_view_root;
    GUIView m_view_content;
    GUIView m_view_fg;
    ButtonView m_button;
	ButtonView m_visible_button;
    LabelView m_label_button;
    LabelView m_label_status;
    CompleteDelegate m_delegate_complete;
    RewardDelegate m_delegate_reward;
}
