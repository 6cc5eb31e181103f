/*
 * Plays frame-by-frame sprite animations for one animal inside a GUI view. Two parallel static
 * tables, indexed by the animal type and the animation as integers, give each frame's image suffix
 * and how many seconds it shows. ChangeAnim picks a new row and resets frame and duration.
 * UpdateAnim, called per tick, counts the duration down, advances or wraps the frame, and hands
 * finished one-shot rows back to the previous animation. It then loads the current frame into the
 * centred child image, named by the lowercased type, an underscore and the table entry.
 */
using UnityEngine;
using System;
using System.Text;

public class AnimalView : GUIView {
    /// <summary>
    /// Its integer value selects the outer group in both frame tables, so the enum order must line
    /// up with the group order.
    /// </summary>
    public AnimalType type;
    /// <summary>
    /// Image name prefix built once in the constructor; it is not rebuilt if type is reassigned
    /// later.
    /// </summary>
    public String name;
    /// <summary>
    /// The active animation; its integer value selects the row inside the type's group.
    /// </summary>
    public Anim animation;
    /// <summary>
    /// Animation to return to when an eating or sad single row finishes; written only when
    /// ChangeAnim accepts a change.
    /// </summary>
    public Anim prevAnim;
    /// <summary>
    /// FTTime.time at the last accepted change; GetTimer subtracts it from the current time.
    /// </summary>
    public float timer;
    /// <summary>
    /// Index into the current row of both tables.
    /// </summary>
    public int frame;
    /// <summary>
    /// Seconds left on the current frame; UpdateAnim subtracts each tick's delta and advances once
    /// this goes negative.
    /// </summary>
    public float duration;

    /// <summary>
    /// Child that shows the current frame; UpdateAnim replaces its image and re-centres it on every
    /// call.
    /// </summary>
    public ImageView image;
    
    /// <summary>
    /// Image suffixes indexed [type][animation][frame]. Each group has five rows, the first being
    /// the single frame idle0. Names may repeat within a row to reuse an image, so a row's length
    /// is its frame count, not its image count. A row here needs at least as many entries as the
    /// matching duration row, because UpdateAnim wraps by the duration row's length and then reads
    /// this one.
    /// </summary>
    public static String[][][] FRAME_NAMES = {
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle0", "idle3", "idle4", "idle5", "idle6", "idle7", "idle8"},
            new String[] {"eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2"},
            new String[] {"sad0", "sad1", "sad2", "sad3", "sad4"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle5", "idle6", "idle7", "idle8", "idle9", "idle10"},
            new String[] {"eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle5", "idle6", "idle7", "idle8"},
            new String[] {"eating0", "eating1", "eating2", "eating0"},
            new String[] {"happy0", "happy1", "happy2"},
            new String[] {"sad0", "sad1", "sad2", "sad3", "sad4"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle5", "idle6", "idle7", "idle8", "idle9"},
            new String[] {"eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle3", "idle5", "idle6", "idle7", "idle8", "idle9", "idle0", "idle10", "idle11", "idle0", "idle12"},
            new String[] {"eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle0", "idle3", "idle4", "idle5", "idle3", "idle6", "idle7", "idle0", "idle8", "idle9", "idle10"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"idle0", "sad0", "sad1", "sad2"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle0", "idle4", "idle5", "idle4", "idle0", "idle6", "idle7", "idle8", "idle9", "idle10", "idle11", "idle12", "idle13"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3", "sad4"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle0", "idle5", "idle6", "idle7", "idle6", "idle8", "idle9", "idle0", "idle10", "idle11", "idle10", "idle0", "idle11"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3", "eating4"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"idle0", "sad0", "sad1", "sad2", "sad3", "sad4"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle0", "idle4", "idle5", "idle6", "idle7", "idle8", "idle9", "idle10", "idle11", "idle12", "idle0", "idle13", "idle14", "idle13"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle5", "idle6", "idle7", "idle8", "idle9", "idle10", "idle11", "idle12", "idle13", "idle14", "idle15", "idle16"},
            new String[] {"eating0", "eating1", "eating2", "eating3", "eating4", "eating5"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle2", "idle1", "idle2", "idle0", "idle3", "idle0", "idle4", "idle5", "idle6", "idle7", "idle8", "idle0", "idle9", "idle10", "idle9", "idle10", "idle9", "idle10", "idle9", "idle0"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle5", "idle6", "idle0", "idle7", "idle8", "idle7", "idle0", "idle9", "idle10", "idle11", "idle12"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3", "sad4"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle0", "idle8", "idle4", "idle6", "idle5", "idle6", "idle4", "idle8", "idle0", "idle9", "idle10", "idle9", "idle10"},
            new String[] {"eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle3", "idle4", "idle2", "idle5", "idle6", "idle7", "idle8", "idle6", "idle9", "idle0", "idle10", "idle0", "idle10", "idle0", "idle10", "idle0", "idle10", "idle0", "idle10"},
            new String[] {"eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
        new String[][] {
            new String[] {"idle0"},
            new String[] {"idle0", "idle1", "idle2", "idle1", "idle0", "idle3", "idle4", "idle5", "idle6", "idle0", "idle3", "idle4", "idle5", "idle6", "idle0", "idle7", "idle8", "idle9", "idle0", "idle10", "idle11", "idle12"},
            new String[] {"idle0", "eating0", "eating1", "eating2", "eating3"},
            new String[] {"happy0", "happy1", "happy2", "happy3"},
            new String[] {"sad0", "sad1", "sad2", "sad3"},
        },
    };
    
    /// <summary>
    /// Seconds per frame, in the same shape as FRAME_NAMES; the duration row's length decides when
    /// a row ends. Example: the first group's second row sums to 2 + 0.1 + 0.1 + 2 + 0.1 + 1 + 0.1
    /// + 1 + 0.1 + 0.1 = 6.6 seconds per full cycle.
    /// </summary>
    public static float[][][] FRAME_DURATIONS = {
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 2f, 0.1f, 1f, 0.1f, 1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 1f, 0.2f, 1f, 0.1f, 2f, 0.2f, 1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 2f, 0.1f, 0.3f, 0.1f, 1f, 0.1f, 0.1f},
            new float[] {0.125f, 0.125f, 0.125f, 0.125f},
            new float[] {0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 2f, 0.1f, 0.3f, 0.2f, 2f, 0.2f, 0.2f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.5f, 0.1f, 1f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 0.5f, 0.1f, 0.1f, 1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 1.5f, 0.2f, 0.2f, 0.2f, 0.2f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {3f, 0.1f, 2f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.5f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 0.2f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.2f, 0.2f, 0.2f, 2f, 0.1f, 0.2f, 0.3f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.1f, 3f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 1f, 0.1f, 0.5f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 1f, 0.1f, 0.1f, 1f, 0.1f, 1f, 0.1f, 0.1f, 2f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        }, 
        new float[][] {
            new float[] {1f},
            new float[] {2f, 0.1f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 1f, 0.1f, 0.1f, 0.1f, 2f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 0.1f},
            new float[] {0.1f, 0.1f, 0.1f, 1f},
        },
    };

    /// <summary>
    /// Default instance of DEBUG type with an empty rect.
    /// </summary>
    public AnimalView() : this(AnimalType.DEBUG, Rect.zero) { }

    public AnimalView(AnimalType _type, Rect _frame) {
        type = _type;
        Frame = _frame;

        // DEBUG gives "debug_", so the next line loads "debug_idle0".
        name = type.ToString().ToLower() + "_";
        image = new ImageView(GUIImage.Load(name + "idle" + 0));
        // Both fields are set to STATIC_LOOP first, so the ChangeAnim call below finds no change
        // and returns at once. Timer, frame and duration keep their zero defaults, and the first
        // UpdateAnim advances immediately, wrapping back to frame 0 when that row has one entry.
        animation = Anim.STATIC_LOOP;
        prevAnim = Anim.STATIC_LOOP;
        ChangeAnim(Anim.STATIC_LOOP);
        
        // Added as a subview so it draws inside this view; UpdateAnim positions it relative to
        // this view's Width and Height.
        AddSubview(image);
    }

    /// <summary>
    /// Switches to a new animation row and restarts its frame and duration. A request for the
    /// current animation does nothing, so repeated calls don't restart a running row.
    /// </summary>
    public void ChangeAnim(Anim newAnimation) {
        if (newAnimation != animation) {
            // Direct swaps between the eating and sad single rows are refused in either direction,
            // leaving animation, prevAnim, timer and frame untouched.
            if ((newAnimation == Anim.SAD_SINGLE && animation == Anim.EATING_SINGLE) ||
                (newAnimation == Anim.EATING_SINGLE && animation == Anim.SAD_SINGLE)) {
                Debug.Log("PREVENTING VISUAL ANIM GLITCH!");
                return;
            }

            // When a single row later returns to prevAnim through this method, prevAnim becomes
            // the single row that just ended.
            prevAnim = animation;
            animation = newAnimation;
            timer = FTTime.time;

            try {
                // Idle loops start at a frame index and a remaining duration drawn by
                // Util.GetRand, from the row length and from that frame's listed seconds. Every
                // other row starts at frame 0 with its full first duration.
                if (animation == Anim.IDLE_LOOP) {
                    frame = Util.GetRand(FRAME_NAMES[(int) type][(int) animation].Length);
                    duration = Util.GetRand(FRAME_DURATIONS[(int) type][(int) animation][frame]);
                } else {
                    frame = 0;
                    duration = FRAME_DURATIONS[(int) type][(int) animation][frame];
                }
            } catch (Exception e) {
                Debug.Log(e);
                Debug.Log("Failed on " + type + "'s " + animation + ", frame " + frame);
            }
        }
    }
    
    /// <summary>
    /// Advances at most one frame per call, because duration is reset to the full next-frame value
    /// instead of carrying the overshoot. Example: a 0.1 s frame with deltaTime 0.04 goes 0.1,
    /// 0.06, 0.02, -0.02 and advances on the third call.
    /// </summary>
    public void UpdateAnim() {
        duration -= FTTime.deltaTime;

        if (duration < 0) {
            frame++;
            
            // Row end is measured on the duration table. Single eating and sad rows hand back to
            // prevAnim, whose ChangeAnim sets frame for the new row; all other rows wrap to 0.
            if (frame >= FRAME_DURATIONS[(int) type][(int) animation].Length) {
                switch (animation) {
                    case Anim.EATING_SINGLE:
                    case Anim.SAD_SINGLE:
                        ChangeAnim(prevAnim);
                        break;
                    default:
                        frame = 0;
                        break;
                }
            }

            // Re-reads duration for whatever row and frame are now current, overwriting the value
            // ChangeAnim just set. An idle row returned to from a single row therefore gets its
            // full listed duration, not a randomised one.
            duration = FRAME_DURATIONS[(int) type][(int) animation][frame];
        }
        
        try {
            // Loads on every call, even when frame is unchanged, e.g. "debug_" plus "idle0".
            GUIImage tempImage = GUIImage.Load(name + FRAME_NAMES[(int) type][(int) animation][frame]);
            image.Image = tempImage;
            // Centres the image in this view, truncated to whole units: a 100-wide view with a
            // 60-wide image puts it at x = 20.
            image.Frame = new Rect((int) ((Width - tempImage.Width) / 2), (int) ((Height - tempImage.Height) / 2), tempImage.Width, tempImage.Height);
        } catch (Exception e) {
            Debug.Log(e);
            Debug.Log("Failed on " + type + "'s " + animation + ", frame " + frame);
        }
    }
    
    /// <summary>
    /// Seconds since the last accepted ChangeAnim.
    /// </summary>
    public float GetTimer() {
        return FTTime.time - timer;
    }
    
    public void Print() {
        Debug.Log(ToString());
    }
    
    /// <summary>
    /// Output starts with a separator. Frame here is the view's rectangle property, not the frame
    /// index field.
    /// </summary>
    public override String ToString() {
        StringBuilder sb = new StringBuilder();
        
        sb.Append(", Anim: ");
        sb.Append(animation);
        
        sb.Append(", Prev: ");
        sb.Append(prevAnim);
        
        sb.Append(", Timer: ");
        sb.Append(timer);
        
        sb.Append(", Frame: ");
        sb.Append(Frame);
        
        sb.Append(", Duration: ");
        sb.Append(duration);

        return sb.ToString();
    }
}
