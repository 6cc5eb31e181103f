/*
 * Runs a three-card follow-the-card bonus game as a state machine advanced from Update. Start
 * moves READY to START_GAME, and the Start button moves that to START_TURN, which flips each card
 * face down in a staggered order before STATE_SWAP is entered repeatedly, each entry swapping two
 * random slots with an animated arc and getting quicker. In SELECT_CARD a card press records its
 * slot and moves to SHOW_MY_CARD, which flips that card, adds its points and fires the reward
 * delegate. SHOW_CARDS then starts another turn or, after MAX_TURNS, moves to COMPLETE, where
 * Continue reports the points through GameOverDelegate. Cards are structs in an array whose index
 * is the slot, so swapping entries moves view and reward together.
 */
using System;

using UnityEngine;

public class CardsGameViewController : BonusGameViewController
{
    /// <summary>
    /// state counts flip-animation steps (0 to 3) and is reset to 0 before each flip; reward
    /// indexes CARD_IMAGES, CARD_SOUNDS, CARD_SOUNDS_2 and CARD_POINTS.
    /// </summary>
    struct Card
    {
		public ButtonView view;
        public int state;
        public int reward;
    }
	
	// statics
	const int STATE_READY = 0;
    const int STATE_START_GAME = 2;
    const int STATE_START_TURN = 3;
    const int STATE_SWAP = 5;
    const int STATE_SELECT_CARD = 6;
    const int STATE_SHOW_MY_CARD = 7;
    const int STATE_SHOW_CARDS = 8;
    const int STATE_COMPLETE = 9;
	
	/// <summary>
	/// With one turn, SHOW_CARDS always moves on to COMPLETE after the first pick.
	/// </summary>
	const int MAX_TURNS = 1;
    const int NUM_CARDS = 3;
    const int NUM_SWAPS = 15;

    /// <summary>
    /// Indexed by slot, not by card; slots are 76 px apart at y 51.
    /// </summary>
    static Vector2[] ORIGIN_CARDS =
    {
        new Vector2(6, 51),
        new Vector2(82, 51),
        new Vector2(158, 51),
    };

    /// <summary>
    /// This and the next three arrays run in parallel by reward index: 0 is the small card, 1 the
    /// medium, 2 the big.
    /// </summary>
    static string[] CARD_IMAGES = 
    {
        "image.card_front_small",
        "image.card_front_medium",
        "image.card_front_big",
    };

    static SFX[] CARD_SOUNDS =
    {
        SFX.MAN_SHRUG,
        SFX.MAN_PROUD,
        SFX.MAN_EXTATIC,
    };

    static SFX[] CARD_SOUNDS_2 =
    {
        SFX.POINTS_MEDIUM,
        SFX.POINTS_LARGE,
        SFX.POINTS_HUGE
    };

    static int[] CARD_POINTS =
    {
        5000,
        10000,
        30000,
    };

    // properties
    Card[] m_cards;
    FSM m_fsm;
    /// <summary>
    /// Slot positions, not card identities, chosen afresh each time STATE_SWAP is entered.
    /// </summary>
    int m_swap_index_0;
    int m_swap_index_1;
    int m_swap_count;
    int m_selection_index;
    /// <summary>
    /// Grows only outside STATE_SWAP and drives the idle wobble in Update.
    /// </summary>
    float m_angle_time;
    int m_num_turns;
	/// <summary>
	/// Sum of every picked card's points; ButtonPressed passes this total to GameOverDelegate.
	/// </summary>
	int m_points;


    public CardsGameViewController()
    {
        m_cards = new Card[NUM_CARDS];
        for (int i = 0; i < NUM_CARDS; i++) {
            m_cards[i].state = STATE_READY;
            // Card i starts with reward i, so it is drawn face up with its own image before the
            // first turn.
            m_cards[i].reward = i;
        }
        {
            GUIView view = ForegroundContentView;
            for (int i = 0; i < NUM_CARDS; i++) {
                ButtonView card_view = new ButtonView();
                card_view.IdleImage = GUIImage.Load(CARD_IMAGES[i]);
                // Hover and press images show the card back, while the idle image is the face
                // until START_TURN flips it.
                card_view.OverImage = GUIImage.Load("image.card_back_idle");
                card_view.DownImage = GUIImage.Load("image.card_back_down");
				card_view.ClickSound = SFX.NONE;
				card_view.ActivateOnDown = true;
				// Card presses go to this class's own ButtonView_Pressed, which handles card
				// selection, rather than to the base handler.
				card_view.PressedDelegate = ButtonView_Pressed;
				
				m_cards[i].view = card_view;
                view.AddSubview(card_view);
            }
        }

		// set up state machine
        m_fsm = new FSM();
        // Assigned before any state is set so FSM_Enter can react to every state entered.
        m_fsm.EnterStateDelegate = FSM_Enter;
		
        // start game
        m_fsm.State = STATE_READY;
    }

    public override void Start()
    {
        // Only the first call acts; once the game has left READY, further calls do nothing.
        if (m_fsm.State == STATE_READY) {
            m_fsm.State = STATE_START_GAME;
        }
    }

    public override void Update(float delta_time)
    {
        FSM_Update(m_fsm.State);

        // animate cards
        if (m_fsm.State != STATE_SWAP) {

            m_angle_time += delta_time;

            for (int i = 0; i < NUM_CARDS; i++) {
                // Each card gets a quarter-period phase offset; the angle is 5 × sin(...) / 128,
                // so it swings by at most about ±0.039.
                float w = Mathf.Sin(m_angle_time + i * (float)Math.PI / 2.0f) * 0.0078125f;
                m_cards[i].view.Angle = w * 5.0f;
            }
        }
    }

	protected override void ButtonPressed()
	{
        // Only START_GAME (Start button) and COMPLETE (Continue button) respond; presses in other
        // states are ignored.
        switch  (m_fsm.State) {
            case STATE_START_GAME:
            {
                m_fsm.State = STATE_START_TURN;
            }
            break;

            case STATE_COMPLETE:
            {
                if (GameOverDelegate != null) {
					GameOverDelegate(m_points);
                }
            }
            break;
        }
	}

    public override void Skip()
    {
        // Skip acts only at COMPLETE, where it behaves as if Continue were pressed.
        if (m_fsm.State == STATE_COMPLETE) {
            ButtonPressed();
        }
    }

    void FSM_Enter(int state)
    {
        switch (state) {
            case STATE_START_GAME:
            {
                m_num_turns = 0;

                Audio.PlayMusic("music.bonusgame", 0.3f);
                EnableButton("Start");
                DisplayLabelText("Press Start to Begin!");

                for (int i = 0; i < NUM_CARDS; i++) {
                    m_cards[i].view.Origin = ORIGIN_CARDS[i];
                    // Cards stay disabled until SELECT_CARD, so they cannot be picked while being
                    // shown or swapped.
                    m_cards[i].view.Disabled = true;
                }
            }
            break;

            case STATE_START_TURN:
            {
                m_num_turns++;

                // disable the card buttons
                DisableButton(false);
                DisplayLabelText("Follow the card!");

                // Resetting every card to state 0 lets the flip in FSM_Update play each card's
                // sound and change its image once.
                m_swap_count = 0;
                for (int i = 0; i < NUM_CARDS; i++) {
                    m_cards[i].state = 0;
                }
            }
            break;

            case STATE_SWAP:
            {
                // move cards back to start position
                for (int i = 0; i < NUM_CARDS; i++) {
                    // A swap ends as soon as StateTime passes the interval, often before t reaches
                    // 1, so cards are snapped back to their slot origins.
                    m_cards[i].view.Origin = ORIGIN_CARDS[i];
                }

                // find position to swap
                m_swap_index_0 = UnityEngine.Random.Range(0, NUM_CARDS);
                int tmp;
                // Draws again until the second slot differs; with three slots each draw succeeds
                // with probability 2/3.
                do {
                    m_swap_index_1 = tmp = UnityEngine.Random.Range(0, NUM_CARDS);
                } while (tmp == m_swap_index_0);

                // bring cards to front 
                ForegroundContentView.SendSubviewToFront(m_cards[0].view);
                ForegroundContentView.SendSubviewToFront(m_cards[1].view);
                ForegroundContentView.SendSubviewToFront(m_cards[2].view);
				
				// play sound
                Audio.PlaySound(SFX.CARD_SHUFFLE);
            }
            break;

            case STATE_SELECT_CARD:
            {
                for (int i = 0; i < NUM_CARDS; i++) {
                    m_cards[i].view.Disabled = false;
                    // Snaps cards out of the last swap's partial arc before they become
                    // selectable.
                    m_cards[i].view.Origin = ORIGIN_CARDS[i];
                }

                DisplayLabelText("Pick a card, any card!");
            }
            break;

            case STATE_SHOW_MY_CARD:
            {
                // The picked slot's card carries its reward index with it, whatever slot it was
                // dealt from.
                int reward = CARD_POINTS[m_cards[m_selection_index].reward];
                m_points += reward;
				
				// The message depends on the total: exactly 5000 gives "Cool", exactly 10000 gives
				// "Nice", and any other value, 30000 included, gives "Awesome".
				if (m_points == CARD_POINTS[0]) {
					DisplayLabelText("Cool. You earned " + Util.GetCommadScore(m_points) + "XP!");
				}
				else if (m_points == CARD_POINTS[1]) {
					DisplayLabelText("Nice! You earned " + Util.GetCommadScore(m_points) + "XP!");
				}
				else {
	                DisplayLabelText("Awesome! You earned " + Util.GetCommadScore(m_points) + "XP!");
				}
				
				// disable the other cards
                for (int i = 0; i < NUM_CARDS; i++) {
                    m_cards[i].view.Disabled = true;
                    // Resetting states to 0 restarts the reveal step sequence that SHOW_MY_CARD
                    // runs.
                    m_cards[i].state = 0;
                }
            }
            break;

            case STATE_COMPLETE:
            {
                Audio.StopMusic();
                Audio.PlaySound(SFX.LEVEL_COMPLETE);
                EnableButton("Continue");
                // With the full-window handler cleared, only the visible Continue button leads to
                // ButtonPressed.
                DisableWholeWindowButton();

                for (int i = 0; i < NUM_CARDS; i++) {
                    ButtonView card_view = m_cards[i].view;
                    card_view.PressedDelegate = null;
                }
            }
            break;
        }
    }

    void FSM_Update(int state)
    {
        switch (state) {
            case STATE_START_GAME:
            {
                // we wait for the user to press start
            }
            break;

            case STATE_START_TURN:
            {
                // START_TURN lasts one second before the swaps begin.
                if (m_fsm.StateTime > 1.0f) {
                    m_fsm.State = STATE_SWAP;
                }
                else {
                    for (int i = 0; i < NUM_CARDS; i++) {
                        float ttt = m_fsm.StateTime * 4.0f;
                        // Card i starts flipping at StateTime (1 − 0.5i) / 4: card 2 at 0 s, card
                        // 1 at 0.125 s, card 0 at 0.25 s; each flip lasts 0.25 s.
                        float t = ttt - 1.0f + i * 0.5f;
                        float tc = Mathf.Clamp01(t);
                        // At tc 0.5 the card is edge-on, because cos(π/2) is 0, so the image
                        // switches to the back without a visible jump.
                        if (m_cards[i].state == 0 && t >= 0.0f) {
                            Audio.PlaySound(SFX.CARD_HIDE);
                            m_cards[i].state = 1;
                        }
                        else if (m_cards[i].state == 1 && tc >= 0.5f) {
                            m_cards[i].view.IdleImage = GUIImage.Load("image.card_back_idle");
                            m_cards[i].state = 2;
                        }
                        // ScaleX = |cos(tc·π)| runs 1 → 0 → 1 over the flip.
                        m_cards[i].view.ScaleX = Mathf.Abs(Mathf.Cos(tc * (float)System.Math.PI));
                    }
                }
            }
            break;

            case STATE_SWAP:
            {
                // The interval shortens with each swap: n is capped at 12, so the first swap takes
                // 0.5 s and from the twelfth on 0.5 − 0.4·12/15 = 0.18 s.
                int n = Mathf.Min(m_swap_count, 12);
                float nn = Mathf.Clamp01((float)(n) / (float)(NUM_SWAPS));
                float time_interval = 0.5f - nn * 0.4f;

                if (m_fsm.StateTime > time_interval) {
                    // swap cards
                    Card tmp = m_cards[m_swap_index_0];
                    m_cards[m_swap_index_0] = m_cards[m_swap_index_1];
                    m_cards[m_swap_index_1] = tmp;
                    m_swap_count++;
                    if (m_swap_count == NUM_SWAPS) {
                        m_fsm.State = STATE_SELECT_CARD;
                    }
                    else {
                        m_fsm.State = STATE_SWAP;
                    }
                }
                else {
					float t = Mathf.Clamp01(m_fsm.StateTime / time_interval);
				
					float x_0 = ORIGIN_CARDS[m_swap_index_0].x;
					float x_1 = ORIGIN_CARDS[m_swap_index_1].x;
					// The baseline is y 51: one card arcs 15 px up toward 36, the other 15 px down
					// toward 66; sin(t·π) is zero at both ends and peaks at t 0.5.
					float y_0 = 36.0f;
					float y_1 = 66.0f;				

					// x is interpolated linearly in opposite directions, so the two cards cross
					// over.
					m_cards[m_swap_index_0].view.X = t * (x_1 - x_0) + x_0;
					m_cards[m_swap_index_1].view.X = t * (x_0 - x_1) + x_1;
					m_cards[m_swap_index_0].view.Y = (y_0 - 51.0f) * Mathf.Sin(t * (float)System.Math.PI) + 51.0f;
					m_cards[m_swap_index_1].view.Y = (y_1 - 51.0f) * Mathf.Sin(t * (float)System.Math.PI) + 51.0f;
                }
            }
            break;

            case STATE_SELECT_CARD:
            {
                // nothing to do because we are waiting for selection
            }
            break;

            case STATE_SHOW_MY_CARD:
            {
                // The reveal lasts 0.75 s; t = 4 × StateTime, clamped, completes the flip in the
                // first 0.25 s.
                if(m_fsm.StateTime > 0.75f) {
                    m_fsm.State = STATE_SHOW_CARDS;
                }
                else {
                    float ttt = m_fsm.StateTime * 4.0f;
                    float t = Mathf.Clamp01(ttt);

                    // t ≥ 0 holds on the first frame, so the sound plays at once; the face image
                    // appears at t 0.5 and the reward sound at t 0.75.
                    if (m_cards[m_selection_index].state == 0 && t >= 0.0f) {
                        Audio.PlaySound(SFX.CARD_REVEAL);
                        m_cards[m_selection_index].state = 1;
                    }
                    else if (m_cards[m_selection_index].state == 1 && t >= 0.5f) {
                        m_cards[m_selection_index].view.IdleImage = GUIImage.Load(CARD_IMAGES[m_cards[m_selection_index].reward]);
                        m_cards[m_selection_index].state = 2;
                    }
                    else if (m_cards[m_selection_index].state == 2 && t >= 0.75f) {
                        // Fires the reward delegate once with the card's sound; state 3 stops it
                        // repeating.
                        PlayerFinishGameDelegate(CARD_SOUNDS[m_cards[m_selection_index].reward]);
                        Audio.PlaySound(CARD_SOUNDS_2[m_cards[m_selection_index].reward]);
                        m_cards[m_selection_index].state = 3;
                    }
                    m_cards[m_selection_index].view.ScaleX = Mathf.Abs(Mathf.Cos(t * (float)Math.PI));
                }
            }
            break;

            case STATE_SHOW_CARDS:
            {
                if(m_fsm.StateTime >= 0.0f) {
                    // With MAX_TURNS at 1, this goes to COMPLETE after the first turn.
                    if (m_num_turns < MAX_TURNS) {
                        m_fsm.State = STATE_START_TURN;
                    }
                    else {
                        m_fsm.State = STATE_COMPLETE;
                    }
                }
                else {
                    float ttt = m_fsm.StateTime * 4.0f;
                    float t = Mathf.Clamp01(ttt);

                    for (int i = 0; i < NUM_CARDS; i++) {
                        if (i == m_selection_index) {
                            continue;
                        }
                        if (m_cards[i].state == 0 && t >= 0.0f) {
                            Audio.PlaySound(SFX.CARD_REVEAL);
                            m_cards[i].state = 1;
                        }
                        else if (m_cards[i].state == 1 && t >= 0.5f) {
                            m_cards[i].view.IdleImage = GUIImage.Load(CARD_IMAGES[m_cards[i].reward]);
                            m_cards[i].state = 2;
                        }
                        m_cards[i].view.ScaleX = Mathf.Abs(Mathf.Cos(t * (float)Math.PI));
                    }
                }
            }
            break;
        }
    }

    void ButtonView_Pressed(ButtonView view)
    {
        switch (m_fsm.State) {
            case STATE_SELECT_CARD:
                // The pressed view is matched by reference to find its current slot; presses
                // outside SELECT_CARD are ignored.
                for (int i = 0; i < NUM_CARDS; i++) {
                    if (view == m_cards[i].view) {
                        m_selection_index = i;
                        m_fsm.State = STATE_SHOW_MY_CARD;
                        // Leaves the for loop only; the following break ends the switch case.
                        break;
                    }
                }
                break;
        }
    }
}
