/*
 * Chooses the target platform, either by the override name or by the screen size, and throws if
 * none matches. It then sets a scale factor from the platform's asset pack: Low gives 1, Mid gives
 * 2, and High leaves SCALE unchanged. The logical WIDTH and HEIGHT are the platform size divided
 * by SCALE, and are passed to Const.Init for the rest of the game.
 */
using System;
using UnityEngine;


public class FTRuntime {
	public static string PLATFORM_OVERRIDE;

	public static int WIDTH;
	public static int HEIGHT;
	public static float SCALE = 1;
	public static bool IS_IPHONE;
	public static string ASSET_PACK;

	public FTRuntime () {
	}

	public static void Init(int screen_w, int screen_h) {
		Platform platform;

		if (PLATFORM_OVERRIDE == null)
			platform = PlatformDB.GetPlatformForScreen(screen_w, screen_h);
		else
			platform = PlatformDB.GetPlatformByName(PLATFORM_OVERRIDE);
		if (platform == null)
			throw new Exception("Could not find platform for this screen resolution: " + screen_w + " x " + screen_h);
		
		Debug.Log("Platform: " + platform.name);
		Debug.Log("\tEditor Resolution: " + screen_w + "x" + screen_h);
		Debug.Log(" Target Resolution: " + platform.width + "x" + platform.height);
		Debug.Log("\tAsset Pack: " + platform.asset_pack);

		// IS_IPHONE is reset to false on every Init call, whatever the platform.
		IS_IPHONE = false;
		if(platform.asset_pack == "Low")
		{
			SCALE = 1.0f;
		}	
		else if(platform.asset_pack == "Mid")
		{
			SCALE = 2f;
		}	
		else if(platform.asset_pack == "High")
		{
			// High
		}
		
		ASSET_PACK = platform.asset_pack;
		// Example: a 2048x1536 platform with the Mid pack gives SCALE 2, so WIDTH 1024 and HEIGHT
		// 768. The int cast truncates any fraction.
		FTRuntime.WIDTH  = (int)(platform.width  / FTRuntime.SCALE);
		FTRuntime.HEIGHT = (int)(platform.height / FTRuntime.SCALE);
		Const.Init(FTRuntime.WIDTH, FTRuntime.HEIGHT);

		Debug.Log("Final Resolution: " + FTRuntime.WIDTH + "x" + FTRuntime.HEIGHT + ", Scale: " + FTRuntime.SCALE + ", Platform Res: " + platform.width + "x" + platform.height);
	}
}
