/*
 * Routes Facebook actions through ParentalGate: postToWall keeps its name and caption in static
 * fields before asking, and Like opens the configured page only when the gate reports success.
 */
using System.Runtime.InteropServices;

using UnityEngine;

namespace DorleRel
{
	public class Facebook
	{
		[DllImport("__Internal")] private static extern bool IGFacebookPlugin_postToWall(byte[] utf8_name, int utf8_name_len,
                                                                                        byte[] utf8_caption, int utf8_caption_len);

        private static string m_name;
        private static string m_caption;

        public static void postToWall(string name, string caption)
        {
            // Each call replaces the name and caption kept by any earlier call.
            m_name = name;
            m_caption = caption;

            ParentalGate.AskForPermission(ParentalGate_Post);
        }

        private static void ParentalGate_Post(bool success)
        {
        }

		public static void Like()
        {
            ParentalGate.AskForPermission(ParentalGate_Like);
		}

        private static void ParentalGate_Like(bool success)
        {
            if (success)
            {
                Application.OpenURL(DorleRelConfig.FACEBOOK_APP_PAGE);
            }
        }
	}
}
