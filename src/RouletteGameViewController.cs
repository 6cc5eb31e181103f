/*
 * Runs a one-spin wheel bonus game: a pointer sweeps over eight octants, the player stops it, and
 * the octant it lands on adds points that are reported through GameOverDelegate. The constructor
 * builds a glow and a score image for each octant, plus the pointer. Start, Update and
 * ButtonPressed then drive an FSM, where FSM_Enter sets up each phase and FSM_Update advances it
 * every frame. During the spin phases Simulate steps a fixed-rate model whose position,
 * m_simulation_time, is measured in octants. The integer part of that position, masked to 0–7,
 * picks both the lit octant and the OCTANT_DEF row scored on stopping.
 */
using System;
using UnityEngine;

public class RouletteGameViewController : BonusGameViewController {
  #region CDEFs

  // FSM states
  const int STATE_ALLOCATED = 0;
  const int STATE_INIT = 1;
  const int STATE_START_GAME = 2;
  const int STATE_START_TURN = 3;
  const int STATE_SPIN_UP = 4;
  const int STATE_SPIN = 5;
  const int STATE_SPIN_DOWN = 6;
  const int STATE_STOPPED = 7;
  const int STATE_COMPLETE = 8;

  /// <summary>
  /// Length of one fixed physics step in seconds, not a frame count; Simulate spends accumulated
  /// time in steps of this size.
  /// </summary>
  const float PHYSICS_FPS = 1.0f/60.0f;
  /// <summary>
  /// Cap on m_simulation_velocity in octants per second: at 10 the pointer passes ten octants, one
  /// and a quarter turns, each second.
  /// </summary>
  const float SIMULATION_MAX_VELOCITY = 10;
  /// <summary>
  /// Per-step velocity multiplier used while slowing down. From 10, velocity first drops below the
  /// 0.25 stop threshold after 359 steps (10 × 0.989775^359 ≈ 0.2497), about six seconds of
  /// simulation.
  /// </summary>
  const float SIMULATION_DRAG = 0.989775f;
  /// <summary>
  /// Turns per game; START_TURN decrements m_num_turns and STOPPED starts another turn only while
  /// it is still above zero.
  /// </summary>
  const int MAX_TURNS = 1;

  #endregion
  #region Members

  /// <summary>
  /// Index i pairs the glow overlay turned by i × π/4 with its score image; the same i is the index
  /// Simulate computes and the OCTANT_DEF row that gets scored.
  /// </summary>
  struct Octant {
    public ImageView glow;
    public ImageView score;
  };
  private ImageView m_image_arrow;
  private Octant[] m_octants;
  private FSM m_fsm;
  /// <summary>
  /// Pointer position in octants; it only grows, and its integer part masked with &amp; 7 gives the
  /// octant while π/4 per unit gives the arrow angle.
  /// </summary>
  private float m_simulation_time;
  private float m_simulation_acceleration;
  private float m_simulation_velocity;
  private float m_simulation_drag;
  /// <summary>
  /// Octant the pointer is over (0–7); once stopped it is also the octant scored and blinked.
  /// </summary>
  private int m_simulation_index;
  /// <summary>
  /// Real time not yet spent on fixed physics steps.
  /// </summary>
  private float m_physics_frame_time;
  private int m_num_turns;
  private int m_points;

  #endregion
  #region Defs

  /// <summary>
  /// Rows: point value, sound passed to PlayerFinishGameDelegate, sound played directly; read by
  /// m_simulation_index. Entries are boxed, so the casts in FSM_Enter must match exactly: (int) for
  /// the first column, (SFX) for the others, or the unboxing throws InvalidCastException.
  /// </summary>
  static object[,] OCTANT_DEF = {
    {  5000, SFX.MAN_PROUD,   SFX.POINTS_LARGE },
    {  1000, SFX.MAN_SHRUG,   SFX.POINTS_SMALL },
    { 10000, SFX.MAN_EXTATIC, SFX.POINTS_HUGE },
    {  3000, SFX.MAN_SHRUG,   SFX.POINTS_MEDIUM },
    {  5000, SFX.MAN_PROUD,   SFX.POINTS_LARGE },
    {  1000, SFX.MAN_SHRUG,   SFX.POINTS_SMALL },
    { 10000, SFX.MAN_EXTATIC, SFX.POINTS_HUGE },
    {  3000, SFX.MAN_SHRUG,   SFX.POINTS_MEDIUM },
    {  5000, SFX.MAN_PROUD,   SFX.POINTS_LARGE }
  };

  #endregion
  #region Constructors

  public RouletteGameViewController() {

    // octant array
    m_octants = new Octant[ 8 ];
    m_num_turns = MAX_TURNS;

    // background panel
    GUIView view = ContentView;
    {
      ImageView image_view;

      // body
      image_view = new ImageView();
      image_view.Origin = new Vector2( 7.5f, 25 );
      image_view.Image = GUIImage.Load( "image.roulette_body" );
      view.AddSubview( image_view );

      // glow 0
      image_view = new ImageView();
      image_view.Origin = new Vector2( 95, 45 ); 
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      image_view.Angle = 0;
      m_octants[0].glow = image_view;
      view.AddSubview( image_view );

      // glow 1
      image_view = new ImageView();
      image_view.Origin = new Vector2( 127, 58 );
      // Glow i gets Angle i × π/4, the same angle Simulate gives the arrow when m_simulation_time
      // is i + 0.5, the middle of octant i.
      image_view.Angle = (float)Math.PI * 0.25f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[1].glow = image_view;
      view.AddSubview( image_view );

      // glow 2
      image_view = new ImageView();
      image_view.Origin = new Vector2( 141, 91 );
      image_view.Angle = (float)Math.PI * 0.50f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[2].glow = image_view;
      view.AddSubview( image_view );

      // glow 3
      image_view = new ImageView();
      image_view.Origin = new Vector2( 127, 123 ); 
      image_view.Angle = (float)Math.PI * 0.75f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[3].glow = image_view;
      view.AddSubview( image_view );

      // glow 4
      image_view = new ImageView();
      image_view.Origin = new Vector2( 95, 136 ); 
      image_view.Angle = (float)Math.PI * 1.00f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[4].glow = image_view;
      view.AddSubview( image_view );

      // glow 5
      image_view = new ImageView();
      image_view.Origin = new Vector2( 63, 123 ); 
      image_view.Angle = (float)Math.PI * 1.25f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[5].glow = image_view;
      view.AddSubview( image_view );

      // glow 6
      image_view = new ImageView();
      image_view.Origin = new Vector2( 49.5f, 91 ); 
      image_view.Angle = (float)Math.PI * 1.50f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[6].glow = image_view;
      view.AddSubview( image_view );

      // glow 7
      image_view = new ImageView();
      image_view.Origin = new Vector2( 63, 58 ); 
      image_view.Angle = (float)Math.PI * 1.75f;
      image_view.Image = GUIImage.Load( "image.roulette_glow_overlay" );
      m_octants[7].glow = image_view;
      view.AddSubview( image_view );

      // arrow
      image_view = new ImageView();
      image_view.Origin = new Vector2( 111, 54 ); 
      image_view.Image = GUIImage.Load( "image.roulette_pointer" );
      // The arrow turns about its bottom centre, moved by PivotOffset, whenever Simulate sets
      // Angle.
      image_view.PivotAnchor = GUIAnchor.BottomCenter;
      image_view.PivotOffset = new Vector2( 0, -5 );
      m_image_arrow = image_view;
      view.AddSubview( image_view );

      // centre
      image_view = new ImageView();
      image_view.Origin = new Vector2( 99.5f, 86.5f );
      image_view.Image = GUIImage.Load( "image.roulette_centre" );
      view.AddSubview( image_view );

      // overlay top
      image_view = new ImageView();
      image_view.Origin = new Vector2( 0, 0 );
      image_view.Image = GUIImage.Load( "image.game_overlay_top" );
      view.AddSubview( image_view );

      // overlay left
      image_view = new ImageView();
      image_view.Origin = new Vector2( 0, 36.5f );
      image_view.Image = GUIImage.Load( "image.game_overlay_side" );
      view.AddSubview( image_view );

      // overlay right
      image_view = new ImageView();
      image_view.Origin = new Vector2( 320 - 88, 36.5f );
      image_view.Image = GUIImage.Load( "image.game_overlay_side" );
      image_view.HFlip = true;
      view.AddSubview( image_view );

      // overlay bottom
      image_view = new ImageView();
      image_view.Origin = new Vector2( 0, 173.5f );
      image_view.Image = GUIImage.Load( "image.game_overlay_bottom" );
      view.AddSubview( image_view );
    }

    // foreground panel
    view = ForegroundContentView;
    {
      ImageView image_view;

      // score 0
      image_view = new ImageView();
      // The image at index i should show OCTANT_DEF row i's value, since that row's value is what
      // STOPPED adds when the pointer rests on octant i.
      image_view.Origin = new Vector2( 102, 35 );
      image_view.Image = GUIImage.Load( "image.roulette_5000" );
      m_octants[0].score = image_view;
      view.AddSubview( image_view );

      // score 1
      image_view = new ImageView();
      image_view.Origin = new Vector2( 154, 55 ); 
      image_view.Image = GUIImage.Load( "image.roulette_1000" );
      m_octants[1].score = image_view;
      view.AddSubview( image_view );

      // score 2
      image_view = new ImageView();
      image_view.Origin = new Vector2( 172, 97 ); 
      image_view.Image = GUIImage.Load( "image.roulette_10000" );
      m_octants[2].score = image_view;
      view.AddSubview( image_view );

      // score 3
      image_view = new ImageView();
      image_view.Origin = new Vector2( 152, 140 ); 
      image_view.Image = GUIImage.Load( "image.roulette_3000" );
      m_octants[3].score = image_view;
      view.AddSubview( image_view );

      // score 4
      image_view = new ImageView();
      image_view.Origin = new Vector2( 102, 160 ); 
      image_view.Image = GUIImage.Load( "image.roulette_5000" );
      m_octants[4].score = image_view;
      view.AddSubview( image_view );

      // score 5
      image_view = new ImageView();
      image_view.Origin = new Vector2( 56, 140 ); 
      image_view.Image = GUIImage.Load( "image.roulette_1000" );
      m_octants[5].score = image_view;
      view.AddSubview( image_view );

      // score 6
      image_view = new ImageView();
      image_view.Origin = new Vector2( 22, 97 ); 
      image_view.Image = GUIImage.Load( "image.roulette_10000" );
      m_octants[6].score = image_view;
      view.AddSubview( image_view );

      // score 7
      image_view = new ImageView();
      image_view.Origin = new Vector2( 56, 55 ); 
      image_view.Image = GUIImage.Load( "image.roulette_3000" );
      m_octants[7].score = image_view;
      view.AddSubview( image_view );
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
    // Only leaves ALLOCATED, so further Start calls do not restart a game in progress.
    if( m_fsm.State == STATE_ALLOCATED ) {
      m_fsm.State = STATE_INIT;
    }
  }
  public override void Update( float delta_time ) {
    // All per-frame work goes through the FSM; the wheel only moves in SPIN_UP, SPIN and
    // SPIN_DOWN, which call Simulate.
    FSM_Update( m_fsm.State, delta_time );
  }
  /// <summary>
  /// The checks are separate ifs, so each sees the state left by the one before; a press never
  /// chains further because the START_TURN and SPIN_DOWN enter steps do not change state.
  /// </summary>
  protected override void ButtonPressed() {
    if( m_fsm.State == STATE_START_GAME ) {
      m_fsm.State = STATE_START_TURN;
    }
    if( m_fsm.State == STATE_SPIN ) {
      m_fsm.State = STATE_SPIN_DOWN;
    }
    if( m_fsm.State == STATE_COMPLETE ) {
      GameOverDelegate( m_points );
    }
  }
  /// <summary>
  /// Skipping only acts on the final screen, where it behaves like pressing Continue.
  /// </summary>
  public override void Skip() {
    if( m_fsm.State == STATE_COMPLETE ) {
      ButtonPressed();
    }
  }
  private void FSM_Enter( int state ) {
    switch( state ) {
    case STATE_INIT: {
        // INIT has no work of its own and moves straight on.
        m_fsm.State = STATE_START_GAME;
        break;
      }
    case STATE_START_GAME: {
        Audio.PlayMusic( "music.bonusgame", 0.30f );
        EnableButton( "Start" );
        DisplayLabelText( "Press Start to Begin!" );
        m_simulation_index = 0;
        // Starting at 0.5 octants makes the first arrow angle π·0.5/4 − π/8 = 0, the middle of
        // octant 0, which matches the initial m_simulation_index.
        m_simulation_time = 0.5f;
        for( int i = 0; i < 8; ++i ) {
          // The delay of (i % 4) × 0.125 s makes opposite octants (i and i + 4) pulse together
          // while the four pairs ripple in turn. Each glow then queues 100 half-second
          // fade-in/fade-out cycles, and Simulate calls CompleteAllTweens on every octant the
          // pointer leaves.
          m_octants[i].glow.Tweener.Wait( (i%4) * 0.125f );
          m_octants[i].glow.Alpha = 0;
        }
        for( int j = 0; j < 100; ++j )
          for( int i = 0; i < 8; ++i ) {
            m_octants[i].glow.Tweener
                .Using( Interpolation.smoothStep )
                .ForDuration( 0.25f )
                .FadeTo( 1 ).Tween();
            m_octants[i].glow.Tweener
                .Using( Interpolation.smoothStep )
                .ForDuration( 0.25f )
                .FadeTo( 0 ).Tween();
          }
        break;
      }
    case STATE_START_TURN: {
        // Decremented when the turn begins, so with MAX_TURNS 1 it is already 0 when STOPPED
        // chooses between another turn and COMPLETE.
        m_num_turns--;
        DisableButton( false );
        DisplayLabelText( "Tap anywhere to stop the arrow!" );
        break;
      }
    case STATE_SPIN_UP: {
        // Drag 1 means no slowing: velocity rises 0.2 per step and reaches the cap of 10 after 50
        // steps, about 0.83 s.
        m_simulation_velocity = 0.0f;
        m_simulation_drag = 1;
        m_simulation_acceleration = 0.2f;
        break;
      }
    case STATE_SPIN: {
        EnableButton( "Stop" );
        DisableButton( true );
        break;
      }
    case STATE_SPIN_DOWN: {
        Audio.PlaySound( SFX.BUTTON_YES );
        // With no acceleration only drag acts, so velocity shrinks geometrically until FSM_Update
        // sees it below 0.25.
        m_simulation_acceleration = 0;
        m_simulation_drag = SIMULATION_DRAG;
        break;
      }
    case STATE_STOPPED: {
        // m_simulation_index is the last octant Simulate lit, a value from 0 to 7.
        int value = (int)OCTANT_DEF[ m_simulation_index, 0 ];
        SFX sfx_left = (SFX)OCTANT_DEF[ m_simulation_index, 1 ];
        SFX sfx_right = (SFX)OCTANT_DEF[ m_simulation_index, 2 ];
        m_points += value;
        // Pending tweens are completed first so the quick return to scale 1 and the 0.5 s bounce
        // up to 1.5 follow straight after.
        m_octants[ m_simulation_index ].score.Tweener.CompleteAllTweens();
        m_octants[ m_simulation_index ].score.Tweener
            .Using( Interpolation.smoothStep )
            .ForDuration( 0.125f )
            .ScaleTo( 1, 1 ).Tween();
        m_octants[ m_simulation_index ].score.Tweener
            .Using( Interpolation.bounce )
            .ForDuration( 0.500f )
            .ScaleTo( 1.5f, 1.5f ).Tween();
        PlayerFinishGameDelegate( sfx_left );
        Audio.PlaySound( sfx_right );
        break;
      }
    case STATE_COMPLETE: {
        Audio.PlaySound( SFX.LEVEL_COMPLETE );
        Audio.StopMusic();
        EnableButton( "Continue" );
        // Messages assume one turn: a single octant value gives 1000, 3000, 5000 or 10000; 15000
        // is only reachable with more turns.
        if( m_points == 1000 || m_points == 3000 )
          DisplayLabelText( "Cool. You earned " + Util.GetCommadScore( m_points ) + "XP!" );
        else if( m_points == 5000 || m_points == 15000 )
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
    case STATE_INIT: { break; }
    case STATE_START_GAME: { break; }
    case STATE_START_TURN: {
        // Moves on at the first update in this state, so spinning starts one frame after the tap.
        if( m_fsm.StateTime >= 0 ) {
          m_fsm.State = STATE_SPIN_UP;
        }
        break;
      }
    case STATE_SPIN_UP: {
        Simulate( delta_time );
        // Spin-up ends once velocity reaches the clamp, and SPIN keeps it there because drag is
        // still 1.
        if( m_simulation_velocity >= SIMULATION_MAX_VELOCITY )
          m_fsm.State = STATE_SPIN;
        break;
      }
    case STATE_SPIN: {
        Simulate( delta_time );
        break;
      }
    case STATE_SPIN_DOWN: {
        Simulate( delta_time );
        // Below a quarter octant per second the pointer counts as stopped where it is; STOPPED
        // does not call Simulate, so the index can no longer change.
        if( m_simulation_velocity < 0.25f ) {
          m_fsm.State = STATE_STOPPED;
        }
        break;
      }
    case STATE_STOPPED: {
        // Blinks the winning glow with a 0.5 s period, off for the first 0.25 s and on for the
        // rest; at 0.6 s, 0.6 % 0.5 = 0.1, so the glow is off.
        if( m_fsm.StateTime % 0.5f < 0.25f )
          m_octants[ m_simulation_index ].glow.Alpha = 0;
        else
          m_octants[ m_simulation_index ].glow.Alpha = 1;
        // Leaves on the first update, so in practice the blinking carries on in COMPLETE.
        if( m_fsm.StateTime >= 0 ) {
          if( m_num_turns > 0 )
            m_fsm.State = STATE_START_TURN;
          else
            m_fsm.State = STATE_COMPLETE;
        }
        break;
      }
    case STATE_COMPLETE: {
        if( m_fsm.StateTime % 0.5f < 0.25f )
          m_octants[ m_simulation_index ].glow.Alpha = 0;
        else
          m_octants[ m_simulation_index ].glow.Alpha = 1;
        break;
      }
    }
  }
  private void Tweener_Callback( Tweenable obj ) {
    Audio.PlaySound( SFX.BLIP, 0.005f, 0, 1.0f );
  }
  private void Simulate( float delta_time ) {
    // Time is spent in whole 1/60 s steps and any remainder stays in m_physics_frame_time, so the
    // wheel's speed does not depend on frame rate.
    m_physics_frame_time += delta_time;
    while( m_physics_frame_time > PHYSICS_FPS ) {
      // Position advances before velocity changes, so the first step after SPIN_UP leaves the
      // pointer where it was.
      m_simulation_time += PHYSICS_FPS * m_simulation_velocity;
      m_simulation_velocity += m_simulation_acceleration;
      m_simulation_velocity *= m_simulation_drag;
      m_simulation_velocity = Mathf.Clamp( m_simulation_velocity, 0, SIMULATION_MAX_VELOCITY );
      // & 7 wraps the growing position into 0–7; for example, time 13.4 gives 13 & 7 = 5.
      int index = (int)m_simulation_time & 7;
      if( m_simulation_index != index ) {
        // On leaving an octant its queued pulses and scaling are completed, then its glow fades
        // out and its score shrinks back to 1. The octant entered is lit fully and grown to 1.125
        // with a click.
        m_octants[ m_simulation_index ].glow.Tweener.CompleteAllTweens();
        m_octants[ m_simulation_index ].score.Tweener.CompleteAllTweens();
        m_octants[ m_simulation_index ].glow.Tweener
            .Using( Interpolation.smoothStep )
            .ForDuration( 0.25f )
            .FadeTo( 0 ).Tween();
        m_octants[ m_simulation_index ].score.Tweener
            .Using( Interpolation.smoothStep )
            .ForDuration( 0.25f )
            .ScaleTo( 1, 1 ).Tween();
        m_simulation_index = index;
        m_octants[ m_simulation_index ].glow.Alpha = 1;
        m_octants[ m_simulation_index ].score.ScaleX = 1.125f;
        m_octants[ m_simulation_index ].score.ScaleY = 1.125f;
        Audio.PlaySound( SFX.CARD_HIDE, 0.5f, 0, 1.0f );
      }
      // One octant spans π/4, and the −π/8 offset puts the arrow mid-octant at half-way points:
      // time 2.5 gives π·2.5/4 − π/8 = π/2, which is glow 2's angle.
      m_image_arrow.Angle = (float)Math.PI * m_simulation_time / 4 - (float)Math.PI * 0.125f;
      m_physics_frame_time -= PHYSICS_FPS;
    }
  }

  #endregion
}
