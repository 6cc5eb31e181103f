/*
 * A board piece whose per-frame behaviour is driven by the state machine in tsm. Update switches
 * on tsm.State, and EnterState runs the setup for each new state. In MOVING the animal fades in
 * and steps toward target until its path is finished, then goes to HOLD; a 0.15 s timer later
 * reports it to the board through AnimalReachedDestination. EATING shrinks and fades it over 0.6
 * s, then GONE removes its wave from the board and hides it. The animation is advanced at the end
 * of every Update, whatever the state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Animal : GUIView
{
    /// <summary>
    /// Distance covered per unit of FTTime.deltaTime; it also sets the length of the fade-in in
    /// MOVING.
    /// </summary>
    public const float MOVEMENT_VELOCITY = 400f;

    public Board board;
    public int wave;

    public AnimalType type;

    public TSM<AnimalState> tsm;
    public AnimalView animation;

    public int points;
    public float pitch;

    public Dir direction;
    public int row;
    public int column;

    public Vector2 position;

    public Vector2 target;
    public List<Vector2> path;
    public int pathIndex;

    public bool lastAnimal;


    /// <summary>
    /// Chains to the full constructor with a null board and DEBUG type, so board-dependent states
    /// will fail on this instance until a board is set.
    /// </summary>
    public Animal() : this(null, -1, AnimalType.DEBUG, Dir.NONE, 0f, 0, 1f, -1, -1)
    {

    }

    public void EnterState(AnimalState state)
    {
        switch(state)
        {
            case AnimalState.INVISIBLE:
                {
                    // A zero scale keeps the animal invisible until the MOVING branch of Update
                    // resets it to 1.
                    this.Scale = Vector2.zero;
                    animation.Hidden = true;
                    break;
                }
            case AnimalState.MOVING:
                {
                    animation.Hidden = false;
                    animation.ChangeAnim(Anim.STATIC_LOOP);
                    break;
                }
            case AnimalState.EATING:
                {
                    // After 0.25 s, SmileTimerCallback switches the animation to the happy loop.
                    Timer smileTimer = new Timer(SmileTimerCallback, 0.25f, false);
                    smileTimer.Start();

                    this.Alpha = 1f;
                    this.board.AddSubview(new PopupView(PopupType.NOM, this.position, 0f, null, AnimalModel.GetColour(this.type), false));
                    break;
                }
            case AnimalState.GONE:
                {
                    animation.Hidden = true;

                    board.RemoveWave(wave);
                    this.Hidden = true;

                    break;
                }
        }
    }

    public void ExitState(AnimalState state)
    {
    }

    protected override void Update()
    {

        switch(tsm.State)
        {
            case AnimalState.INVISIBLE:
                {
                    // The switch happens on the first frame the state timer is zero or more, so
                    // only a negative timer delays the appearance.
                    if(tsm.Timer >= 0f)
                    {
                        tsm.State = AnimalState.MOVING;
                    }

                    break;
                }
            case AnimalState.MOVING:
                {
                    // Alpha is only updated during the first 0.3 of the timer, and it ramps over
                    // Const.HEADING_FONT / 400. Mathf.Lerp clamps its t, so a shorter ramp stays
                    // at 1, but a ramp longer than 0.3 leaves the alpha below 1.
                    if((tsm.Timer / 0.3f) < 1f)
                    {
                        float delay = Const.HEADING_FONT / MOVEMENT_VELOCITY;
                        this.Scale = new Vector2(1f, 1f);
                        this.Alpha = Mathf.Lerp(0f, 1f, tsm.Timer / delay);
                    }

                    if(position != target)
                    {
                        // Each frame moves at most velocity times deltaTime toward target, and the
                        // view origin is kept in step with it.
                        position = Util.Move(position, target, MOVEMENT_VELOCITY * FTTime.deltaTime);
                        Origin = position;
                    }
                    else
                    {
                        if(NextToFinalNode())
                        {
                            this.animation.ChangeAnim(Anim.EATING_SINGLE);
                        }

                        if(FinishedPath())
                        {
                            // After the 0.15 s timer fires, ChompTimerCallback notifies the board;
                            // meanwhile the animal waits in HOLD.
                            Timer chompTimer = new Timer(ChompTimerCallback, 0.15f, false);
                            chompTimer.Start();

                            tsm.State = AnimalState.HOLD;
                        }
                        else
                        {
                            AssignNewTarget();
                        }
                    }

                    break;
                }
            case AnimalState.EATING:
                {
                    // easeInBack runs from 1 to 0 as the timer goes from 0 to 0.6 s, and the same
                    // value drives both scale and alpha.
                    float t = Interpolation.easeInBack(1f, 0f, tsm.Timer / 0.6f);
                    Scale = new Vector2(t, t);
                    this.Alpha = t;
                    if(tsm.Timer >= 0.6f)
                    {
                        tsm.State = AnimalState.GONE;
                    }
                    break;
                }
            case AnimalState.GONE:

                break;
        }

        this.animation.UpdateAnim();
    }

    private void ChompTimerCallback()
    {
        board.AnimalReachedDestination(this);
    }

    private void SmileTimerCallback()
    {
        this.animation.ChangeAnim(Anim.HAPPY_LOOP);
    }

    public bool NextToFinalNode()
    {
        // With 5 nodes this is true at pathIndex 3. Any path of 2 or fewer nodes always counts as
        // next to the end.
        return this.pathIndex == this.path.Count - 2 || !(path.Count > 2);
    }

    public bool FinishedPath()
    {
        // This is true once pathIndex is one past the last valid index.
        return this.pathIndex == this.path.Count;
    }

    public void Print()
    {
        Debug.Log(ToString());
    }

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append("Type: ");
        sb.Append(type);
        sb.Append(tsm);
        sb.Append(", PointsPop: ");
        // The "PointsPop" label prints the lastAnimal flag.
        sb.Append(lastAnimal);
        sb.Append(", Dir: ");
        sb.Append(this.direction);
        sb.Append(", Row: ");
        sb.Append(this.row);
        sb.Append(", Column: ");
        sb.Append(this.column);
        sb.Append(", Position: ");
        sb.Append(this.position);
        sb.Append(", Target: ");
        sb.Append(this.target);
        sb.Append(", Scale: ");
        sb.Append(this.animation.Scale);

        return sb.ToString();
    }
}
