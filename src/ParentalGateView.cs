/*
 * Shows a modal gate that asks the player to tap three named pictures in order. A full-screen
 * dimmed button sits behind a panel, and tapping it closes the gate. The panel holds a 3x3 grid of
 * buttons, nine drawn at random from fifteen options, each named by its option key. GetNewOptions
 * draws three distinct keys as the required order, and GUIButtonPressed checks each tap against
 * the next key. A wrong tap resets progress and draws a new order. Three correct taps set success,
 * and closing, animated or not, ends by passing m_success to the delegate.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParentalGateView : GUIView, GUIButton.Listener
{
    /// <summary>
    /// The panel is 280 wide, so CENTER is 140 and X_OFFSET centres the panel horizontally, while
    /// BG_Y places it 144 below the vertically centred position.
    /// </summary>
    public static int FULL_WIDTH = 280;
    public static int FULL_HEIGHT = 432;
    public static int CENTER = FULL_WIDTH / 2;
    public static int X_OFFSET = (Const.SCREEN_W - FULL_WIDTH) / 2;
    public static int Y_OFFSET = (Const.SCREEN_H - FULL_HEIGHT) / 2;
    public static int BG_X = X_OFFSET;
    public static int BG_Y = Y_OFFSET + 144;
    public static int HEADING_Y = 12;
    public static int AUDIO_Y = 37;
    public static int AUDIO_OFFSET = 10;
    public static int FILLER_X = 17;
    public static int FILLER_Y = 84;
    public static int FILLER_WIDTH = 245;
    public static int FILLER_HEIGHT = 151;
    public static int BUTTON_Y = 241;
    public static int CONTINUE_X = 87;
    public static int CLERK_Y = -160;

    /// <summary>
    /// Receives true only after three correct taps in order; closing through the Close button or
    /// the dimmed background reports false.
    /// </summary>
    public delegate void DelegateParentalGateUnlocked(bool success);

    private const int SELECTION_COUNT = 3;

    private GUIView m_bg;
    private LabelView m_heading;
    private LabelView m_list;
    private FillerSocial m_filler;
    private GUIButton m_close_button;
    private GUIButton m_outside_button;
    private DelegateParentalGateUnlocked m_delegate;
    private string[] m_selection_order;
    /// <summary>
    /// Counts how many keys of m_selection_order have been matched so far; a wrong tap resets it to
    /// 0.
    /// </summary>
    private int m_selection_index;
    private bool m_success;
    /// <summary>
    /// Holds the option keys that can still be drawn for the next order; the keys currently in
    /// m_selection_order are kept out of it.
    /// </summary>
    private Dictionary<string, GUIImage> m_options;
    private List<ImageView> m_overlays = new List<ImageView>();
    private bool m_should_tween;
    /// <summary>
    /// Set once closing starts, so later presses are ignored and the delegate fires only once.
    /// </summary>
    private bool m_closing;

    public ParentalGateView(DelegateParentalGateUnlocked locked_function)
        : base()
    {
        m_should_tween = true;
        m_delegate = locked_function;
		Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		// Covers the whole screen in half-transparent black behind the panel, so a tap outside the
		// panel closes the gate.
		m_outside_button = new GUIButton();
		m_outside_button.Frame = Frame;
		m_outside_button.BGImage = GUIImage.Load("image.white");
		m_outside_button.Tint = Color.black;
		m_outside_button.Alpha = 0.5f;
		m_outside_button.SetListener(this);
		AddSubview(m_outside_button);
        m_options = new Dictionary<string, GUIImage>();
        m_options["dog"] = GUIImage.Load("dog_idle0");
        m_options["cat"] = GUIImage.Load("cat_idle0");
        m_options["elephant"] = GUIImage.Load("elephant_idle0");
        m_options["lion"] = GUIImage.Load("lion_happy0");
        m_options["mouse"] = GUIImage.Load("mouse_idle0");
        m_options["flamingo"] = GUIImage.Load("flamingo_idle0");
        m_options["parrot"] = GUIImage.Load("parrot_idle0");
        m_options["rabbit"] = GUIImage.Load("rabbit_idle0");
        m_options["banana"] = GUIImage.Load("banana");
        m_options["lawnmower"] = GUIImage.Load("mower");
        m_options["fish"] = GUIImage.Load("fish");
        m_options["tornado"] = GUIImage.Load("tornado");
        m_options["acorn"] = GUIImage.Load("acorn");
        m_options["carrot"] = GUIImage.Load("carrot");
        m_options["cheese"] = GUIImage.Load("cheese");
        // Drops random entries until nine of the fifteen options remain, one for each grid cell.
        while (m_options.Count > 9)
        {
            m_options.Remove(GetRandomEntry(m_options));
        }

        ImageView bg = new ImageView(GUIImage.Load("image.pause_bg"));

        m_bg = new GUIView();
        m_bg.X = BG_X;
        m_bg.Y = BG_Y;

        AddSubview(m_bg);

        ImageView clerk = new ImageView(GUIImage.Load("image.clerk_pause"));
        clerk.X = (FULL_WIDTH - clerk.Width) / 2.0f;
        clerk.Y = CLERK_Y;
        m_bg.AddSubview(clerk);


        ImageView bottom = new ImageView(GUIImage.Load("image.pause_bg"));
        m_bg.AddSubview(bottom);

        m_bg.Width = bottom.Width;
        m_bg.Height = bottom.Height;

        m_heading = new LabelView();
        m_heading.Text = "Ask your parents!";
        m_heading.Font = GUIFont.Load("font.floraless_stroked_64pt");
        m_heading.TextColor = Colours.MENU_WHITE;
        m_heading.TextAnchor = GUIAnchor.Middle;
        m_heading.FitWidthToText = true;
        // Centres the heading in the 280-wide panel once the label has fitted its width to the
        // text.
        m_heading.X = CENTER - m_heading.Width / 2;
        m_heading.Y = HEADING_Y;
        m_bg.AddSubview(m_heading);

        m_close_button = new GUIButton(GUIImage.Load("image.green_button_idle"));
        m_close_button.X = CONTINUE_X;
        m_close_button.Y = BUTTON_Y;
        m_close_button.Title = "Close";
        m_close_button.Font = GUIFont.Load("font.floraless_stroked_64pt");
        m_close_button.TitleColor = Colours.WHITE;
        m_close_button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.green_button_down"));
        m_close_button.SetListener(this);
        m_bg.AddSubview(m_close_button);

		Rect filler_frame = new Rect(FILLER_X, FILLER_Y, FILLER_WIDTH, FILLER_HEIGHT);

		GUIView filler = new GUIView(filler_frame);

		// This working copy is emptied as cells are filled, so each of the nine options appears
		// exactly once.
		Dictionary<string, GUIImage> options = new Dictionary<string, GUIImage>();

		foreach (string key in m_options.Keys)
		{
			options[key] = m_options[key];
		}

		for (int i = 0; i < 3; ++i)
        {
			for (int j = 0; j < 3; ++j)
            {
				// Column i and row j each take a third of the filler area using integer division.
				// The 245 width gives cells 81 wide at x 0, 81 and 163, and the 151 height gives
				// cells 50 high at y 0, 50 and 100.
				Rect view_frame = new Rect(i * FILLER_WIDTH / 3, j * FILLER_HEIGHT / 3, FILLER_WIDTH / 3, FILLER_HEIGHT / 3);
				GUIView subview1 = new GUIView(view_frame);
				string random_key = GetRandomEntry(options);
				GUIImage item_key = options[random_key];
				options.Remove(random_key);
				GUIButton item = new GUIButton(item_key);
				item.X = (subview1.Width - item.Width) / 2;
				item.Y = (subview1.Height - item.Height) / 2;
				// The button name carries the option key, which GUIButtonPressed compares against
				// the required order.
				item.Name = random_key;
                item.SetListener(this);
				item.Sound = SFX.NONE;
				subview1.AddSubview(item);
				filler.AddSubview(subview1);
            }
        }

		m_bg.AddSubview(filler);

		LabelView prompt = new LabelView(GUIFont.Load("font.helvetica_stroked_40pt"), "To continue, tap in order on: ");

		prompt.X = CENTER - prompt.Width/2;
		prompt.Y = HEADING_Y+30;
		prompt.TextColor = Colours.WHITE;
		prompt.TextAnchor = GUIAnchor.Middle;
		m_bg.AddSubview(prompt);

		// Draws the first order, for example "cat, fish, acorn."
		m_list = new LabelView(GUIFont.Load("font.helvetica_stroked_40pt"), GetNewOptions());
		m_list.WordWrap = true;
		m_list.X = CENTER - m_list.Width/2;
		m_list.Y = HEADING_Y + 50;
		m_list.TextColor = Colours.WHITE;
		m_list.FitWidthToText = true;
		m_list.TextAnchor = GUIAnchor.Middle;
		m_bg.AddSubview(m_list);

		if (m_should_tween)
		{
			// tween bg window in
			m_bg.Scale = Const.VECTOR_ZERO;
			m_bg.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ForDuration(0.3f).ScaleTo(Const.VECTOR_ONE).Tween();
		}
    }


    private string GetNewOptions()
    {
        // On a re-roll, the previous three keys go back into the pool first, so all nine can be
        // drawn again. Their images are null, since m_options images are only read while the grid
        // is built.
        if (m_selection_order != null)
        {
            for (int i = 0; i < SELECTION_COUNT; ++i)
            {
                m_options.Add(m_selection_order[i], null);
            }
        }
        m_selection_order = new string[SELECTION_COUNT];
        string order_string = "";

        // Picks three distinct keys, removing each from the pool, and joins them with commas and a
        // closing full stop.
        for (int i = 0; i < SELECTION_COUNT; ++i)
        {
            if (i > 0)
            {
                order_string += ", ";
            }
            m_selection_order[i] = GetRandomEntry(m_options);
            m_options.Remove(m_selection_order[i]);
            order_string += m_selection_order[i];
        }
        order_string += ".";

        return order_string;
    }

    private string GetRandomEntry(Dictionary<string, GUIImage> options)
    {
        // Range with integer bounds excludes the maximum, so selector runs from 0 to Count-1. The
        // loop counts selector down while walking the keys; with Count 9 and selector 4 it returns
        // the fifth key. An empty dictionary returns null.
        int selector = UnityEngine.Random.Range(0, options.Count);
        Debug.Log("Count: " + options.Count + ", selection: " + selector);
        foreach (string key in options.Keys)
        {
            if (selector == 0)
            {
                Debug.Log("Returning " + key);
                return key;
            }
            --selector;
        }
        Debug.Log("Returning null");
        return null;
    }

    private void CloseWindow()
    {
        m_closing = true;
        // The constructor sets m_should_tween to true, so the panel scales out over 0.3 seconds
        // before the delegate runs; otherwise the delegate would run at once.
        if (m_should_tween)
        {
            // tween bg window out
            m_bg.Tweener.Using(new Interpolation.Delegate(Interpolation.easeOutSine)).ForDuration(0.3f)
                .ScaleTo(Const.VECTOR_ZERO).Tween(TweenCallback_ExitFinished);
        }
        else
        {
            TweenCallback_ExitFinished(this);
        }
    }

    #region GUIButton.Listener Callbacks

    public void GUIButtonPressed(GUIButton button, GUIEvent evt)
    {
        if (m_closing)
        {
            return;
        }
        // The Close and background buttons are matched by reference; every other press is a grid
        // cell identified by its name.
        if (button == m_close_button || button == m_outside_button)
        {
            CloseWindow();
        }
        else if (m_selection_order[m_selection_index] != button.Name)
        {
            Audio.PlayUISound(SFX.CANNOT_EAT);
            ImageView over = new ImageView(GUIImage.Load("combo255"));
            over.Frame = button.Frame;
            button.Superview.AddSubviewBelowSubview(over, button);
            m_overlays.Add(over);

            Debug.Log("ParentalGate failed, clicked " + button.Name + " instead of " + m_selection_order[m_selection_index]);
            m_selection_index = 0;
            // Every overlay since the last reset, including green ones from correct taps, turns
            // red. Each flashes to 0.25 alpha and back, then shrinks and fades, and
            // TweenCallback_FadeComplete removes it.
            for (int i = 0; i < m_overlays.Count; ++i)
            {
                m_overlays[i].Tint = Color.red;
                m_overlays[i].Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(0.2f).FadeTo(0.25f).Tween();
                m_overlays[i].Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(0.2f).FadeTo(1.00f).Tween();
                m_overlays[i].Tweener.Using(new Interpolation.Delegate(Interpolation.smoothStep)).ForDuration(0.2f).ScaleTo(0.00f).FadeTo(0.00f).Tween(TweenCallback_FadeComplete);
            }
            // Overlays are now removed through their tween callbacks, so the list is emptied. A
            // new order is drawn, and the label is refitted and re-centred.
            m_overlays.Clear();
            m_list.Text = GetNewOptions();
            m_list.FitWidthToText = true;
            m_list.X = CENTER - m_list.Width / 2.0f;
        }
        else
        {
            Audio.PlayUISound(SFX.BUTTON_YES);
            ImageView over = new ImageView(GUIImage.Load("combo255"));
            // Places a green overlay behind the tapped item, growing from 40% to full scale over
            // 0.1 seconds.
            over.Tint = new Color(37.0f / 255.0f, 245.0f / 255.0f, 64.0f / 255.0f);
            over.Frame = button.Frame;
            over.ScaleY = 0.40f;
            over.ScaleX = 0.40f;
            over.Tweener.Using(new Interpolation.Delegate(Interpolation.easeInBack)).ScaleTo(1.00f).ForDuration(0.1f).Tween();
            button.Superview.AddSubviewBelowSubview(over, button);
            m_overlays.Add(over);
            Debug.Log("Clicked on " + button.Name);
            ++m_selection_index;
            // The third correct tap in sequence records success and closes the gate.
            if (m_selection_index == SELECTION_COUNT)
            {
                m_success = true;
                Debug.Log("ParentalGate successful");
                CloseWindow();
            }
        }
    }

    #endregion

    #region Tween Callbacks

    private void TweenCallback_FadeComplete(Tweenable obj)
    {
        // The tweened object is the overlay that carried this callback, so it is cast back and
        // detached.
        ImageView image_view = (ImageView)obj;
        image_view.RemoveFromSuperview();
    }

    private void TweenCallback_ExitFinished(Tweenable obj)
    {
        // The obj argument is unused, which lets CloseWindow call this directly with itself.
        m_delegate(m_success);
    }

    #endregion
}
