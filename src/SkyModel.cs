/*
 * Keeps static text and flags for social sharing prompts. Init must run first, or the header and
 * message stay null; it picks a random header, chooses a message from the player's latest results
 * and marks both Twitter and Facebook as new. The other methods only read or clear that state.
 */
using System;
using UnityEngine;

public class SkyModel {

	
	private static string s_social_header;
	private static string s_social_message;
	
	private static bool	s_is_twitter_new;
	private static bool	s_is_facebook_new;




	public SkyModel() {}
	
	
	public static void Init() {
		int ran;

		// Integer Range excludes its upper bound, so ran is 0 to 4 and one header is always
		// chosen.
		ran = UnityEngine.Random.Range(0,5);
		
		if (ran==0){
			s_social_header = "Sharing is Caring";
		}else if (ran==1){
			s_social_header = "It's always EAT o'clock in Feeding Time!";
		}else if (ran==2){
			s_social_header = "There's always room for seconds in Feeding Time!";
		}else if (ran==3){
			s_social_header = "Your animal friends will never go hungry again in Feeding Time!";
		}else if (ran==4){
			s_social_header = "Prep your palate for Feeding Time!";
		}
		
		s_is_twitter_new = true;
		s_is_facebook_new = true;
		
		s_social_message = "I just started playing #FeedingTime!";
		
		// The first matching case wins, from most to least notable; if none match, the starting
		// message set above is kept.
		if (FTModel.Player.score.m_friend_score_times > 0 && FTModel.Player.score.m_friend_score_times == FTModel.Player.GetFriendScoreEntries()) 
			s_social_message = "I beat all my friends' high scores in #FeedingTime! I am clearly superior to them in all categories, including looks!";
		else
		if (FTModel.Player.score.m_high_score_times > 0 && FTModel.Player.score.m_high_score_times == FTModel.Player.GetHighScoreEntries()) 
			s_social_message = "I beat my all-time high score in #FeedingTime! Could this be the best day ever?!?";
		else
		if (FTModel.Player.score.m_goals_score_times > 0 && FTModel.Player.totalGoalsCompleted % 5 == 0) 
			s_social_message = "I just completed my " + FTModel.Player.totalGoalsCompleted + "th achievement in #FeedingTime! Soon all the animals will be fed!";
		else
		if (FTModel.Player.HasFriendsPlaying() && FTModel.Player.score.m_friend_score_times > 0) 
			s_social_message = "I beat some of my friends' scores in #FeedingTime! Soon I will have the top spot!";
		else
		if (FTModel.Player.score.m_high_score_times > 0) 
			s_social_message = "I got a new high score in #FeedingTime! I'm sure all the virtual animals are thankful for my hard work... right?";
		else
		if (FTModel.Player.totalLevelsPlayed > 1) {
			s_social_message = "I've played " + FTModel.Player.totalLevelsPlayed + " matches in #FeedingTime and I can't stop!";
			// Only this routine message clears both flags, so it is not offered as new.
			s_is_twitter_new = false;
			s_is_facebook_new = false;
		}
	}
	
	public static string GetSocialHeader()
	{
		return s_social_header;
	}
	
	public static string GetSocialMessage()
	{
		return s_social_message;
	}
	
	public static bool AnySocialNew()
	{
		// True while either network has not been marked used since the last Init.
		return s_is_twitter_new || s_is_facebook_new;
	}
	
	public static bool IsTwitterNew()
	{
		return s_is_twitter_new;
	}
		
	public static void MarkTwitterUsed()
	{
		s_is_twitter_new = false;
	}
	
	public static bool IsFacebookNew()
	{
		return s_is_facebook_new;
	}
	
	public static void MarkFacebookUsed()
	{
		s_is_facebook_new = false;
	}
}
