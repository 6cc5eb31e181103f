/*
 * A GUI view for one post on one of four board walls, showing an animal animation over a cell
 * underlay. The constructor works out the post's facing direction, placement axis and pixel frame
 * from its wall and index, then starts a TSM in DEFAULT with EnterState and ExitState attached.
 * Update moves GROWING and EXTRA_EAT back to DEFAULT and steps the animation every frame. A
 * mouse-down goes to the board only while the post is Available and the level allows clicks. Phase
 * tweens the view in or out, and its callback returns the state to DEFAULT. A maskType other than
 * DEBUG replaces type wherever a colour is chosen.
 */
using UnityEngine;
using System;
using System.Text;

public class Post : GUIView {

    public const float POSTS_FADE_IN = 0.25f;
    public const float POSTS_MOVE_MIN = 3f/4f;
    public const float POSTS_MOVE_MAX = 3f/2f;
    public const float SPAWN_INTERVAL = 0.3f;
    /// <summary>
    /// These two are static, not const. Phase's outgoing tween lasts POST_FADE_DURATION/1.75, about
    /// 0.571s with the value set here.
    /// </summary>
    public static float POST_FADE_DELAY = 1f/2f;
    public static float POST_FADE_DURATION = 1f;

    public const float OSCILLATION_OFFSET = 2.5f;       //pixels
	public const float OSCILLATION_RATE = 15f;			//hz

	public const float SLEEP_DURATION = 1.7f;
	public const float HAPPY_DURATION = 1.3f;
	public const float SAD_DURATION = 1.5f;

	/// <summary>
	/// The constructor switches on these values. Any other wall value falls to its default case,
	/// which puts the post at (0,0) facing UP on the horizontal axis.
	/// </summary>
	public const int WALL_TOP = 0;
	public const int WALL_RIGHT = 1;
	public const int WALL_BOTTOM = 2;
	public const int WALL_LEFT = 3;

	public Board board;
	public AnimalView animation;
    public CellView underlay;
	public Dir direction;
	public AnimalType type;
	/// <summary>
	/// DEBUG means unmasked. Any other value overrides type in the PRESSED colour and in
	/// GetAnimalColour, and stops ExitState(PRESSED) from switching to IDLE_LOOP.
	/// </summary>
	public AnimalType maskType;
	public TSM<PostState> tsm;
	
	public int wall;
	public int index;
	public bool odd;

	/// <summary>
	/// Passes a null board, wall 0 (top) and index 0.
	/// </summary>
	public Post() :this(null, AnimalType.DEBUG, 0, 0) {}

	public Post(Board _board, AnimalType _type, int _wall, int _index) {

		board = _board;
		type = _type;
		wall = _wall;
		index = _index;
		odd = !(index%2 == 0);

		maskType = AnimalType.DEBUG;

		Dir axis;
		int x = 0;
		int y = 0;
		int combo = 0;

		// Each wall sets a base pixel position in HEADING_FONT units, written F here; index is
		// added along the axis further down. For example, wall RIGHT with index 2 gives x = 9F and
		// y = F + 2F = 3F.
		switch(wall) {
			case WALL_TOP:
				direction = Dir.DOWN;
				axis = Dir.HORIZONTAL;
				x = Const.HEADING_FONT;
				y = 0;
				break;

			case WALL_RIGHT:
				direction = Dir.LEFT;
				axis = Dir.VERTICAL;
				x = Const.HEADING_FONT * 9;
				y = Const.HEADING_FONT;
				break;

			case WALL_BOTTOM:
				direction = Dir.UP;
				axis = Dir.HORIZONTAL;
				x = Const.HEADING_FONT;
				y = Const.HEADING_FONT * 9;
				break;

			case WALL_LEFT:
				direction = Dir.RIGHT;
				axis = Dir.VERTICAL;
				x = 0;
				y = Const.HEADING_FONT;
				break;

			default:
				direction = Dir.UP;
				axis = Dir.HORIZONTAL;
				x = 0;
				y = 0;
				break;
		}

        combo = 0;

            // The direction picks the number in the underlay's name; LEFT, for example, gives
            // "combo14".
            switch (direction) {
                case Dir.LEFT:
                    combo = 14;
                    break;

			    case Dir.UP:
                    combo = 13;
                    break;

			    case Dir.RIGHT:
                    combo = 11;
                    break;

			    case Dir.DOWN:
                    combo = 7;
                    break;
		    }

        	// The underlay is added before the animation subview, and it receives (wall, index) as
        	// its Vector2.
        	underlay = new CellView(true, false, "combo" + combo, new Vector2(wall, index));
        	AddSubview(underlay);

		animation = new AnimalView(type, new Rect(0, 0, Const.HEADING_FONT, Const.HEADING_FONT));
		animation.ChangeAnim(Anim.HAPPY_LOOP);
		AddSubview(animation);

		// Shifts the post by one cell per index along its wall. For example, TOP with index 3
		// gives x = F + 3F = 4F.
		switch(axis) {
			case Dir.HORIZONTAL:
				x += index * Const.HEADING_FONT;
				break;

			case Dir.VERTICAL:
				y += index * Const.HEADING_FONT;
				break;
		}

		Rect r = new Rect(x, y, Const.HEADING_FONT, Const.HEADING_FONT);
		Frame = r;

		// The delegates are attached before the first State assignment. Entering DEFAULT does
		// nothing in EnterState either way.
		tsm = new TSM<PostState>();
		tsm.EnterStateDelegate = EnterState;
		tsm.ExitStateDelegate = ExitState;
		tsm.State = PostState.DEFAULT;
	}

	public void EnterState(PostState state) {

        AnimalType realType;

		switch(state) {
			case PostState.DEFAULT:
				break;

			case PostState.PRESSED:
                // Colours the underlay with the mask colour when a mask is set, otherwise with the
                // post's own type colour.
                realType = type;
                if(maskType != AnimalType.DEBUG) {
                    realType = maskType;
                }
                animation.ChangeAnim(Anim.HAPPY_LOOP);
				underlay.Start(AnimalModel.GetColour(realType));
				break;

            // Resets the scale to 0 and tweens it to 1 over 1s. Update returns to DEFAULT once the
            // tweener stops tweening.
            case PostState.GROWING:
                Debug.Log("WHY ARE WE GROWING?!?");
                animation.SetScale(0);
                animation.Tweener.ForDuration(1f).Using(Interpolation.easeOutBack).ScaleTo(1f).Tween();
                break;

            case PostState.EXTRA_EAT:
                break;
		}
	}

	/// <summary>
	/// Only PRESSED has an exit action. With no mask the animation drops to IDLE_LOOP; a masked
	/// post keeps its current animation.
	/// </summary>
	public void ExitState(PostState state) {

		switch(state) {
			case PostState.DEFAULT:
				break;

			case PostState.PRESSED:
				if(maskType == AnimalType.DEBUG) {
                	animation.ChangeAnim(Anim.IDLE_LOOP);
				}
				break;

            case PostState.EXTRA_EAT:
                break;
		}
	}

	protected override void Update() {

		switch(tsm.State) {

			case PostState.DEFAULT:
				break;

			case PostState.PRESSED:
				break;

            case PostState.GROWING:
                if(animation.Tweener.IsTweening() == false) {
                    tsm.State = PostState.DEFAULT;
                }
                break;

            case PostState.EXTRA_EAT:
                // Once tsm.Timer reaches SPAWN_INTERVAL (0.3), the post goes back to DEFAULT.
                if(tsm.Timer >= Post.SPAWN_INTERVAL) {
                    tsm.State = PostState.DEFAULT;
                }
                break;
		}

		// Runs every frame, whatever the state.
		animation.UpdateAnim();
	}

	public override void MouseDown(GUIEvent state) {
        if(Available() && board.level.AllowClick()) {
            board.PostPressed(this);
        }
	}

	public override void MouseUp(GUIEvent state) {

	}

	public override void MouseEnter(GUIEvent state) {

	}

	/// <summary>
	/// Forwards to MouseUp, which has no body.
	/// </summary>
	public override void MouseExit(GUIEvent state) {
		MouseUp(state);
	}

	/// <summary>
	/// Clicks are refused while the post is PRESSED or GROWING.
	/// </summary>
	public bool Available() {
		return tsm.State == PostState.DEFAULT || tsm.State == PostState.EXTRA_EAT;
	}

	public Color GetAnimalColour() {
		if(maskType != AnimalType.DEBUG) {
			return AnimalModel.GetColour(maskType);
		}

		return AnimalModel.GetColour(type);
	}

	/// <summary>
	/// POSITIVE starts fully transparent, then fades in while moving, taking a random time between
	/// 0.75 and 1.5 seconds. Any other polarity moves and fades out over about 0.571s. Both end in
	/// DEFAULT through the callback.
	/// </summary>
	public void Phase(Pol polarity, Vector2 postTarget) {
		if(polarity == Pol.POSITIVE) {
			Alpha = 0f;
			Tweener.Using(Interpolation.easeOutBack).ForDuration(Util.GetRand(POSTS_MOVE_MIN, POSTS_MOVE_MAX)).FadeTo(1f).MoveTo(postTarget).Tween(TweenCallback_PhaseFinished);
		}
		else {
			Tweener.Using(Interpolation.easeInBack).ForDuration(POST_FADE_DURATION/1.75f).MoveTo(postTarget).FadeTo(0f).Tween(TweenCallback_PhaseFinished);
		}
	}

	void TweenCallback_PhaseFinished(Tweenable obj) {
		tsm.State = PostState.DEFAULT;
	}

	public void Print() {
        Debug.Log(ToString());
    }

    /// <summary>
    /// The tsm and animation strings are appended with no separator in front of them.
    /// </summary>
    public override string ToString() {
        StringBuilder builder = new StringBuilder();

        builder.Append("Type: ");
        builder.Append(type);
        builder.Append(tsm.ToString());
        builder.Append(", Wall: ");
        builder.Append(wall);
        builder.Append(", Index: ");
        builder.Append(index);
        builder.Append(animation.ToString());

        return builder.ToString();
    }
}
