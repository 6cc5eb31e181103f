/*
 * Animates a puzzle gaining pieces level by level through an FSM. STATE_INITIALISED shows the
 * previous level's pieces. Activate starts STATE_ANIMATION_PIECE, which flies in the newest piece
 * with two glows, and a timed tween then moves on to STATE_ANIMATION_UNLOCK, which opens the lock
 * when the puzzle is full. STATE_COMPLETE shows the current level. Subclasses supply the piece
 * counts and must create the root, background, lock and piece views before calling
 * InitializeState, because entering the first state already syncs them.
 */
using System;
using UnityEngine;

public abstract class PuzzleView 
{
	private const int STATE_INITIALISED = 0;
	private const int STATE_ANIMATION_PIECE = 1;
	private const int STATE_ANIMATION_UNLOCK = 2;
	private const int STATE_COMPLETE = 3;

	private FSM m_fsm;

	private int m_level;

	protected GUIView m_view_root;
	protected ImageView m_image_background;
	protected ImageView[] m_image_pieces;
	protected ImageView m_image_lock;
	protected ImageView m_image_foreground;

	protected abstract int GetNumPiecesForLevel(int level);
	protected abstract int TotalPuzzlePieces();

	public PuzzleView(int level)
	{
		m_level = level;
	}

	protected void InitializeState(bool animating)
	{
		m_fsm = new FSM();
		m_fsm.EnterStateDelegate = FSM_Enter;
		
		// A non-animating view goes straight to the finished layout, and Activate then does
		// nothing, since it acts only from STATE_INITIALISED.
		if (animating)
		{
			m_fsm.State = STATE_INITIALISED;
		}
		else
		{
			m_fsm.State = STATE_COMPLETE;
		}
	}

	private void FSM_Enter(int state)
	{
		switch (state)
		{
		case STATE_INITIALISED:
			{
				SyncViewToLevel(m_level-1);
				break;
			}

		case STATE_ANIMATION_PIECE:
			{
				// Flash awesome lines everywhere.
				int lastPieceIdx = GetNumPiecesForLevel(m_level)-1;
				
				// The newest piece is the last one counted for this level; for example, a level
				// with 3 pieces animates index 2.
				ImageView lastPiece = m_image_pieces[lastPieceIdx];
				
				for (int i=0; i<2; ++i)
				{
					ImageView glow = new ImageView();
					glow.Image = lastPiece.Image;
					glow.Origin = lastPiece.Origin;
					glow.Alpha = 0.0f;
					
					// Glow 0 starts fading in at 0.4 s and glow 1 at 0.5 s. Each reaches full
					// alpha in 0.1 s, then fades out while growing to 1.5x over 0.25 s, and
					// removes itself when done.
					glow.Tweener
							.Wait(0.4f)
							.Wait(i*0.1f)
							.ForDuration(0.1f)
							.FadeTo(1)
							.Tween()
							.Using(Interpolation.smoothStep)
							.ForDuration(0.25f)
							.FadeTo(0)
							.ScaleTo(1.5f,1.5f)
							.Tween(IGTweener_GlowComplete);
					
					m_view_root.AddSubviewBelowSubview(glow,m_image_lock);
				}
				
				lastPiece.Hidden = false;
				lastPiece.Alpha = 0;
				lastPiece.Tint = new Color(0.25f,0.25f,0.25f);
				lastPiece.Scale = new Vector2(5,5);
				// Starting at 2.5π and tweening to 2π turns the piece back a quarter turn while it
				// shrinks from 5x, brightens from dark grey and fades in over 0.5 s.
				lastPiece.Angle = (float)(2.5*Math.PI);
				
				lastPiece.Tweener 	.Using(Interpolation.smoothStep)
									.ForDuration(0.5f)
									.FieldTo(FieldID.C_RED,1)
									.FieldTo(FieldID.C_GREEN,1)
									.FieldTo(FieldID.C_BLUE,1)
									.FadeTo(1.0f)
									.ScaleTo(1,1)
									.RotateTo((float)(2.0*Math.PI))
									.Tween();


				// Complete state transitionary delay.
				m_view_root.Tweener.ForDuration(0.76f)
								   .Tween(IGTweener_CompleteAnimationPiece);

				break;
			}

		case STATE_ANIMATION_UNLOCK:
			{
				// If we just got the last one, trigger flash on the foreground image to leave the puzzle image black, and flash the lock open.
				int pieces_left = GetNumPiecesForLevel(m_level);
				int pieces_full = TotalPuzzlePieces();
				if (pieces_left == pieces_full)
				{
					if (m_image_foreground != null)
					{
						m_image_foreground.Scale = new Vector2(0.8889f,0.8889f);
						m_image_foreground.Hidden = false;
						m_image_foreground.Alpha = 0;
						
						m_image_foreground.Tweener	.Using(Interpolation.smoothStep)
													.ForDuration(2.0f)
													.ScaleTo(1f,1f)
													.FadeTo(1f)
													.Tween();
					}
					
					m_image_lock.Tweener.Using(Interpolation.lerp)
										.ForDuration(0.5f)
										.FadeTo(0)
										.ScaleTo(2.5f,2.5f)
										.Tween();

					// transit into the complete sycn
					m_view_root.Tweener.Wait(2.0f)
									   .Tween(IGTweener_CompleteAnimationUnlock);
				}
				else
				{
					// With pieces still missing there is nothing to unlock, so the state is
					// advanced at once through the same callback the 2 s wait would use.
					IGTweener_CompleteAnimationUnlock(null);
				}
				break;
			}

		case STATE_COMPLETE:
			SyncViewToLevel(m_level);
			break;
		}
	}

	public void Activate()
	{
		// Need to wait for some outside factor to change the level property.
		if (m_fsm.State == STATE_INITIALISED)
		{
			m_fsm.State = STATE_ANIMATION_PIECE;
		}
	}

	public GUIView View
	{
		get
		{ 
			return m_view_root;
		}
	}

	private void IGTweener_GlowComplete(Tweenable obj)
	{
		ImageView view_glow = (ImageView) obj;
		view_glow.RemoveFromSuperview();
	}

	private void IGTweener_CompleteAnimationPiece(Tweenable obj)
	{
		// Each tween callback advances only from its own state, so a late callback after the FSM
		// has moved on changes nothing.
		if (m_fsm.State == STATE_ANIMATION_PIECE)
		{
			m_fsm.State = STATE_ANIMATION_UNLOCK;
		}
	}
	
	private void IGTweener_CompleteAnimationUnlock(Tweenable obj)
	{
		if (m_fsm.State == STATE_ANIMATION_UNLOCK)
		{
			m_fsm.State = STATE_COMPLETE;
		}
	}

	private void SyncViewToLevel(int level)
	{
		int pieces_left = GetNumPiecesForLevel(level);
		int pieces_full = TotalPuzzlePieces();
		if (pieces_left == pieces_full)
		{
			m_image_background.Hidden = true;
			// If the puzzle has a unique foreground image, show it instead of toggling the individual pieces.
			if (m_image_foreground != null)
			{
				for (int i=0; i<pieces_full; ++i)
				{
					m_image_pieces[i].Hidden = true;
				}
				
				m_image_foreground.Hidden = false;
			}
			else
			{
				for (int i=0; i<pieces_full; ++i)
				{
					m_image_pieces[i].Hidden = false;
				}
			}

			m_image_lock.Hidden = true;
		}
		else
		{
			m_image_background.Hidden = false;
			
			// For example, with 5 pieces in total and 2 for this level, pieces 0 and 1 show and
			// pieces 2 to 4 hide, while the background and lock stay visible.
			for (int i=0; i<pieces_left; ++i)
			{
				m_image_pieces[i].Hidden = false;
			}
			
			for (int i=pieces_left; i<pieces_full; ++i)
			{
				m_image_pieces[i].Hidden = true;
			}
			
			m_image_lock.Hidden = false;
			
			if (m_image_foreground != null)
			{
				m_image_foreground.Hidden = true;
			}
		}
	}
}
