/*
 * Builds a badge icon in one of two modes. The static mode shows the image at a fixed square size
 * and, if the player has not unlocked the badge type, overlays a grey copy and a lock. The
 * animated mode stacks two sunburst images and a hidden slam effect. After the given delay the
 * bursts fade in and the slam is shown, and each burst then chains one-second tweens that rotate
 * and pulse it. Skip finishes pending tweens and fades both bursts out.
 */
using System.Text;
using UnityEngine;
using System;

public class BadgeIconView : GUIView
{
    public const float LARGE_SIZE = 48.0f;
    public const float MEDIUM_SIZE = 32.0f;
    public const float SMALL_SIZE = 24.0f;
    public const float SUNBURST_SIZE = 88.0f;
    public const float SMALL_ROTATION = 0.25f;
    public const float BIG_ROTATION = 0.475f;
    public const float SUNBURST_COUNTER_ANGLE = 0.4f;
    public const float SUNBURST_MID_FADE = 0.5f;


    public static Vector2 LOCK_SCALE = new Vector2(0.9f, 0.9f);

    public BadgeType type;
    public ImageView smallBurst;
    public ImageView bigBurst;
    public ImageView icon;

    public SlamView m_badge_slam;
    
    /// <summary>
    /// Defaults to a non-animated DEBUG badge at MEDIUM_SIZE with no delay.
    /// </summary>
    public BadgeIconView() : this(BadgeType.DEBUG, GUIImage.Load("debug"), MEDIUM_SIZE, 0, false)
    {
      
    }

    public BadgeIconView(BadgeType _type, GUIImage _icon, float _size, float _delay, bool _animate)
    {
        type = _type;
        if (_animate)
        {
            // Both bursts share this origin, 20 units up and to the left of the view's own origin.
            Vector2 pos = new Vector2(-20.0f, -20.0f);

            // big sunburst comes in
            bigBurst = new ImageView(GUIImage.Load("sun_burst"));
            bigBurst.Origin = pos;
            bigBurst.Alpha = 0.0f;
            // Only the big burst starts turned by SUNBURST_COUNTER_ANGLE, so the two copies of the
            // same image start out of line.
            bigBurst.Angle = SUNBURST_COUNTER_ANGLE;
            AddSubview(bigBurst);

            // small sunburst comes in
            smallBurst = new ImageView(GUIImage.Load("sun_burst"));
            smallBurst.Origin = pos;
            smallBurst.Alpha = 0.0f;
            AddSubview(smallBurst);

            // slam icon
            m_badge_slam = new SlamView(IGSlam.Load("fx.badge.slamc"));
            // The badge image replaces the slam asset named "image.badge". The slam is centred in
            // the badge square, for example at (16, 16) for MEDIUM_SIZE.
            m_badge_slam.Runtime.SetImageForAssetNamed(_icon, "image.badge");
            m_badge_slam.X = _size/2.0f;
            m_badge_slam.Y = _size/2.0f;
            m_badge_slam.Runtime.Loop = false;
            m_badge_slam.Hidden = true;
            AddSubview(m_badge_slam);

            // this sets up a tween that does nothing but cause an event to fire after the specified duration
            Tweener.ForDuration(_delay).Tween(TweenCallback_FadeBursts);
        }
        else
        {
            icon = new ImageView(_icon);
            icon.Width = _size;
            icon.Height = _size;
            AddSubview(icon);
        }

        // this is terrible, lock will be unavailable in certain modes
        if (!FTModel.Player.IsUnlocked(_type) && icon != null)
        {
            ImageView p = new ImageView(_icon);
            // A copy tinted to half intensity and sized to the icon darkens the locked badge. The
            // lock goes on top, scaled by LOCK_SCALE and centred.
            p.Tint = new Color(0.5f, 0.5f, 0.5f);
            p.Width = icon.Width;
            p.Height = icon.Height;
            icon.AddSubview(p);

            ImageView img = new ImageView(GUIImage.Load("lock"));
            img.Scale = BadgeIconView.LOCK_SCALE;
            img.CenterOn(icon);
            icon.AddSubview(img);
            img.Name = "lock";
        }
    }

    ////
    // Skipping the animation jumps straight to the conclusion
    ////

    public void Skip()
    {
        // Finishes this view's own tweens, including the delay tween set up in the constructor,
        // before handling the bursts.
        Tweener.CompleteAllTweens();
        if (smallBurst != null)
        {
            smallBurst.Tweener.CompleteAllTweens(false);
            smallBurst.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(0.00f).Tween();
        }
        if (bigBurst != null)
        {
            bigBurst.Tweener.CompleteAllTweens(false);
            bigBurst.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(0.00f).Tween();
        }
    }

    #region Tween Callbacks

    // causes both bursts to fade in and start rotating
    private void TweenCallback_FadeBursts(Tweenable obj)
    {
        // Does nothing for a non-animated badge. The small burst stops at SUNBURST_MID_FADE while
        // the big one goes fully opaque, and each completion starts that burst's rotate loop.
        if (smallBurst != null && bigBurst != null)
        {
            smallBurst.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(SUNBURST_MID_FADE).Tween(TweenCallback_RotateSmall);
            bigBurst.Tweener.ForDuration(0.3f).Using(new Interpolation.Delegate(Interpolation.smoothStep)).FadeTo(1.00f).Tween(TweenCallback_RotateBig);
            m_badge_slam.Hidden = false;
        }
    }

    // rotates the smallBurst's image forever
    private void TweenCallback_RotateSmall(Tweenable obj)
    {
        // Each step alternates the target alpha: from 0.5 it heads to 1.0, and from any other
        // value to 0.5. It also adds SMALL_ROTATION to the angle over one second, then
        // re-registers itself.
        smallBurst.Tweener.ForDuration(1.00f).Using(new Interpolation.Delegate(Interpolation.linear)).FadeTo(smallBurst.Alpha != SUNBURST_MID_FADE ? SUNBURST_MID_FADE : 1.00f).RotateTo(smallBurst.Angle + SMALL_ROTATION).Tween(TweenCallback_RotateSmall);
    }

    // rotates the bigBurst's image forever
    private void TweenCallback_RotateBig(Tweenable obj)
    {
        // Same loop as the small burst, but it turns BIG_ROTATION (0.475) per step, almost twice
        // the small burst's 0.25.
        bigBurst.Tweener.ForDuration(1.00f).Using(new Interpolation.Delegate(Interpolation.linear)).FadeTo(bigBurst.Alpha != SUNBURST_MID_FADE ? SUNBURST_MID_FADE : 1.00f).RotateTo(bigBurst.Angle + BIG_ROTATION).Tween(TweenCallback_RotateBig);
    }

    #endregion

    public void Print()
    {
        Debug.Log(ToString());
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(this.GetType().ToString());
        builder.Append(", Frame: ");
        builder.Append(this.Frame);
        return builder.ToString();
    }
}
