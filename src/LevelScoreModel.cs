using System.Text;
using DorleRel;
using UnityEngine;

// == Level Score ==
public class LevelScoreModel
{
	///////////////////////////////////////////////////////////
	// Constants
	public const int BEAT_GLOBAL_AVERAGE = 5000;
	public const int BEAT_HIGH_SCORE = 2000;
	public const int BEAT_FRIEND_SCORE = 4000;
	
	///////////////////////////////////////////////////////////
	// Data
	public int m_level_score;
	public int m_level_score_times;
	public int m_global_score;
	public int m_global_score_times;
	public int m_high_score;
	public int m_high_score_times;
	public int m_friend_score;
	public int m_friend_score_times;
	public int m_goals_score;
	public int m_goals_score_times;
	public int m_bonus_score;
	public int m_bonus_score_times;
	
	///////////////////////////////////////////////////////////
	// Constructors
	
	public LevelScoreModel ()
	{
		Reset ();
	}
	
	///////////////////////////////////////////////////////////
	// Interface
	
	public void Reset ()
	{
		m_level_score = 0;
		m_level_score_times = 0;
		m_global_score = 0;
		m_global_score_times = 0;
		m_high_score = 0;
		m_high_score_times = 0;
		m_friend_score = 0;
		m_friend_score_times = 0;
		m_goals_score = 0;
		m_goals_score_times = 0;
		m_bonus_score = 0;
		m_bonus_score_times = 0;
	}
	
	/// <summary>
	/// Records the level result, then ranks it in the local top-five list and the friends' list.
	/// Each list awards points for every occupied slot from the insertion point down.
	/// </summary>
	public void UpdateScores (int amount)
	{
		m_level_score = amount;
		m_level_score_times = 1;
		
		// A zero score is neither reported nor ranked, so the high and friend rewards keep their
		// reset values.
		if (amount == 0)
		{
			return;
		}
		
		// 2.4.0b: Report score to leaderboard
		WelsaVo.ReportScore (amount);
		
		// high scores
		int count = 5;

		// This is the player's own array, not a copy, so the inserts and shifts below change the
		// stored high scores directly.
		HighScoreModel[] temp_high_scores = FTModel.Player.highScores;
		
		for (int idx = 0; idx != count; ++idx)
		{
			// treat empty list spots as last scores (level 0, no name, etc)
			if (temp_high_scores [idx] == null)
			{
				// match on empty list postion, save the score
				temp_high_scores [idx] = new HighScoreModel (FTModel.Player);
				temp_high_scores [idx].EncodeFullScore (m_level_score, FTModel.Player.level, FTModel.Player.badge, FTModel.Player.animal);			
				
				// reward is for one new, regardless of list position
				m_high_score = BEAT_HIGH_SCORE;
				m_high_score_times = 1;							
				break;
			} else if (m_level_score > temp_high_scores [idx].m_score)
			{
				// move every thing out one slot
				for (int j = count; j > idx; --j)
				{
					// The shift writes slots up to index count, so the array needs at least count
					// + 1 slots.
					if (temp_high_scores [(j -1)] != null)	// prevent blanks from moving up
					{
						temp_high_scores [j] = temp_high_scores [(j -1)];
					}
				}
				// match on a greater match, save the score
				temp_high_scores [idx] = new HighScoreModel (FTModel.Player);
				temp_high_scores [idx].EncodeFullScore (m_level_score, FTModel.Player.level, FTModel.Player.badge, FTModel.Player.animal);			
				
				// count the number of new scores
				for (int jdx = idx; jdx != count; ++jdx)
				{
					// The new entry counts itself: inserting at slot 2 of a full list counts slots
					// 2, 3 and 4, giving 3 x 2000 = 6000.
					if (temp_high_scores [jdx] != null)
					{
						// This adds to any earlier value, and only Reset clears it.
						m_high_score += BEAT_HIGH_SCORE;
						m_high_score_times ++;
					}
				}
				break;
			}
		}
		
			// friend scores
			if (WelsaVo.HasFriends())
			{
				HighScoreModel[] temp_friend_scores = WelsaVo.ResolveFriendLeaderboard (FTModel.Player.friendScores);
				
				// The list is stored back before editing, so the changes below also land in the
				// player's friend list.
				FTModel.Player.friendScores = temp_friend_scores;
				
				// check whether the local player already has a ranking entry
				bool it_exists = false;
				// Scans all five slots. One match by user id switches the logic below to updating
				// only that entry.
				for (int idx = 0; idx != count; ++idx)
				{
					if (temp_friend_scores [idx] != null && 
						temp_friend_scores [idx].m_id == FTModel.Player.userId)
					{
						it_exists = true;
					}
				}
				
				for (int idx = 0; idx != count; ++idx)
				{
					// Without an existing entry, the score takes the first blank slot or the first
					// slot it beats, as in the high-score list.
					if (!it_exists  && 
						temp_friend_scores [idx] == null) 
					{
						temp_friend_scores [idx] = new HighScoreModel (FTModel.Player);
						temp_friend_scores [idx].EncodeFullScore (m_level_score, FTModel.Player.level, FTModel.Player.badge, FTModel.Player.animal);	
						
						m_friend_score = BEAT_FRIEND_SCORE;
						m_friend_score_times = 1;
						break;
					} else if (!it_exists && 
						temp_friend_scores [idx] != null && m_level_score > temp_friend_scores [idx].m_score) 
					{
						// move every thing out one slot
						for (int j = count; j > idx; --j)
						{
							if (temp_friend_scores [(j -1)] != null)	// prevent blanks from moving up
							{
								temp_friend_scores [j] = temp_friend_scores [(j -1)];
							}
						}
						// match on a greater match, save the score
						temp_friend_scores [idx] = new HighScoreModel (FTModel.Player);
						temp_friend_scores [idx].EncodeFullScore (m_level_score, FTModel.Player.level, FTModel.Player.badge, FTModel.Player.animal);			
						
						// count the number of new scores
						for (int jdx = idx; jdx != count; ++jdx)
						{
							if (temp_friend_scores [jdx] != null)
							{
								m_friend_score += BEAT_FRIEND_SCORE;
								m_friend_score_times ++;
							}
						}
						break;
					} else if (it_exists
						&& temp_friend_scores [idx] != null && m_level_score > temp_friend_scores [idx].m_score
						&& temp_friend_scores [idx].m_name == FTModel.Player.name) // cehck the name with the believed score
					{
						// byass the array sorting, since you only compare to yourself.
						// 2.4.2: modified to make sure player name = score name
						
						// match on a greater match, save the score
						temp_friend_scores [idx] = new HighScoreModel (FTModel.Player);
						// With an existing entry there is no shift: the first beaten slot with the
						// player's name is overwritten in place. If no slot is beaten, nothing
						// changes.
						temp_friend_scores [idx].EncodeFullScore (m_level_score, FTModel.Player.level, FTModel.Player.badge, FTModel.Player.animal);			
						
						// count the number of new scores
						for (int jdx = idx; jdx != count; ++jdx)
						{
							if (temp_friend_scores [jdx] != null)
							{
								m_friend_score += BEAT_FRIEND_SCORE;
								m_friend_score_times ++;
							}
						}
						break;
					}
				}
			}
	}
	
	/// <summary>
	/// Totals accumulate across calls until Reset. The times counter counts calls, including calls
	/// with zero amounts.
	/// </summary>
	public void AddGoalScore (int amount)
	{
		m_goals_score += amount;
		m_goals_score_times ++;
	}
	
	public void AddBonusScore (int amount)
	{
		m_bonus_score += amount;
		m_bonus_score_times ++;
	}
	
	public void Print ()
	{
		Debug.Log (ToString ());	
	}
	
	public override string ToString ()
	{		
		// print big string
		StringBuilder text = new StringBuilder ();
		// Gives output like "LevelScoreModel, Level: 1200x1, Global: 0x0, ...", where each part is
		// total x times.
		text.Append (GetType ().ToString ());
		
		
		text.Append (", Level: ");
		text.Append (m_level_score);
		text.Append ("x");
		text.Append (m_level_score_times);
		
		text.Append (", Global: ");
		text.Append (m_global_score);
		text.Append ("x");
		text.Append (m_global_score_times);
		
		text.Append (", Highs: ");
		text.Append (m_high_score);
		text.Append ("x");
		text.Append (m_high_score_times);
		
		text.Append (", Friends: ");
		text.Append (m_friend_score);
		text.Append ("x");
		text.Append (m_friend_score_times);
		
		text.Append (", Goals: ");
		text.Append (m_goals_score);
		text.Append ("x");
		text.Append (m_goals_score_times);
		
		text.Append (", Bonus: ");
		text.Append (m_bonus_score);
		text.Append ("x");
		text.Append (m_bonus_score_times);
		
		return text.ToString ();
	}
}
