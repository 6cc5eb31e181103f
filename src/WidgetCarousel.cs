/*
 * Shows equal-sized views side by side in a strip, centres the selected one and shrinks the others
 * toward a minimum scale by their distance from centre. m_scroll_offset is the model: input and
 * tweens change it, and SyncViewsToModel, run every Update after FSM_UpdateState, moves the strip
 * and rescales items from it. A press enters DOWN, and a fast drag becomes a one-item move while a
 * slow drag moves the strip directly. Release returns to IDLE, which snaps to the nearest item.
 * Each entry to IDLE, MOVE_LEFT or MOVE_RIGHT calls the changed delegate, if set.
 */
using System;
using UnityEngine;


public class WidgetCarousel
	:	GUIView
{
	public delegate void 					DelegateCarousel				(WidgetCarousel carousel);
	/// <summary>
	/// 0.09375 s. Within this part of a press a 12-unit drag counts as a swipe; after it a swipe
	/// needs 32, and smaller drags move the strip directly.
	/// </summary>
	private const float						SWIPE_TIME						= 0.12500f * 0.75f;
	private const float						SWIPE_MAGNITUDE					= 12f;

	private const float 					SWIPE_MAGNITUDE_WHEN_DRAG		= 32.0f;
	
	private const float						TIME_TWEEN						= 0.375f;

	private		  int						m_index;
	/// <summary>
	/// Scroll position in content units; item i is centred when this equals i times
	/// m_content_width.
	/// </summary>
	private		  float						m_scroll_offset;
	private		  GUIView[]					m_content_views;
	private		  Vector2					m_min_scale;
	private		  GUIView					m_view_center;
	private		  GUIView					m_view_scroll;
	
	private		  float						m_source_x;
	private		  float						m_target_x;
	private		  float						m_tween_time;
	
	private		  FSM						m_fsm;
	private		  DelegateCarousel			m_selection_changed;
		
	private		  float						m_content_width;
	
	private const int						STATE_INIT				= 0;
	private const int						STATE_IDLE				= 1;
	private const int						STATE_DOWN				= 2;
	
	private const int						STATE_MOVE_RIGHT		= 4;
	private const int						STATE_MOVE_LEFT			= 5;
	
	public WidgetCarousel(int selection, GUIView[] content, Vector2 minScale)
	{
		if (content == null)
		{
			throw new Exception("Given content can not be null");
		}
		if (content.Length == 0)
		{
			throw new Exception("Given content can not be empty.");
		}
		
		// Every item must match the first one's size, because positioning and snapping assume one
		// fixed item width.
		float width			= content[0].Width;
		float height		= content[0].Height;
		for (int i = 1; i < content.Length; ++i)
		{
			if (content[i].Width != width || content[i].Height != height)
			{
				throw new Exception("All contents must be the same size to be used in a carousel");
			}
		}
		
		m_index				= selection;
		m_target_x			= 0.0f;
		m_content_views		= content;
		m_min_scale			= minScale;
		m_content_width		= content[0].Width;
		// Starts scrolled so the given selection is centred; the index is used as given here, and
		// entering IDLE is what clamps it.
		m_scroll_offset		= m_index * m_content_width;
		m_view_center		= new GUIView();
		m_view_scroll		= new GUIView();
		
		// Places each item at the running sum of the widths before it.
		float x				= 0.0f;
		foreach (GUIView contentItem in content)
		{
			contentItem.X	= x;
			m_view_scroll.AddSubview(contentItem);
			x += contentItem.Width;
		}
		m_view_center.AddSubview(m_view_scroll);
		
		AddSubview(m_view_center);

		m_fsm 					= new FSM();
		m_fsm.EnterStateDelegate 	= FSM_EnterState;
		m_fsm.State				= STATE_IDLE;


	}

	public int SelectionIndex
	{
		get
		{
			return m_index;
		}
		
		set
		{
			// Jumps straight to the clamped index, so 7 with three items becomes 2, then re-enters
			// IDLE so the strip eases there.
			m_index				= Mathf.Clamp(value, 0, m_content_views.Length - 1);
			m_scroll_offset		= m_index * m_content_width;
			m_fsm.State			= STATE_IDLE;
		}
	}
	
	public GUIView SelectedView
	{
		get
		{
			return m_content_views[m_index];
		}
	}
	
	public WidgetCarousel.DelegateCarousel ChangedDelegate
	{
		get
		{
			return m_selection_changed;	
		}
		
		set
		{
			m_selection_changed		= value;	
		}	
	}
	
	// --
	// Private Interface
	// --
	private void FSM_EnterState(int state)
	{
		switch(state)
		{
		case STATE_INIT:
		{
			SyncViewsToModel();
			m_fsm.State		= STATE_IDLE;
			break;
		}
		
		// Snaps to the nearest item: offset 250 with width 200 gives 1.25 + 0.5, truncated to 1,
		// and offset 310 gives 2. A negative offset truncates toward zero, and the clamp keeps the
		// index in range. The strip then eases there over TIME_TWEEN.
		case STATE_IDLE:
		{
			m_index			= (int)((m_scroll_offset / m_content_width) + 0.5f);	/* give ourselves a little bit of space to round up to the next one */
			m_index			= Mathf.Clamp(m_index, 0, m_content_views.Length - 1);

			m_source_x		= m_scroll_offset;
			m_target_x		= m_content_width * m_index;
			m_tween_time	= TIME_TWEEN;
			
			if (m_selection_changed != null)
				m_selection_changed(this);
		
			break;
		}
		
		case STATE_MOVE_LEFT:
		{
			--m_index;
			
			// Already on the first item: pushes the offset an eighth of a width past the start, 25
			// for width 200, so the tween bounces back.
			if (m_index < 0)
			{
				m_scroll_offset -= m_content_width * 0.125f;
			}
			
			m_index			= Mathf.Clamp(m_index, 0, m_content_views.Length - 1);

			m_source_x		= m_scroll_offset;
			m_target_x		= m_content_width * m_index;
			// 0.5 s, a third longer than the idle snap.
			m_tween_time	= TIME_TWEEN * 4.0f / 3.0f;
			
			if (m_selection_changed != null)
				m_selection_changed(this);
			
			break;
		}
		
		case STATE_MOVE_RIGHT:
		{
			++m_index;
			
			// Past the last item: the same eighth-width overshoot on the right.
			if (m_index >= m_content_views.Length)
			{
				m_scroll_offset += m_content_width * 0.125f;
			}
			
			m_index			= Mathf.Clamp(m_index, 0, m_content_views.Length - 1);

			m_source_x		= m_scroll_offset;
			m_target_x		= m_content_width * m_index;
			m_tween_time	= TIME_TWEEN * 4.0f / 3.0f;
			
			if (m_selection_changed != null)
				m_selection_changed(this);
			
			break;
		}
		
		case STATE_DOWN:
		{
			break;
		}
		
		}
		
	}
	
	private void FSM_UpdateState(int state)
	{
		// Progress of the current tween from 0 to 1; DOWN has no case, so only dragging moves the
		// offset then.
		float t 		= Mathf.Clamp01(m_fsm.StateTime / m_tween_time );
		
		switch (state)
		{
			
			case STATE_MOVE_RIGHT:
			case STATE_MOVE_LEFT:
			{
				m_scroll_offset			= Interpolation.easeOutQuart(m_source_x, m_target_x, t);
				break;
			}
			
			case STATE_IDLE:
			{
				m_scroll_offset			= Interpolation.smoothStep(m_source_x, m_target_x, t );
				break;
			}
		}
		
	}
	
	protected override void Update()
	{
		FSM_UpdateState(m_fsm.State);
		SyncViewsToModel();
		
	}
	
	protected override void FrameChanged()
	{
		// Centres one item's width in the carousel: width 320 with 200-wide items gives X 60.
		m_view_center.X		= (Width - m_content_width) * 0.5f;
	}
	
	public override void MouseDown(GUIEvent state)
	{
		m_fsm.State				= STATE_DOWN;
	}
	
	public override void MouseUp(GUIEvent state)
	{
		// After a swipe the move state keeps running; only a press that never swiped snaps back
		// through IDLE.
		if ( m_fsm.State == STATE_DOWN )
			m_fsm.State				= STATE_IDLE;
	}

	public override void MouseExit(GUIEvent state)
	{
		/* when the user drags out of our carousel, don't keep the scroll position moving around. */
		if (m_fsm.State == STATE_DOWN)
			m_fsm.State				= STATE_IDLE;
	}
	
	public override void MouseDragged(GUIEvent state)
	{
		if (m_fsm.State == STATE_DOWN)
		{
			float						delta_x					= state.MouseDelta.x;
			float						swipe_magnitude			= SWIPE_MAGNITUDE;
			
			if (m_fsm.StateTime >= SWIPE_TIME)
			{
				swipe_magnitude		= SWIPE_MAGNITUDE_WHEN_DRAG;
			}
			
			/* if the mouse has moved over a threshold, decide which state to go into */
			if (Mathf.Abs(delta_x) > swipe_magnitude)
			{
				// A drag to the right shows the previous item, a drag to the left the next.
				if (delta_x > 0.0f)
				{
					m_fsm.State			= STATE_MOVE_LEFT;
				}
				else
				{
					m_fsm.State			= STATE_MOVE_RIGHT;
				}
			}
			else if (m_fsm.StateTime >= SWIPE_TIME)
			{
				// After SWIPE_TIME, smaller drags move the strip against the mouse. Beyond either
				// end the movement shrinks by the overshoot as a share of Width: 80 past the end
				// of a 320-wide carousel keeps 75%. Before SWIPE_TIME such drags are ignored.
				float					left					= 0;
				float					right					= (m_content_views.Length - 1) * m_content_width;
			
				float					total_move				= -state.MouseDelta.x;
				float					tweener_scale			= 1.0f;
			
				if (m_scroll_offset < left)
				{
					tweener_scale							= 1.0f - (Mathf.Abs(m_scroll_offset - left) / Width);
				}
				else if (m_scroll_offset > right)
				{
					tweener_scale							= 1.0f - (Mathf.Abs(m_scroll_offset - right) / Width);
				}
				total_move									*= tweener_scale;
			
				m_scroll_offset								+= total_move;
			}
		}
	}
	
	private void SyncViewsToModel()
	{
		m_view_scroll.X			= -m_scroll_offset;
		
		foreach (GUIView view_item in m_content_views)
		{
			// Distance from centre in item widths, capped at 1. Scale falls linearly from 1 to
			// m_min_scale, so with 0.8 a half-width offset gives 0.9.
			float delta			= Mathf.Clamp01(Mathf.Abs(-m_view_scroll.X - view_item.X) / m_content_width);
			
			view_item.ScaleX	= ( ( 1.0f - m_min_scale.x ) * ( 1.0f - delta ) + m_min_scale.x );
			view_item.ScaleY	= ( ( 1.0f - m_min_scale.y ) * ( 1.0f - delta ) + m_min_scale.y );
		}
	}
}
