/*
 * Holds the static settings the DorleRel wrappers read: the Facebook and Twitter pages they open,
 * the store and mail links used by Rating, a leaderboard id and achievement code, and the flag
 * that alone decides Twitter.IsAvailable.
 */
using UnityEngine;

namespace DorleRel
{
	public class DorleRelConfig
	{
		public static bool DEBUG_TWITTER_AVAILABILITY = false;
	
		//
		// Facebook
		//
		public static string FACEBOOK_APP_PAGE = "https://www.facebook.com/FACEBOOK_PAGE_ID";
		
		//
		// Twitter
		//
		public static string TWITTER_PAGE = "http://www.twitter.com/ExampleStudio";
		
		//
		// Leaderboard and achievement codes
		//
		public static string HIGH_SCORE_LEADERBOARD_ID = "IG_FT_Leaderboard0";
        public static string BOUGHT_THE_GAME_ACHIEVEMENT = "XX";

		//
		// Ratings
		//
		public static bool RATINGS_DEBUG = true;
		public static string URL_APP_FEEDING_TIME = "itms-apps://itunes.apple.com/app/APP_STORE_ID";
		public static string URL_EMAIL_CONTACT_US = "mailto:"+"ftsupport"+"%40"+"studio.example"+
													"?subject="+"I%27ve%20got%20a%20question%20about%20Feeding%20Time!";
	  }
}
