/*
 * Runs a three-reel slot bonus game: the reels start one after another, each tap stops the next
 * reel, and the symbols they land on are matched against a reward table whose points go to
 * GameOverDelegate. An FSM drives the phases through FSM_Enter and FSM_Update. Simulate runs every
 * Update whatever the state, moving each Column through its own small state (spinning, braking
 * toward a target, bouncing at rest) and placing its five slot images. scroll_target links the
 * two: SLOW_COLUMN sets it, Simulate settles the reel exactly on it, and REWARD_PLAYER reads the
 * symbols back from it.
 */
using System;
using System.Linq;
using UnityEngine;

public class SlotsGameViewController : BonusGameViewController {
  #region CDEFs

  // FSM states
  public const int STATE_ALLOCATED = 0;
  public const int STATE_INTRO = 1;
  public const int STATE_START = 2;
  public const int STATE_ACCELERATE_COLUMN = 3;
  public const int STATE_INIT_PLAY = 4;
  public const int STATE_WAIT_INPUT = 5;
  public const int STATE_SLOW_COLUMN = 6;
  public const int STATE_WAIT_STOP = 7;
  public const int STATE_REWARD_PLAYER = 8;
  public const int STATE_COMPLETE = 9;

  // COLUMN states
  public const int COLUMNSTATE_PHYSICS = 0;
  public const int COLUMNSTATE_STOP = 1;
  public const int COLUMNSTATE_STOPPED = 2;

  // SLOT types
  public const int SLOTTYPE_BONE = 0;
  public const int SLOTTYPE_CARROT = 1;
  public const int SLOTTYPE_FISH = 2;
  public const int SLOTTYPE_BAR = 3;
  public const int SLOTTYPE_SEVEN = 4;

  /// <summary>
  /// Spins per game; REWARD_PLAYER starts another spin only while m_num_spins is below this.
  /// </summary>
  public const int MAX_SPINS = 1;
  public const int NUM_COLUMNS = 3;
  /// <summary>
  /// Each reel has five views 48 units apart; scroll / 48 counts slots passed and % 5 maps that
  /// count to a view.
  /// </summary>
  public const int NUM_SLOTS_PER_COLUMN = 5;
  /// <summary>
  /// Length of one physics step in seconds.
  /// </summary>
  public const float PHYSICS_FPS = 1.0f/60.0f;

  #endregion
  #region Members

  /// <summary>
  /// Per-reel state shared by the FSM and Simulate. scroll grows as the reel turns, at 48 units per
  /// slot; velocity is per second, and acceleration is added once per step.
  /// </summary>
  class Column {
    public int[] slot_types;
    public ImageView[] slot_views;
    public float scroll; // slot scroll
    public float velocity; // slot scroll velocity
    public float acceleration; // slot scroll acceleration
    public float scroll_target; // slot scroll target
    /// <summary>
    /// One of the COLUMNSTATE values; Simulate uses it to choose between spinning, braking and
    /// bouncing.
    /// </summary>
    public int state; // column state
    /// <summary>
    /// Last slot index Simulate saw, so a click plays each time a new slot passes.
    /// </summary>
    public int index;
  };
  private Column[] m_columns;
  /// <summary>
  /// Next reel to launch or to stop; reset to 0 before each of those sequences.
  /// </summary>
  private int m_column_index;
  private FSM m_fsm;
  /// <summary>
  /// Real time not yet spent on physics steps.
  /// </summary>
  private float m_physics_time;
  /// <summary>
  /// Indexed by the points tag in REWARD_DEF; label i blinks when a row with that tag pays.
  /// </summary>
  private LabelView[] m_label_points;
  private int m_num_spins;
  private int m_points;

  #endregion
  #region Defs

  /// <summary>
  /// Rows are tried in order and the first match pays, so richer combinations must come first;
  /// every symbol has a one-match row, so any result pays at least 1000. Example: SEVEN, SEVEN,
  /// BONE fails the five three-match rows, then the SEVEN two-match row leaves 2 − 2 = 0, paying
  /// 7000 and blinking label 2. Values are boxed ints and SFX, so the casts must match.
  /// </summary>
  static object[,] REWARD_DEF = {
 // { leading slot, same count, reward, xp sfx, reward sfx, cook sfx, points tag }
    { SLOTTYPE_SEVEN,  3, 50000, SFX.POINTS_HUGE,    SFX.SLOTS_PAYOUT, SFX.MAN_EXTATIC, 5 },
    { SLOTTYPE_BAR,    3, 20000, SFX.POINTS_HUGE,    SFX.SLOTS_PAYOUT, SFX.MAN_EXTATIC, 4 },
    { SLOTTYPE_FISH,   3, 10000, SFX.POINTS_LARGE,   SFX.NONE,         SFX.MAN_EXTATIC, 3 },
    { SLOTTYPE_BONE,   3, 10000, SFX.POINTS_LARGE,   SFX.NONE,         SFX.MAN_EXTATIC, 3 },
    { SLOTTYPE_CARROT, 3, 10000, SFX.POINTS_LARGE,   SFX.NONE,         SFX.MAN_EXTATIC, 3 },
    { SLOTTYPE_SEVEN,  2,  7000, SFX.POINTS_MEDIUM,  SFX.NONE,         SFX.MAN_PROUD,   2 },
    { SLOTTYPE_BAR,    2,  5000, SFX.POINTS_MEDIUM,  SFX.NONE,         SFX.MAN_PROUD,   1 },
    { SLOTTYPE_BONE,   1,  1000, SFX.POINTS_SMALL,   SFX.NONE,         SFX.MAN_SHRUG,   0 },
    { SLOTTYPE_CARROT, 1,  1000, SFX.POINTS_SMALL,   SFX.NONE,         SFX.MAN_SHRUG,   0 },
    { SLOTTYPE_FISH,   1,  1000, SFX.POINTS_SMALL,   SFX.NONE,         SFX.MAN_SHRUG,   0 },
    { SLOTTYPE_BAR,    1,  1000, SFX.POINTS_SMALL,   SFX.NONE,         SFX.MAN_SHRUG,   0 },
    { SLOTTYPE_SEVEN,  1,  1000, SFX.POINTS_SMALL,   SFX.NONE,         SFX.MAN_SHRUG,   0 }
  };
  /// <summary>
  /// Loop bound for REWARD_DEF; it must equal the table's row count.
  /// </summary>
  private const int REWARD_DEF_LEN = 12;

  /// <summary>
  /// Image name per slot type, indexed by the SLOTTYPE constants.
  /// </summary>
  static object[] SLOT_DEF = {
    "image.slotgame_bone",
    "image.slotgame_carrot",
    "image.slotgame_fish",
    "image.slotgame_bar",
    "image.slotgame_seven"
  };

  /// <summary>
  /// Per reel: acceleration added each step while spinning, top speed, and braking multiplier per
  /// step. Casts must match the boxed types, (int) for the first two and (float) for the third.
  /// From −120, reel 0 goes −24, 72, 168, then is capped at 240 on the fourth step; reel 2, at 32
  /// per step, needs 12 steps to reach 260.
  /// </summary>
  static object[,] COLUMN_DEF = {
    { 96,  240, 0.9925f },
    { 64,  250, 0.9925f },
    { 32,  260, 0.9925f }
  };

  #endregion
  #region Constructors

  public SlotsGameViewController() {

    // default variables
    m_label_points = new LabelView[ 6 ];

    // create columns
    m_columns = new Column[ 3 ];
    for( int i = 0; i < NUM_COLUMNS; ++i ) {
      m_columns[ i ] = new Column();
      m_columns[ i ].slot_views = new ImageView[ NUM_SLOTS_PER_COLUMN ];
    }

    // create UI
    GUIView view = ContentView;
    {
      // set up slot views
      {
        GUIView clip_view = new GUIView();
        // Clipping hides slot views scrolled outside this frame.
        clip_view.Frame = new Rect( 21, 53, 132.5f, 104 );
        clip_view.ClipSubviews = true;

        // create slots
        float x = 1;
        ImageView image_view;
        for( int column = 0; column < NUM_COLUMNS; ++column ) {
          for( int row = 0; row < NUM_SLOTS_PER_COLUMN; ++row ) {
            image_view = new ImageView();
            image_view.Origin = new Vector2( x, 0 );
            m_columns[ column ].slot_views[ row ] = image_view;
            clip_view.AddSubview( image_view );
          }
          // Reels sit 46 units apart inside the clip view, at x = 1, 47 and 93.
          x += 46.0f;
        }

        // add slots view
        view.AddSubview( clip_view );

        // add frame image
        image_view = new ImageView();
        image_view.Origin = new Vector2( 3, 32 );
        image_view.Image = GUIImage.Load( "image.slotgame_bg" );
        view.AddSubview( image_view );
      }

      // points 0
      LabelView label_view = new LabelView();
      // Label order matches the points tags in REWARD_DEF, from 0 for 1k up to 5 for 50k.
      label_view.Origin = new Vector2( 200, 54 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 1k";
      m_label_points[ 0 ] = label_view;
      view.AddSubview( label_view );

      // points 1
      label_view = new LabelView();
      label_view.Origin = new Vector2( 200, 54 + 18.5f * 1 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 5k";
      m_label_points[ 1 ] = label_view;
      view.AddSubview( label_view );

      // points 2
      label_view = new LabelView();
      label_view.Origin = new Vector2( 200, 54 + 18.5f * 2 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 7k";
      m_label_points[ 2 ] = label_view;
      view.AddSubview( label_view );

      // points 3
      label_view = new LabelView();
      label_view.Origin = new Vector2( 200, 54 + 18.5f * 3 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 10k";
      m_label_points[ 3 ] = label_view;
      view.AddSubview( label_view );

      // points 4
      label_view = new LabelView();
      label_view.Origin = new Vector2( 200, 54 + 18.5f * 4 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 20k";
      m_label_points[ 4 ] = label_view;
      view.AddSubview( label_view );

      // points 5
      label_view = new LabelView();
      label_view.Origin = new Vector2( 200, 54 + 18.5f * 5 );
      label_view.Font = GUIFont.Load( "font.helvetica_stroked_40pt" );
      label_view.TextColor = ColorAux.ColorFromHex( 0xFFC200 );
      label_view.Text = "= 50k";
      m_label_points[ 5 ] = label_view;
      view.AddSubview( label_view );
    }

    // state machine
    m_fsm = new FSM();
    // FSM_Enter does the setup for each state assigned; ALLOCATED has no case, so nothing happens
    // until Start.
    m_fsm.EnterStateDelegate = new FSM.FSMDelegate( FSM_Enter );
    m_fsm.State = STATE_ALLOCATED;
  }

  #endregion
  #region Methods

  public override void Start() {
    // Only leaves ALLOCATED, so a second Start does nothing.
    if( m_fsm.State == STATE_ALLOCATED ) {
      m_fsm.State = STATE_INTRO;
    }
  }
  public override void Update( float delta_time ) {
    FSM_Update( m_fsm.State, delta_time );
    // Simulate runs in every state after the FSM step, so reels keep moving or settling while the
    // FSM waits. In INTRO each column is still in its default state 0, PHYSICS, with zero speed,
    // so Simulate only lays out the randomly scrolled reels.
    Simulate( delta_time );
  }
  /// <summary>
  /// Each press in WAIT_INPUT stops exactly one reel, because SLOW_COLUMN's enter step moves on to
  /// WAIT_INPUT or WAIT_STOP before the next check runs.
  /// </summary>
  protected override void ButtonPressed() {
    if( m_fsm.State == STATE_INTRO ) {
      m_fsm.State = STATE_START;
    }
    if( m_fsm.State == STATE_WAIT_INPUT ) {
      m_fsm.State = STATE_SLOW_COLUMN;
    }
    if( m_fsm.State == STATE_COMPLETE ) {
      if( GameOverDelegate != null )
        GameOverDelegate( m_points );
    }
  }
  public override void Skip() {
    // Skipping only acts on the final screen, where it behaves like Continue.
    if( m_fsm.State == STATE_COMPLETE ) {
      ButtonPressed();
    }
  }
  private void FSM_Enter( int state ) {
    switch( state ) {
    case STATE_INTRO: {
        m_num_spins = 0;
        Audio.PlayMusic( "music.bonusgame", 0.30f );
        m_column_index = 0;
        for( int column = 0; column < NUM_COLUMNS; ++column ) {
          m_columns[ column ].slot_types = new int[ NUM_SLOTS_PER_COLUMN ];
          // A random start of 0–240, up to five slots, varies where each reel begins.
          m_columns[ column ].scroll = UnityEngine.Random.Range( 0.0f, 240 );
          for( int row = 0; row < NUM_SLOTS_PER_COLUMN; ++row ) {
            // Types are laid out 0–4 in row order, so view i always shows type i; REWARD_PLAYER
            // relies on this when it turns a target position into a symbol.
            m_columns[ column ].slot_types[ row ] = row;
            m_columns[ column ].slot_views[ row ].Image = GUIImage.Load( (string)SLOT_DEF[ m_columns[ column ].slot_types[ row ] ] );
          }
        }
        DisplayLabelText( "Match the pictures! Press 'Start' to begin!" );
        EnableButton( "Start" );
        break;
      }
    case STATE_START: {
        // Counted at the start of a spin and compared with MAX_SPINS in REWARD_PLAYER.
        m_num_spins++;
        DisableButton( true );
        DisplayLabelText( "Tap anywhere to stop a slot!" );
        Audio.PlaySound( SFX.SLOTS_START );
        m_column_index = 0;
        for( int i = 0; i < NUM_COLUMNS; ++i ) {
          m_columns[ i ].velocity = 0;
          m_columns[ i ].acceleration = 0;
          m_columns[ i ].state = COLUMNSTATE_PHYSICS;
        }
        break;
      }
    case STATE_ACCELERATE_COLUMN: {
        // Each reel first moves backwards at −120 per second, then speeds up under its COLUMN_DEF
        // rate.
        m_columns[ m_column_index ].velocity = -120;
        m_columns[ m_column_index ].acceleration = (int)COLUMN_DEF[ m_column_index, 0 ];
        // Advanced only here, so reassigning ACCELERATE_COLUMN in FSM_Update is what launches the
        // next reel.
        m_column_index++;
        break;
      }
    case STATE_INIT_PLAY: {
        m_column_index = 0;
        m_fsm.State = STATE_WAIT_INPUT;
        break;
      }
    case STATE_SLOW_COLUMN: {
        Audio.PlaySound( SFX.SLOTS_BUTTON );
        m_columns[ m_column_index ].state = COLUMNSTATE_STOP;
        // The target is the start of the current slot plus 264 (5.5 slots), so the reel travels a
        // further 216–264 units and always ends half-way into a slot. Example: scroll 1000 gives
        // 1000 / 48 = 20, so 960 + 264 = 1224, which is 25.5 slots.
        m_columns[ m_column_index ].scroll_target = ((int)m_columns[ m_column_index ].scroll / 48) * 48 + 264;
        m_column_index++;
        // After the third tap no input is taken until every reel reports STOPPED.
        if( m_column_index >= NUM_COLUMNS ) {
          m_fsm.State = STATE_WAIT_STOP;
        } else {
          m_fsm.State = STATE_WAIT_INPUT;
        }
        break;
      }
    case STATE_WAIT_STOP: { break; }
    case STATE_REWARD_PLAYER: {
        for( int n = 0; n < REWARD_DEF_LEN; ++n ) {
          int test_slot = (int)REWARD_DEF[ n, 0 ];
          int test_count = (int)REWARD_DEF[ n, 1 ];
          int reward = (int)REWARD_DEF[ n, 2 ];
          SFX sfx_xp = (SFX)REWARD_DEF[ n, 3 ];
          SFX sfx_reward = (SFX)REWARD_DEF[ n, 4 ];
          SFX sfx_cook = (SFX)REWARD_DEF[ n, 5 ];
          int points_tag = (int)REWARD_DEF[ n, 6 ];
          for( int c = 0; c < NUM_COLUMNS; ++c ) {
            // The symbol comes from the target rather than the live scroll, which is still
            // bouncing; target 1224 gives floor(25.5) = 25 and 25 % 5 = 0, so slot_types[0].
            int scrolled_slot_index = (int)Mathf.Floor( m_columns[ c ].scroll_target / 48 ) % 5;
            int scrolled_slot = m_columns[ c ].slot_types[ scrolled_slot_index ];
            if( scrolled_slot == test_slot )
              test_count -= 1;
          }
          if( test_count <= 0 ) {
            m_points += reward;
            Audio.PlaySound( sfx_xp );
            Audio.PlaySound( sfx_reward );
            PlayerFinishGameDelegate( sfx_cook );
            // Queues three blinks, each a quick fade out, 0.375 s off, a quick fade in and 0.375 s
            // on, about 2.3 s in all.
            for( int k = 0; k < 3; ++k ) {
              m_label_points[ points_tag ].Tweener
                  .Using( Interpolation.lerp )
                  .ForDuration( 0.0125f )
                  .FadeTo( 0 ).Tween();
              m_label_points[ points_tag ].Tweener.Wait( 0.375f );
              m_label_points[ points_tag ].Tweener
                  .Using( Interpolation.lerp )
                  .ForDuration( 0.0125f )
                  .FadeTo( 1 ).Tween();
              m_label_points[ points_tag ].Tweener.Wait( 0.375f );
            }
            // Stops at the first paying row so only one reward is added.
            break;
          }
        }
        break;
      }
    case STATE_COMPLETE: {
        Audio.StopMusic();
        Audio.PlaySound( SFX.LEVEL_COMPLETE );
        EnableButton( "Continue" );
        // With one spin the total is 1000, 5000, 7000, 10000, 20000 or 50000; the last three get
        // the 'Awesome!' text.
        if( m_points == 1000 )
          DisplayLabelText( "Cool. You earned " + Util.GetCommadScore( m_points ) + "XP!" );
        else if( m_points == 5000 || m_points == 7000 )
          DisplayLabelText( "Nice! You earned " + Util.GetCommadScore( m_points ) + "XP!" );
        else
          DisplayLabelText( "Awesome! You earned " + Util.GetCommadScore( m_points ) + "XP!" );
        DisableWholeWindowButton();
        break;
      }
    }
  }
  private void FSM_Update( int state, float delta_time ) {
    switch( state ) {
    case STATE_START: {
        // Half a second after Start is pressed, the first reel launches.
        if( m_fsm.StateTime >= 0.50f ) {
          m_fsm.State = STATE_ACCELERATE_COLUMN;
        }
        break;
      }
    case STATE_WAIT_INPUT: { break; }
    case STATE_ACCELERATE_COLUMN: {
        // Reels launch 0.125 s apart; once m_column_index reaches 3, play begins.
        if( m_fsm.StateTime >= 0.125f ) {
          if( m_column_index >= NUM_COLUMNS ) {
            m_fsm.State = STATE_INIT_PLAY;
          } else {
            m_fsm.State = STATE_ACCELERATE_COLUMN;
          }
        }
        break;
      }
    case STATE_WAIT_STOP: {
        // Polls until Simulate has settled every reel on its target.
        bool all_done = true;
        for( int i = 0; i < NUM_COLUMNS; ++i )
          if( m_columns[ i ].state != COLUMNSTATE_STOPPED )
            all_done = false;
        if( all_done ) {
          m_fsm.State = STATE_REWARD_PLAYER;
        }
        break;
      }
    case STATE_REWARD_PLAYER: {
        // Leaves on the first update, so the reward blink carries on into COMPLETE.
        if( m_fsm.StateTime >= 0 ) {
          if( m_num_spins < MAX_SPINS ) {
            m_fsm.State = STATE_START;
          } else {
            m_fsm.State = STATE_COMPLETE;
          }
        }
        break;
      }
    }
  }
  private void Simulate( float delta_time ) {
    m_physics_time += delta_time;
    // At most one fixed step per call; any excess beyond 1/60 s stays in m_physics_time for later
    // calls.
    if( m_physics_time > PHYSICS_FPS ) {

      // update logic
      for( int column = 0; column < NUM_COLUMNS; ++column ) {
        if( m_columns[ column ].state == COLUMNSTATE_PHYSICS
         || m_columns[ column ].state == COLUMNSTATE_STOP ) {
          // Groups as ((int)scroll / 48) % 5.
          int scrolled_index = (int)m_columns[ column ].scroll / 48 % 5;
          if( m_columns[ column ].index != scrolled_index ) {
            if( m_columns[ column ].velocity > 0 ) {
              // Pans by reel: 0 gives −1, 1 gives 0 and 2 gives 1. Clicks play only while moving
              // forward, so the backward start is silent.
              float pan = column / 2.0f * 2 - 1;
              Audio.PlaySound( SFX.SLOTS_CLICK, 0.5f, pan, 1.0f );
            }
            m_columns[ column ].index = scrolled_index;
          }
        }

        // column logic
        if( m_columns[ column ].state == COLUMNSTATE_PHYSICS ) {
          // Acceleration is added once per step, not scaled by time, then capped at the reel's top
          // speed.
          m_columns[ column ].velocity += m_columns[ column ].acceleration;
          m_columns[ column ].velocity = Mathf.Min( m_columns[ column ].velocity, (int)COLUMN_DEF[ column, 1 ] );
          m_columns[ column ].scroll += m_columns[ column ].velocity * PHYSICS_FPS;
        } else if( m_columns[ column ].state == COLUMNSTATE_STOP ) {
          // Braking multiplies speed each step but never lets it fall below 80 per second, so the
          // reel always reaches its target; a lower or still-negative speed becomes 80.
          m_columns[ column ].velocity *= (float)COLUMN_DEF[ column, 2 ];
          m_columns[ column ].velocity = Mathf.Max( m_columns[ column ].velocity, 80 );
          m_columns[ column ].scroll += m_columns[ column ].velocity * PHYSICS_FPS;
          // Snapping exactly to the target lines the view up with the symbol REWARD_PLAYER reads.
          if( m_columns[ column ].scroll >= m_columns[ column ].scroll_target ) {
            m_columns[ column ].velocity = 4;
            m_columns[ column ].scroll = m_columns[ column ].scroll_target;
            m_columns[ column ].state = COLUMNSTATE_STOPPED;
            Audio.PlaySound( SFX.SLOTS_STOP );
          }
        } else if( m_columns[ column ].state == COLUMNSTATE_STOPPED ) {
          // Damped wobble around the target: with velocity 4 on arrival, the offsets run −3, 2.25,
          // −1.69 and so on, shrinking by 0.75 each step.
          m_columns[ column ].velocity *= -0.75f;
          m_columns[ column ].scroll = m_columns[ column ].scroll_target + m_columns[ column ].velocity;
        }
      }

      // display result
      for( int column = 0; column < NUM_COLUMNS; ++column ) {
        // Views are laid out from two slots above the top (−96) downward, 48 apart, shifted by the
        // part of a slot already scrolled. Scroll 1224 gives start index (25 + 2) % 5 = 2 and
        // shift 24, so views 2, 1, 0, 4, 3 get Y −72, −24, 24, 72, 120; view 0, the symbol read
        // for that target, sits at Y 24.
        float offset_y = -(float)(NUM_SLOTS_PER_COLUMN >> 1) * 48;
        int scrolled_index = (int)((int)(m_columns[ column ].scroll / 48) + (NUM_SLOTS_PER_COLUMN >> 1)) % (int)NUM_SLOTS_PER_COLUMN;
        float fscrolled_slider = m_columns[ column ].scroll % 48.0f;
        for( int row = 0; row < NUM_SLOTS_PER_COLUMN; ++row ) {
          m_columns[ column ].slot_views[ scrolled_index ].Y = offset_y + fscrolled_slider;
          // Walks the indexes backwards so lower indexes sit further down, wrapping from 0 to 4.
          scrolled_index--;
          if( scrolled_index < 0 )
            scrolled_index = NUM_SLOTS_PER_COLUMN - 1;
          offset_y += 48;
        }
      }
      // Only one step's worth of time is removed per call.
      m_physics_time -= PHYSICS_FPS;
    }
  }

  #endregion
}
