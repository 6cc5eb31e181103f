/*
 * Covers the screen with a tinted full-screen layer and fades that layer's alpha to reveal or hide
 * what lies beneath, telling an optional listener when each fade ends. FadeIn goes from opaque to
 * clear and FadeOut from clear to opaque, both in black over TRANSITION_DURATION after an optional
 * delay.
 */
using UnityEngine;
using System.Text;

public class WidgetFader : GUIView {
    public const float TRANSITION_DURATION = 0.6f;
    public const float MID_FADE = 0.5f;

    public interface Listener { void FadeFinished(); }
   
    public WidgetFader.Listener listener;

    private PrimitiveView m_tint;

    /* Constructor. */
	public WidgetFader() : this(null) {}
	public WidgetFader( WidgetFader.Listener _listener) { 
        this.listener = _listener;

        this.Hidden = true;

        Frame = new Rect(0,0,Const.SCREEN_W,Const.SCREEN_H);

        m_tint = new PrimitiveView(Frame, Color.white);
        AddSubview(m_tint);
	}
	
	protected override void Update() {}

	public override void MouseDown(GUIEvent state) 
    {
		// If we were not visible, return to sender.
		if (Hidden) 
			return;
	}

    public void FadeIn()
    {
        Fade(1, 0, 0, Colours.BLACK);
    }

    public void FadeIn(float delay)
    {
        Fade(1, 0, delay, Colours.BLACK);
    }

    public void FadeOut()
    {
        Fade(0, 1, 0, Colours.BLACK);
    }

    public void FadeOut(float delay)
    {
        Fade(0, 1, delay, Colours.BLACK);
    }

    private void Fade(float start, float end, float delay, Color colour)
    {
        Hidden = false;

        m_tint.SetColor(colour);

        Alpha = start;
        // Pending tweens are cancelled so a new fade replaces one still running instead of
        // queueing behind it.
        Tweener.CancelTweens();
        
        Tweener.Wait(delay);

        Tweener.ForDuration(TRANSITION_DURATION)
            .Using(Interpolation.smoothStep)
            .FadeTo(end)
            .Tween(TweenCallback_FadeFinished);

        // Needs a superview; moving to the front keeps the tint over views added since.
        Superview.SendSubviewToFront(this);
    }

    private void TweenCallback_FadeFinished(Tweenable obj)
    {
        // Only a fully clear fader is hidden again, so after FadeOut it stays shown and keeps
        // covering the screen.
        if (Alpha == 0) Hidden = true;
        
        if (listener != null) listener.FadeFinished();
    }

    public void Print() 
    {
		Debug.Log(this.ToString());
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder();

		sb.Append(GetType().ToString());
        sb.Append(", Hidden: ");
        sb.Append(Hidden);
		sb.Append(", Alpha: ");
		sb.Append(Alpha);
		sb.Append(", Tweening? ");
		sb.Append(Tweener.IsTweening());

		return sb.ToString();
	}
}
