/*
 * Base for animated windows whose life runs through a TSM<BaseState> cycle. Open moves SETUP to
 * ENTERING, the entry tween's callback moves to IDLE, Close moves IDLE to EXITING, the exit tween
 * moves to GONE, and GONE drops straight back to SETUP so the window can open again. EnterState
 * does the work of each state, scheduling a delayed sound and starting the tween chosen by the
 * WinAnim, then calls StateChanged for subclasses. Cinematic and coward windows fill the screen
 * with a fader added before the content view m_base; cinematic ones also dim and pause audio and
 * pop the game state once gone. Presses count only while IDLE.
 */
using System;
using UnityEngine;

/*=========================================================================

	Custom navigation GUIView: does not inherit from MenuView
	
	Sets internal timer callbacks for menu transitions/animations

   =========================================================================*/
public abstract class Win : GUIView, ButtonListener, GUIButton.Listener
{

	public delegate void DelegateContextChange(AppContext state);
	/// <summary>
	/// Signature of m_finish_state, which ExitState calls when the window leaves ENTERING, IDLE or
	/// EXITING.
	/// </summary>
	public delegate void DelegateWinFinish(BaseState state);

	public interface Listener
	{
		void WinFinished(Win view, BaseState state);
	}
	
    /// <summary>
    /// Delays handed to Timer before each state's sound plays, so the sound lags the start of its
    /// state.
    /// </summary>
    public const float INTRO_SOUND_DELAY = 0.20f;
    public const float IDLE_SOUND_DELAY = 0.15f;
    public const float OUTRO_SOUND_DELAY = 0.125f;
    /// <summary>
    /// Default length of the entry and exit tweens; POPIN shortens only its exit to POPIN_EXIT, and
    /// the flips use FLIP_DURATION both ways.
    /// </summary>
    public const float TRANSITION_DURATION = 0.5f;
    public const float POPIN_EXIT = 0.35f;
    /// <summary>
    /// Alpha the fader fades up to while a cinematic window is shown.
    /// </summary>
    public const float UNDERLAY_ALPHA = 0.85f;
	
	protected bool m_button_inside = true;
    public WinType m_type;
    /// <summary>
    /// Drives the state cycle; its enter and exit hooks are EnterState and ExitState, wired up at
    /// the end of the constructor.
    /// </summary>
    public TSM<BaseState> m_tsm;
    public WinAnim m_anim;
    public Rect m_origin_frame;
    /// <summary>
    /// Tween lengths for entry and exit, fixed by the constructor from the animation kind.
    /// </summary>
    public float m_entry_timer;
    public float m_exit_timer;
    /// <summary>
    /// Cinematic: full-screen frame, a fader that fades in and out, paused and dimmed audio during
    /// entry, and GameState.PopState once gone.
    /// </summary>
    public bool m_cinematic;
    /// <summary>
    /// Coward: full-screen frame and fader like a cinematic window, but the fader is never tweened,
    /// so it stays at the alpha 0 set in SETUP, and audio is left alone. Both kinds split presses
    /// into inside and outside m_base.
    /// </summary>
    public bool m_coward;
    public PrimitiveView m_fader;
    /// <summary>
    /// Content view that every animation moves, scales or fades.
    /// </summary>
    public GUIView m_base;
    public bool m_skipping;
    public SFX m_intro_sound, m_idle_sound, m_outro_sound;
	
	public static float MARGIN = Const.HEADING_FONT;
	/// <summary>
	/// Usable size is the screen minus padding and then margin on both sides; a width of 1000 with
	/// padding 20 and margin 40 gives 1000 - 40 - 80 = 880.
	/// </summary>
	public static float WIDTH = Const.SCREEN_W - (Const.PADDING_X * 2) - (MARGIN * 2f);
    public static float HEIGHT = Const.SCREEN_H - (Const.PADDING_Y * 2) - (MARGIN * 2f);
    /// <summary>
    /// A quarter of the music volume, the level Audio.FadeOut is asked to reach while a cinematic
    /// window opens.
    /// </summary>
    public static float CINEMATIC_VOLUME = Audio.MUSIC_VOLUME / 4f;
    public static float FLIP_DURATION = 0.2f;
    public static float Y_ENTRY_OFFSET = 0f;
    /// <summary>
    /// Extra distance below the bottom screen edge for the SLIDE_UP exit; entry uses
    /// Y_ENTRY_OFFSET, which is 0.
    /// </summary>
    public static float Y_EXIT_OFFSET = Const.PADDING_Y + 32;

    public GUIButton m_go_button;
    /// <summary>
    /// Optional callback that ExitState invokes; when it is null, state exits are not reported.
    /// </summary>
    public DelegateWinFinish m_finish_state;
    public DelegateContextChange m_new_context;

    /// <summary>
    /// Tilt used by both slide animations: each enters from one sign of it back to 0 and leaves
    /// toward the opposite sign.
    /// </summary>
    public const float ROTATE_OFFSET = 0.7f;

    public Win(WinType type, WinAnim anim, bool cinematic, bool coward, Rect frame)
    {
        m_type = type;
        m_anim = anim;
        m_origin_frame = frame;
        m_cinematic = cinematic;
        m_coward = coward;
        // Defaults that the switch below overrides per animation; INSTANT keeps SFX.NONE for every
        // sound and never runs a tween with these durations.
        m_entry_timer = TRANSITION_DURATION;
        m_exit_timer = TRANSITION_DURATION;
        m_intro_sound = SFX.NONE;
        m_outro_sound = SFX.NONE;
        m_idle_sound = SFX.NONE;
        m_base = new ImageView();
        m_go_button = null;
        
        switch(m_anim)
        {
            case WinAnim.POPIN:
                m_intro_sound = SFX.MENU_OPEN;
                m_outro_sound = SFX.MENU_CLOSE;
                // POPIN shortens only the exit; its entry keeps TRANSITION_DURATION.
                m_exit_timer = POPIN_EXIT;
                break;
            case WinAnim.SLIDE_LEFT:
            case WinAnim.SLIDE_RIGHT:
            case WinAnim.SLIDE_UP:
                m_intro_sound = SFX.MENU_SLIDE_IN;
                m_outro_sound = SFX.MENU_SLIDE_OUT;
                break;
            case WinAnim.VERTICAL_FLIP:
            case WinAnim.HORIZONTAL_FLIP:
                m_intro_sound = SFX.MENU_SLIDE_IN;
                m_outro_sound = SFX.MENU_SLIDE_OUT;
                m_entry_timer = FLIP_DURATION;
                m_exit_timer = FLIP_DURATION;
                break;
        }
        //set size
        if (!m_cinematic && !m_coward)
        {
            // Normal windows take the given frame as their own.
            Frame = m_origin_frame;
        }
        else
        {
            // Full-screen windows get a screen-sized frame at 0,0 and a black fader of that size,
            // added before m_base.
            Rect r = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
            Frame = r;
            m_fader = new PrimitiveView(Frame, Colours.BLACK);
            AddSubview(m_fader);
        }

        // m_base is added last in both branches; its frame is set later, on entering SETUP.
        AddSubview(m_base);

        m_tsm = new TSM<BaseState>();
        // Hooking both delegates routes every state change through EnterState and ExitState.
        m_tsm.EnterStateDelegate = new TSM<BaseState>.TSMDelegate(EnterState);
        m_tsm.ExitStateDelegate = new TSM<BaseState>.TSMDelegate(ExitState);
    }

    /// <summary>
    /// Adds a green button titled title at x, y of parent, reporting to this window.
    /// </summary>
    protected GUIButton AddMenuButton(GUIView parent, string title, float x, float y)
    {
        GUIButton button = new GUIButton(GUIImage.Load("image.green_button_idle"));
        button.X = x;
        button.Y = y;
        button.Title = title;
        button.Font = GUIFont.Load("font.floraless_stroked_64pt");
        button.TitleColor = Colours.WHITE;
        button.SetBGImageForState(GUIButton.State.Down, GUIImage.Load("image.green_button_down"));
        // Presses go to this window's GUIButtonPressed, which is empty here and meant for
        // subclasses to override.
        button.SetListener(this);
        parent.AddSubview(button);
        return button;
    }

    /// <summary>
    /// Called by m_tsm on each state entry. Several cases set m_tsm.State again from inside, so
    /// EnterState can run nested: INSTANT entry goes straight to IDLE, INSTANT exit goes to GONE,
    /// and GONE always goes to SETUP.
    /// </summary>
    public void EnterState(BaseState state)
    {
        switch(state)
        {
            case BaseState.SETUP:
                if (!m_cinematic && !m_coward)
                {
                    // Normal windows place m_base at 0,0 inside their own frame, while full-screen
                    // windows place it at the original frame inside the screen-sized Win.
                    m_base.Frame = new Rect(0, 0, m_origin_frame.width, m_origin_frame.height);
                }
                else
                {
                    m_base.Frame = m_origin_frame;
                    // Cancelling first stops a still-running exit fade from changing the alpha
                    // after it is reset to 0.
                    m_fader.Tweener.CancelTweens();
                    m_fader.Alpha = 0;
                }
                //reset
                m_base.Alpha = 1f;
                // Alpha and scale are reset because POPIN and the flip exits leave them at 0; the
                // frame set above already restores any position a slide exit moved.
                m_base.Scale = Const.VECTOR_ONE;
                // The window stays hidden until ENTERING.
                Hidden = true;
                break;
            case BaseState.ENTERING:
                if(m_cinematic)
                {
                    //pause the action to soak it in
                    Audio.PauseAllStreams();
                }
                Hidden = false;
                // The intro sound starts INTRO_SOUND_DELAY after entry begins, independent of the
                // tween.
                Timer t = new Timer(new Timer.TimerDelegate(Timer_PlayIntroSound), INTRO_SOUND_DELAY, false);
                t.Start();
                // The resting position is captured before the cases below move m_base off it, so
                // the slide tweens return exactly here.
                Vector2 pos = m_base.Origin;
                switch(m_anim)
                {
                    case WinAnim.INSTANT:
                        //nothing to animate, go straight to idle
                        m_tsm.State = BaseState.IDLE;
                        break;

                    case WinAnim.POPIN:
                        m_base.Scale = Const.VECTOR_ZERO;
                        m_base.Tweener.Using(Interpolation.easeOutBack).ForDuration(m_entry_timer).ScaleTo(Const.VECTOR_ONE).Tween(TweenCallback_EnterFinished);
                        break;

                    case WinAnim.SLIDE_LEFT:
                        // Starts one base width past the right screen edge, tilted, and slides in
                        // to pos while untilting.
                        m_base.X = Const.SCREEN_W + m_base.Width;
                        m_base.Angle = ROTATE_OFFSET;
                        m_base.Tweener.Using(Interpolation.linear).ForDuration(m_entry_timer).MoveTo(pos).RotateTo(0).Tween(TweenCallback_EnterFinished);
                        break;

                    case WinAnim.SLIDE_RIGHT:
                        // Starts two widths left of 0, fully off the left edge.
                        m_base.X = -m_base.Width * 2f;
                        // Mirror of SLIDE_LEFT, with ROTATE_OFFSET negated.
                        m_base.Angle = -ROTATE_OFFSET;
                        m_base.Tweener.Using(Interpolation.linear).ForDuration(m_entry_timer).MoveTo(pos).RotateTo(0).Tween(TweenCallback_EnterFinished);
                        break;

                    case WinAnim.SLIDE_UP:
                        // With this height, y_off = Y + (SCREEN_H - Y) = SCREEN_H, the bottom
                        // screen edge; Y 100 on a 768-high screen gives height 668 and y_off 768.
                        float height = (Const.SCREEN_H - m_base.Y);
                        float y_off = (m_base.Y + height + Y_ENTRY_OFFSET);
                        m_base.Y = y_off;
                        m_base.Tweener.Using(Interpolation.easeOutBack).ForDuration(m_entry_timer).MoveTo(pos).Tween(TweenCallback_EnterFinished);
                        break;

                    case WinAnim.VERTICAL_FLIP:
                        // Flips squash one axis to 0 and grow it back to 1.
                        m_base.ScaleX = 0;
                        m_base.Tweener.Using(Interpolation.smoothStep).ForDuration(m_entry_timer).ScaleX(1).Tween(TweenCallback_EnterFinished);
                        break;

                    case WinAnim.HORIZONTAL_FLIP:
                        m_base.ScaleY = 0;
                        m_base.Tweener.Using(Interpolation.smoothStep).ForDuration(m_entry_timer).ScaleY(1).Tween(TweenCallback_EnterFinished);
                        break;
                }
                if(m_cinematic)
                {
                    // Dims music to CINEMATIC_VOLUME and fades the fader up to UNDERLAY_ALPHA over
                    // the entry duration. This runs after the animation switch, so with INSTANT
                    // the state is already IDLE when the fade begins.
                    Audio.FadeOut(CINEMATIC_VOLUME);
                    m_fader.Tweener.Using(Interpolation.smoothStep).ForDuration(m_entry_timer).FadeTo(UNDERLAY_ALPHA).Tween();
                }
                break;

            case BaseState.IDLE:
                // The idle sound is SFX.NONE unless a subclass sets m_idle_sound.
                Timer t2 = new Timer(new Timer.TimerDelegate(Timer_PlayIdleSound), IDLE_SOUND_DELAY, false);
                t2.Start();
                break;

            case BaseState.EXITING:
                Timer t3 = new Timer(new Timer.TimerDelegate(Timer_PlayOutroSound), OUTRO_SOUND_DELAY, false);
                t3.Start();
                switch(m_anim)
                {
                    case WinAnim.INSTANT:
                        // INSTANT hides at once and moves to GONE, which in turn resets to SETUP
                        // before this call returns.
                        m_base.Alpha = 0;
                        m_tsm.State = BaseState.GONE;
                        break;

                    case WinAnim.POPIN:
                        // Shrinks and fades together over POPIN_EXIT.
                        m_base.Tweener.Using(Interpolation.easeOutSine).ForDuration(m_exit_timer).ScaleTo(Const.VECTOR_ZERO).FadeTo(0).Tween(TweenCallback_ExitFinished);
                        break;

                    case WinAnim.SLIDE_LEFT:
                        // Heads left toward the x where SLIDE_RIGHT entry starts, tilting the
                        // other way from its entry.
                        m_base.Tweener.Using(Interpolation.linear).ForDuration(m_exit_timer).MoveX(-m_base.Width * 2f).RotateTo(-ROTATE_OFFSET).Tween(TweenCallback_ExitFinished);
                        break;

                    case WinAnim.SLIDE_RIGHT:
                        // Heads right toward the x where SLIDE_LEFT entry starts.
                        m_base.Tweener.Using(Interpolation.linear).ForDuration(m_exit_timer).MoveX(Const.SCREEN_W + m_base.Width).RotateTo(ROTATE_OFFSET).Tween(TweenCallback_ExitFinished);
                        break;

                    case WinAnim.SLIDE_UP:
                        float height = (Const.SCREEN_H - m_base.Y);
                        // Same sum as on entry but with Y_EXIT_OFFSET, so the target is SCREEN_H
                        // plus Y_EXIT_OFFSET, below the screen.
                        float y_off = (m_base.Y + height +  Y_EXIT_OFFSET);
                        m_base.Tweener.Using(Interpolation.easeOutSine).ForDuration(m_exit_timer).MoveY(y_off).Tween(TweenCallback_ExitFinished);
                        break;

                    case WinAnim.VERTICAL_FLIP:
                        m_base.Tweener.Using(Interpolation.smoothStep).ForDuration(m_exit_timer).ScaleX(0).Tween(TweenCallback_ExitFinished);
                        break;

                    case WinAnim.HORIZONTAL_FLIP:
                        m_base.Tweener.Using(Interpolation.smoothStep).ForDuration(m_exit_timer).ScaleY(0).Tween(TweenCallback_ExitFinished);
                        break;
                }
                if(m_cinematic)
                {
                    // Restores music and clears the fader over the exit duration.
                    Audio.FadeIn();
                    m_fader.Tweener.Using(Interpolation.smoothStep).ForDuration(m_exit_timer).FadeTo(0).Tween();
                }
                break;

            case BaseState.GONE:
                // Immediately re-arms the window so Open works again; this nested SETUP entry runs
                // before the cinematic teardown below.
                m_tsm.State = BaseState.SETUP;
                if (m_cinematic)
                {
                    RemoveFromSuperview();
                    // Cinematic windows also detach from their parent and pop the game state.
                    GameState.PopState();
                }
                break;
        }
        // Runs after the state switch, so subclasses see the new state. With INSTANT or GONE,
        // the nested state changes fire first.
        StateChanged(state);
    }

    /// <summary>
    /// Called by m_tsm when a state is left. Leaving ENTERING, IDLE or EXITING resumes audio
    /// streams for cinematic windows, so the pause taken in ENTERING lasts only until that state
    /// ends. It also notifies m_finish_state with whatever m_tsm.State reports at that moment.
    /// Leaving SETUP or GONE does nothing.
    /// </summary>
    public void ExitState(BaseState state)
    {
        switch(state)
        {
            case BaseState.ENTERING:
            case BaseState.IDLE:
            case BaseState.EXITING:
                if(m_cinematic)
                {
                    Audio.ResumeAllStreams();
                }
                //if someone's waiting...
                if(null != m_finish_state)
                {
                    m_finish_state(m_tsm.State);
                }
                break;
        }
    }

    /// <summary>
    /// Hook run at the end of every EnterState, after any nested state changes; empty here.
    /// </summary>
    public virtual void StateChanged(BaseState state)
    {
    }

    /// <summary>
    /// Starts entry only from SETUP; in any other state the call does nothing. Returns this so a
    /// call can be chained.
    /// </summary>
    public virtual Win Open()
    {
        if (m_tsm.State == BaseState.SETUP)
        {
            m_tsm.State = BaseState.ENTERING;
        }
        return this;
    }

    public virtual void Close()
    {
        // Starts exit only from IDLE, so a Close during entry is ignored rather than queued.
        if (m_tsm.State == BaseState.IDLE)
        {
            m_tsm.State = BaseState.EXITING;
        }
    }

    public virtual void Skip()
    {
        //dummy
    }

    /// <summary>
    /// Empty handler for buttons made by AddMenuButton; subclasses override it.
    /// </summary>
    public virtual void GUIButtonPressed(GUIButton button, GUIEvent evt)
    {
        //dummy
    }

    public virtual void ButtonPressed(ButtonView button)
    {
		//dummy
    }

    /// <summary>
    /// InsidePressed and OutsidePressed are what MouseDown reports; both are empty here for
    /// subclasses to override.
    /// </summary>
    public virtual void InsidePressed()
    {
        //dummy
    }

    public virtual void OutsidePressed()
    {
        //dummy
    }

    //these are gui versions sent manually since we don't mess with hit polygons since this isn't in the GUI context
    public override void MouseDown(GUIEvent state)
    {
        // Presses during setup, entry, exit or GONE are dropped.
        if (m_tsm.State != BaseState.IDLE)
        {
            return;
        }

        if (m_coward || m_cinematic)
        {
            //do some calc on base frame for now...hack
            float mx = state.WindowPosition.x;
            float my = state.WindowPosition.y;
            // Hit test against m_base's rectangle with inclusive edges, comparing window
            // coordinates directly with m_base's position inside a Win framed at 0,0. With base X
            // 100 and width 200, x from 100 to 300 counts as inside.
            float maxx = m_base.X + m_base.Width;
            float maxy = m_base.Y + m_base.Height;

            if (mx >= m_base.X && mx <= maxx && my >= m_base.Y && my <= maxy)
            {
                InsidePressed();
            }
            else
            {
                OutsidePressed();
            }
        }
        else
        {
            // Normal windows report every press as inside.
            InsidePressed();
        }
    }

    /// <summary>
    /// Releases are ignored.
    /// </summary>
    public override void MouseUp(GUIEvent state)
    {
    }

    void Timer_PlayIntroSound()
    {
        // Reads m_intro_sound when the timer fires, so a subclass change made before then is the
        // sound played.
        Audio.PlaySound(m_intro_sound);
    }

    void Timer_PlayIdleSound()
    {
        Audio.PlaySound(m_idle_sound);
    }

    void Timer_PlayOutroSound()
    {
        Audio.PlaySound(m_outro_sound);
    }

    void TweenCallback_EnterFinished(Tweenable obj)
    {
        // Entry tween finished: moving to IDLE triggers ExitState for ENTERING and the idle sound.
        m_tsm.State = BaseState.IDLE;
    }

    void TweenCallback_ExitFinished(Tweenable obj)
    {
        // Exit tween finished: moving to GONE resets the window to SETUP at once.
        m_tsm.State = BaseState.GONE;
    }

    public void Print()
    {
        Debug.Log(ToString());
    }
}
