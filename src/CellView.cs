/*
 * Shows a tinted glow image tied to a grid position, driven by a timed state machine through
 * GROWING, IDLE, SHRINKING and GONE. EnterState resets values on entry to a state, and Update
 * animates within a state and moves on when a ramp finishes. Scalar cells spin and shrink in from
 * four times size, pulse, and leave their superview on GONE. Other cells ramp alpha through ratio
 * and, with pulsar set, bounce it between the middle and maximum ratios.
 */
using UnityEngine;
using System;
using System.Text;

public class CellView : GUIView {
    public const float MIN_RATIO = 0f;
    /// <summary>
    /// Bounds for non-scalar alpha: GROWING ramps 0 to MID_RATIO, and IDLE ramps between MID_RATIO
    /// and MAX_RATIO.
    /// </summary>
    public const float MAX_RATIO = 0.725f;
    public const float MID_RATIO = 0.47125f;
    public const float SCALE_SIZE = 1.2f;
    
    public static Color TINT = new Color(1f, 1f, 1f, 1f);
    public static Vector2 MAX_SCALE = new Vector2(SCALE_SIZE, SCALE_SIZE);
    
    public TSM<GlowState> tsm;

    public float ratio;
    public bool pulsar;
    public bool scalar;
    public Pol polarity;

    public ImageView image;

    /// <summary>
    /// Grid position of this cell; Matches compares x against row or wall and y against column or
    /// index.
    /// </summary>
    public Vector2 link;

    public CellView() : this(false, false, Const.VECTOR_ZERO) { }
    
    public CellView(bool _pulsar, bool _scalar, Vector2 _link) : this(_pulsar, _scalar, "combo255", _link) { }

    public CellView(bool _pulsar, bool _scalar, String _image, Vector2 _link) {
        pulsar = _pulsar;
        scalar = _scalar;
        link = _link;
        
        image = new ImageView(GUIImage.Load(_image));
        image.Tint = TINT;
        
        Width = Const.HEADING_FONT;
        Height = Const.HEADING_FONT;

        // The delegate is assigned before the first State assignment, so entering GONE here can
        // run EnterState and hide the cell.
        tsm = new TSM<GlowState>();
        tsm.EnterStateDelegate = EnterState;
        tsm.State = GlowState.GONE;
        
        AddSubview(image);
    }
    
    public void EnterState(GlowState state) {
        switch (state) {
            case GlowState.GROWING:
                if (scalar) {
                    Audio.PlaySound(SFX.COMMENT_TUTORIAL);
                }
                // GROWING starts from zero alpha, unit image scale and positive polarity, so the
                // IDLE ramp that follows climbs.
                ratio = 0f;
                Alpha = 0f;
                image.Scale = Const.VECTOR_ONE;
                Hidden = false;
                polarity = Pol.POSITIVE;
                break;
            case GlowState.IDLE:
                break;
            case GlowState.SHRINKING:
                polarity = Pol.NEGATIVE;
                break;
            case GlowState.GONE:
                ratio = 0f;
                Alpha = 0f;
                image.Scale = Const.VECTOR_ONE;
                polarity = Pol.DEFAULT;
                Hidden = true;
                // Removing a finished scalar cell from its superview means its parent no longer
                // draws it.
                if (scalar) {
                    RemoveFromSuperview();
                }
                break;
        }
    }
    
    protected override void Update() {
        switch (tsm.State) {
            case GlowState.GROWING:
                if (tsm.Timer >= 0) {
                    if (scalar) {
                        // Scalar growth lasts 0.5 s; x clamps at 1, and the cell enters IDLE at
                        // that point.
                        float x = Mathf.Min(tsm.Timer / 0.5f, 1f);
                        float alpha = Interpolation.smoothStep(0, 0.75f, x);
                        float angle = Interpolation.smoothStep(0, Mathf.PI, x);
                        float scale = Interpolation.smoothStep(4f, 1f, x);
                        Alpha = alpha;
                        Angle = angle;
                        Scale = new Vector2(scale, scale);
                        if (x >= 1f) {
                            tsm.State = GlowState.IDLE;
                        }
                    } else {
                        // Non-scalar growth takes 0.3 s, with ratio used directly as alpha.
                        ratio = Interpolation.linear(MIN_RATIO, MID_RATIO, tsm.Timer / 0.3f);
                        Alpha = ratio;
                        if (ratio >= MID_RATIO) {
                            tsm.State = GlowState.IDLE;
                        }
                    }
                }
                break;
            case GlowState.IDLE:
                if (tsm.Timer >= 0) {
                    if (scalar) {
                        // Repeats every 2 s. Alpha swings between 0.5 and 1 and scale between 1
                        // and 1.125; at Timer 0.5, x is 0.25, angle π/2, alpha 1 and scale 1.125.
                        // Mathf.Abs makes the scale peak twice per cycle.
                        float x = ((tsm.Timer % 2f) / 2f);
                        float angle = x * Mathf.PI * 2f;
                        float alpha = Mathf.Sin(angle) * 0.25f + 0.75f;
                        float scale = Mathf.Abs(Mathf.Sin(angle) * 0.125f) + 1f;
                        Alpha = alpha;
                        Scale = new Vector2(scale, scale);
                    } else {
                        if (polarity == Pol.POSITIVE) {
                            ratio = Interpolation.linear(MID_RATIO, MAX_RATIO, tsm.Timer / 0.65f);
                            Alpha = ratio;
                            if (scalar) {
                                image.SetScale(Interpolation.linear(1f, SCALE_SIZE, tsm.Timer / 0.65f));
                            }
                            // Equality test, so the flip happens only when the ramp yields exactly
                            // MAX_RATIO. Without pulsar, polarity stays POSITIVE and only this
                            // ramp is used.
                            if (pulsar && ratio == MAX_RATIO) {
                                tsm.Timer = FTTime.time;
                                polarity = Pol.NEGATIVE;
                            }
                        } else if (polarity == Pol.NEGATIVE) {
                            ratio = Interpolation.linear(MAX_RATIO, MID_RATIO, tsm.Timer / 0.65f);
                            Alpha = ratio;
                            if (scalar) {
                                image.SetScale(Interpolation.linear(SCALE_SIZE, 1f, tsm.Timer / 0.65f));
                            }
                            if (pulsar && ratio == MID_RATIO) {
                                tsm.Timer = FTTime.time;
                                polarity = Pol.POSITIVE;
                            }
                        }
                    }
                }
                break;
            case GlowState.SHRINKING:
                if (tsm.Timer >= 0) {
                    // Fades from the current ratio over 0.3 s. Scalar cells keep ratio at 0,
                    // because only the non-scalar branches write it.
                    Alpha = Interpolation.linear(ratio, 0, tsm.Timer / 0.3f);
                }
                if (Alpha == 0f) {
                    tsm.State = GlowState.GONE;
                }
                break;
            case GlowState.GONE:
                break;
        }
    }
    
    public void Start() {
        Start(image.Tint, null);
    }
    
    public void Start(Color tint) {
        Start(tint, null);
    }
    
    /// <summary>
    /// A null shape keeps the current image; the tint is applied before GROWING begins.
    /// </summary>
    public void Start(Color tint, String shape) {
        if (shape != null) {
            image.Image = GUIImage.Load(shape);
        }
        image.Tint = tint;
        
        tsm.State = GlowState.GROWING;
    }
    
    public void Stop() {
        // Calls on a gone cell are ignored, so it is not revived into SHRINKING.
        if (tsm.State != GlowState.GONE) {
            tsm.State = GlowState.SHRINKING;
        }
    }

    public bool Matches(Food food) {
        return (link.x == food.row && link.y == food.column);
    }

    public bool Matches(Post post) {
        return (link.x == post.wall && link.y == post.index);
    }
    
    public void Print() {
        Debug.Log(ToString());
    }

    /// <summary>
    /// The tsm text follows the type name with no separator; Scale reports the child image's scale,
    /// not this view's.
    /// </summary>
    public override String ToString() {
        StringBuilder sb = new StringBuilder();

        sb.Append(GetType().ToString());
        
        sb.Append(tsm.ToString());
        
        sb.Append(", Pulsar: ");
        sb.Append(pulsar);
        
        sb.Append(", Scalar: ");
        sb.Append(scalar);
        
        sb.Append(", Polarity: ");
        sb.Append(polarity);
        
        sb.Append(", Ratio: ");
        sb.Append(ratio);
        
        sb.Append(", Alpha: ");
        sb.Append(Alpha);

        sb.Append(", Scale: ");
        sb.Append(image.Scale);

        return sb.ToString();
    }
}
