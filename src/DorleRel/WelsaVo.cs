/*
 * Provides player-service calls for the game. AddFriend asks ParentalGate, GetProfileImage returns
 * the same placeholder for any id, and ResolveFriendLeaderboard merges the player's best score
 * into a five-slot friend table. ShouldPromptAuthenticate is saved and restored by V1Serializer.
 */
using UnityEngine;

namespace DorleRel
{
	public class WelsaVo
	{
		
		public static bool ShouldPromptAuthenticate = true;
		
		public static void AwardAchievement(string achievement_id)
		{
		}
		
		private static bool s_has_friends = false;
		public static bool HasFriends()
		{
			return s_has_friends;
		}
		
		/// <summary>
		/// Expects at least five slots with the highest score at index 0. Scanning from index 4
		/// toward 0, it takes the first entry whose id is empty, as the new entry below has, raises
		/// it to the player's best and swaps it toward index 0 past lower scores. Example:
		/// [900,500,300,you 200,100] with best 600 becomes [900,600,500,300,100].
		/// </summary>
		public static HighScoreModel[] ResolveFriendLeaderboard(HighScoreModel[] friendScores)
		{
		  HighScoreModel currentHighScore = null;
		  int myHighScore = FTModel.Player.highestScore;
		  Debug.Log("High score: " + myHighScore);
		  
		  for ( int i = 4 ; i >= 0 ; i-- )
		  {
		    HighScoreModel entry = friendScores[i];
		    
		    if ( currentHighScore == null )
		    {
		      if ( entry != null && entry.m_id == "" )
		      {
		        currentHighScore = entry;
		        if ( currentHighScore.m_score < myHighScore )
		        {
		          currentHighScore.m_score = myHighScore;
		        }
		      }
		    } else {		    
		      if ( entry != null && currentHighScore.m_score > entry.m_score)
		      {
		        friendScores[i+1] = entry;
		        friendScores[i] = currentHighScore;
		      }
		    }
		  }
		  
		  // With no matching entry, a new one is placed where it beats a lower score or fills an
		  // empty slot, and whatever was in index 4 falls off.
		  if ( currentHighScore == null )
		  {
		    int level = 0;
		    int badge = (int)BadgeType.NONE;
		    int animal = (int)AnimalType.NONE;
		    HighScoreModel myEntry = new HighScoreModel("", FTModel.Player.name);		    
		    myEntry.EncodeFullScore(myHighScore, level, (BadgeType)badge, (AnimalType)animal);

   		   	for ( int i = 4 ; i >= 0 ; i-- )
		    {
		      HighScoreModel entry = friendScores[i];
		      
		      if ( entry == null || myHighScore > entry.m_score)
		      {
		        if ( i < 4)
		        {
		          friendScores[i+1] = entry;
		        }
		        friendScores[i] = myEntry;
		      }
		    }
		  }
		  return friendScores;
		}
		
		public static void AddFriend()
		{
	        ParentalGate.AskForPermission(ParentalGate_Invite);
		}

        private static void ParentalGate_Invite(bool success)
        {
        }

        public static void ReportScore(int score)
        {
        }
		
		public static void Authenticate()
		{
		}

		public static GUIImage GetProfileImage(string id)
		{
			return GUIImage.Load("image.profile_placeholder");
		}
	}
}
