/*
 * Wraps Twitter actions behind ParentalGate. Availability comes only from a config flag, not from
 * the native plugin. Tweet stores the message and asks the gate only when available, and on
 * success logs the message; Follow opens the configured Twitter page after the gate succeeds.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace DorleRel
{
    public class Twitter
    {
        [DllImport("__Internal")]
        private static extern bool IGTwitterPlugin_isAvailable();
        [DllImport("__Internal")]
        private static extern bool IGTwitterPlugin_tweet(byte[] utf8_msg, int utf_msg_len);
        [DllImport("__Internal")]
        private static extern bool IGTwitterPlugin_follow();

        private static string m_msg;

        public static bool IsAvailable
        {
          get {
            return DorleRelConfig.DEBUG_TWITTER_AVAILABILITY;}
        }

		public static void Tweet(string msg)
        {
          // When IsAvailable is false the message is dropped and no gate is shown.
          if ( IsAvailable )
          {
            m_msg = msg;
            ParentalGate.AskForPermission(ParentalGate_Tweet);
          }
        }
    	
        private static void ParentalGate_Tweet(bool success)
        {
            if (success)
            {
                // this should never happen
                Debug.Log("Passthru twitter on non IOS device. \n" +
                          "Passing through for Tweet: \"" + m_msg + "\"");
            }
        }

		public static void Follow()
        {
            // Follow does not make the IsAvailable check that Tweet makes.
            ParentalGate.AskForPermission(ParentalGate_Follow);
        }
		
        private static void ParentalGate_Follow(bool success)
        {
            if (success)
            {
                Application.OpenURL(DorleRelConfig.TWITTER_PAGE);
            }
        }
    }
}
