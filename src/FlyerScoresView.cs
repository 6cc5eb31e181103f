/*
 * Builds the scores card. The left panel lists the player's top five high scores. The right side
 * shows friend scores when friends are playing, or an invite button and a tip otherwise. Each
 * score row is a HighScoreView or FriendScoreView kept in an array and placed 40 pixels below the
 * previous one. When the card reaches IDLE, every built row is activated and a timer decides
 * whether to play the score-beat sound.
 */
using UnityEngine;
using System.Text;
using DorleRel;
using DorleRel.IGResponse;

public class FlyerScoresView : FlyerView
{
	//
	//	CONSTANTS
	//
	public const int TOTAL_SCORES = 5;
	public const int HEADING_HEIGHT = 30;
	
	/// <summary>
	/// Both panels start at this y and are 200 high, room for five 38-pixel rows at a 40-pixel
	/// pitch (the last row ends at 160 + 38 = 198).
	/// </summary>
	public const float PANEL_Y = 94f;
	
	public const float PANEL_WIDTH = 126f;
	public const float PANEL_HEIGHT = 200f;
	
	public const float PANEL_X_LEFT = 5f;
	public const float PANEL_X_RIGHT = 132f;
	
	//
	//	DATA
	//
	
	private LabelView m_player_heading;
	private LabelView m_friend_heading;
	
	private GUIView m_personal;
	private GUIView m_friends;
	
	private HighScoreView[] m_high_scores;
	private FriendScoreView[] m_friend_scores;
	
	//
	//	CONSTRUCTORS
	//
	public FlyerScoresView() : this(Const.VECTOR_ZERO) {}
	
	public FlyerScoresView(Vector2 offset): base(FlyerType.SCORES, offset) {
		
		m_player_heading = new LabelView(new Rect(0f,CONTENT_Y, 131f,HEADING_HEIGHT), "High Scores");
		m_player_heading.TextAnchor	= GUIAnchor.Middle;
		m_player_heading.Font		= GUIFont.Load("font.helvetica_stroked_40pt");
		m_player_heading.LineBreakMode	= GUILineBreakMode.Clip;
		m_player_heading.TextColor	= Colours.MENU_WHITE;
		AddSubview(m_player_heading);
		
		m_personal = new GUIView(
			new Rect(PANEL_X_LEFT, PANEL_Y, PANEL_WIDTH, PANEL_HEIGHT)
		);
		
		m_high_scores = new HighScoreView[TOTAL_SCORES+1];
		for (int i = 0; i < TOTAL_SCORES; ++i) {
			// Reads FTModel.Player.highScores[0..4], so that array must hold at least five
			// entries; a null entry leaves an empty gap at its row.
			HighScoreModel score = FTModel.Player.highScores[i];
			if (score != null) {
				bool glow = false;
				// A row glows only if the player beat a high score this time and its value equals
				// the level score; several rows with that same value all glow.
				if (FTModel.Player.score.m_high_score_times > 0 && score.m_score == FTModel.Player.score.m_level_score) {
					glow = true;
				}
				
				// Rows stack at y = i*38 + i*2, so they are 40 pixels apart; row 2 sits at y = 80.
				m_high_scores[i] = new HighScoreView(new Vector2(6,(i*38)+(i*2)),
					i,
					glow,
					score.m_animal,
					score.m_badge,
					score.m_level,
					score.m_name,
					score.m_score
				);
				m_personal.AddSubview(m_high_scores[i]);
			}
		}
		if (m_high_scores[5] != null) {
			m_high_scores[5].Hidden = true;
		}
		AddSubview(m_personal);
		
		// FRIEND IMAGES
		if (WelsaVo.HasFriends()) {
			// When WelsaVo reports friends, the stored friend scores are replaced by the resolved
			// leaderboard before HasFriendsPlaying chooses which right-hand layout to build.
			HighScoreModel[] ls = WelsaVo.ResolveFriendLeaderboard(FTModel.Player.friendScores);
			FTModel.Player.friendScores = ls;
		}
		
		if (FTModel.HasFriendsPlaying(FTModel.Player)) {
			m_friend_heading = new LabelView(new Rect(WIDTH/2f,CONTENT_Y, 131f,HEADING_HEIGHT), "Friend Scores");
			m_friend_heading.TextAnchor	= GUIAnchor.Middle;
			m_friend_heading.Font		= GUIFont.Load("font.helvetica_stroked_40pt");
			m_friend_heading.LineBreakMode	= GUILineBreakMode.Clip;
			m_friend_heading.TextColor	= Colours.MENU_WHITE;
			AddSubview(m_friend_heading);
			
			m_friends = new GUIView(
				new Rect(PANEL_X_RIGHT, PANEL_Y, PANEL_WIDTH, PANEL_HEIGHT)
			);
			
			// SCORES
			m_friend_scores = new FriendScoreView[TOTAL_SCORES+1];
			// Reads friendScores[0..5], so that array must hold at least six entries. A sixth row,
			// if present, is built but hidden below, leaving at most five visible.
			for (int i = 0; i < 6; ++i) {
				HighScoreModel score = FTModel.Player.friendScores[i];
				if (score != null) {
					bool glow = false;
					// Same glow rule as the player rows, but gated on friend-score beats.
					if (FTModel.Player.score.m_friend_score_times > 0 && score.m_score == FTModel.Player.score.m_level_score) {
						glow = true;
					}
					
					m_friend_scores[i] = new FriendScoreView(new Vector2(6,(i*38)+(i*2)),
						i,glow,FTModel.Player.friendScores[i]
					);
					m_friends.AddSubview(m_friend_scores[i]);
				}
			}
			if (m_friend_scores[5] != null) {
				m_friend_scores[5].Hidden = true;
			}
			AddSubview(m_friends);
		}
		else {
			// These views are locals; only the button's delegate links back to this card.
			LabelView m_friend_desc = null;
			ButtonView m_gift_button = null;
			LabelView m_gift_desc = null;
			
			m_friend_desc = new LabelView();
			m_friend_desc.Frame = new Rect(PANEL_X_RIGHT, CONTENT_Y, PANEL_WIDTH, HEADING_HEIGHT);
			m_friend_desc.Text = "Friend Invite";
			m_friend_desc.TextAnchor = GUIAnchor.Middle;
			m_friend_desc.Font		= GUIFont.Load("font.helvetica_stroked_40pt");
			m_friend_desc.LineBreakMode	= GUILineBreakMode.Clip;
			m_friend_desc.TextColor	= Colours.MENU_WHITE;
			AddSubview(m_friend_desc);
			
			GUIImage bg = GUIImage.Load("image.button_play_with_friends_idle");
			m_gift_button = new ButtonView();
			// Centred across the right panel and placed a quarter of the way down its spare
			// height. For example, a 100-by-40 image lands at x = 132 + 13 = 145, y = 94 + 40 =
			// 134.
			m_gift_button.Frame = new Rect(PANEL_X_RIGHT+(PANEL_WIDTH-bg.Width)/2f, PANEL_Y+(PANEL_HEIGHT-bg.Height)/4f, bg.Width, bg.Height);
			m_gift_button.UpImage = bg;
			m_gift_button.DownImage = GUIImage.Load("image.button_play_with_friends_down");
			m_gift_button.HoverImage = bg;
			
			m_gift_button.PressedDelegate = GUIButton_InviteFriendPressed;
			
			AddSubview(m_gift_button);
			
			m_gift_desc = new LabelView();
			m_gift_desc.Frame = new Rect(PANEL_X_RIGHT, 264f, PANEL_WIDTH, 25f);
			m_gift_desc.Font = GUIFont.Load("font.helvetica_naked_32pt", 32);
			m_gift_desc.Text = "Tip: beating friends' scores earns bonuses!";
			m_gift_desc.TextColor = Util.GetColour(0x4d2714);
			m_gift_desc.TextAnchor = GUIAnchor.TopCenter;
			m_gift_desc.LineBreakMode = GUILineBreakMode.WordWrap;
			AddSubview(m_gift_desc);
		}
	}
	
	
	private void GUIButton_GiftPressed(ButtonView button) {
		Rating.Gift();
	}
	
	private void GUIButton_InviteFriendPressed(ButtonView button) {
		WelsaVo.AddFriend();
	}
	
	//
	//	TSM
	//
	
	public override void StateChanged(BaseState state) {
		// Rows are activated only on IDLE, after the slide-in. The friend array is null when the
		// invite layout was built, hence its check.
		switch(state) {
			case BaseState.SETUP:
				break;
			case BaseState.ENTERING:
				break;
			case BaseState.IDLE:
				// Activate High Scores
				{
					for (int i = 0; i < m_high_scores.Length; ++i) {
						if (m_high_scores[i] != null) {
							m_high_scores[i].Activate();
						}
					}
				}
				// Activate Friend Scores
				if (m_friend_scores != null) {
					for (int i = 0; i < m_friend_scores.Length; ++i) {
						if (m_friend_scores[i] != null) {
							m_friend_scores[i].Activate();
						}
					}
				}
				//Play a sound to indicate that the highlighted scored was great
				{
					// The timer gets a zero delay; Timer_BeatScoreSFX decides whether a sound
					// plays when it fires.
					Timer beat_sfx_timer = new Timer(Timer_BeatScoreSFX,0f,false);
					beat_sfx_timer.Start();
				}
				break;
			case BaseState.EXITING:
				break;
			case BaseState.GONE:
				break;
		}
	}
	
	protected override void SkipCalled() {
		
	}
	
	private void Timer_BeatScoreSFX() {
		// Plays only when not skipping and when the player beat a high score or a friend's score
		// at least once.
		if (!m_skipping) {
			if (FTModel.Player.score.m_high_score_times > 0 || FTModel.Player.score.m_friend_score_times > 0) {
				Audio.PlaySound(SFX.SCORE_BEAT);
			}
		}
	}
	
	//
	//	MISC
	//
	
	public override void Print() {
		Debug.Log(ToString());
	}
	
	public void PrintHighScores() {
		Debug.Log("Printing High Score Views");
		for (int i = 0; i < m_high_scores.Length; ++i) {
			if (m_high_scores[i] != null) {
				Debug.Log((i+1)+"). "+m_high_scores[i].ToString());
			}
		}
	}
	public void PrintFriendScores() {
		Debug.Log("Printing Friend Score Views");
		// Returns early when the invite layout was built and no friend rows exist.
		if (m_friend_scores == null) {
			return;
		}
		for (int i = 0; i < m_friend_scores.Length; ++i) {
			if (m_friend_scores[i] != null) {
				Debug.Log((i+1)+"). "+m_friend_scores[i].ToString());
			}
		}
	}
	
	public override string ToString() {
		StringBuilder buff = new StringBuilder();
		buff.Append(base.ToString());
		
		return buff.ToString();
	}
	
}
