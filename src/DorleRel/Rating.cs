/*
 * Opens rating and contact links: Gift opens the store URL straight away, while ContactUs opens
 * the support mail link only after ParentalGate reports success.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace DorleRel
{
  public class Rating
  {
    [DllImport("__Internal")]
    private static extern void IGRating_initialize(bool debug);
    [DllImport("__Internal")]
    private static extern void IGRating_prompt();
    [DllImport("__Internal")]
    private static extern void IGRating_gift();

    public static void Initialize()
    {
    }

	public static void Prompt() 
    {
    }

    public static void Gift()
    {
      // Unlike ContactUs, this opens the URL without asking ParentalGate.
      Application.OpenURL(DorleRelConfig.URL_APP_FEEDING_TIME);
    }
	
	public static void ContactUs()
	{
        ParentalGate.AskForPermission(ParentalGate_Contact);
	}

    private static void ParentalGate_Contact(bool success)
    {
        if (success)
        {
            Application.OpenURL(DorleRelConfig.URL_EMAIL_CONTACT_US);
        }
    }
  }
}
