/*
 * Static shared state that decides which powerup type may spawn next and counts the ones on
 * screen. Init must run first, because it creates the counter array and the available list that
 * the other methods use. SetupPowerups takes the spawn start and cap from the player's badge,
 * zeroes the counters, and fills the available list from the badge's tier. GetPowerup walks that
 * list round-robin and picks a type with no live instance. PowerupSpawned and PowerupUsed keep the
 * per-type counters and the total in step.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public static class PowerUpper {

	public const int POWERUP_START = 9;
    public const int SHUFFLE_START = 6;

    /// <summary>
    /// 5 × 3 / 2 = 7.5.
    /// </summary>
    public const float SHUFFLE_TIMER = 5f*3f/2f;
	
	public const int MAX_POWERUPS = 3;
	public const int TIER_1 = 2;
	public const int TIER_2 = 4;
	public const int TIER_3 = 6;
	public const int TOP_TIER = 3;
	public const int MAX_TIERS = 3;

	public const float SHUFFLE_MATCH = 0.985f;
	public const int BOMB_POINTS = 50;
	public const float BOMB_FLY_DURATION = 0.75f;
	public const int TORNADO_TILE_OFFSET = 2;
	public const float TORNADO_ROATION_SPEED = 9.424778f; //3PI: 3*3.14159265f
	public const float TORNADO_FLY_DURATION = 0.35f;
	public const int TORNADO_SCORE = 1500;
	public const float TORNADO_SCORE_DELAY = 0.45f;
	public const float TORNADO_INNER_SCALE = 0.6f;
	public const float TORNADO_OUTER_SCALE = 0.8f;
	/// <summary>
	/// Each offset is half of HEADING_FONT, scaled and negated. With the outer scale of 0.8 this
	/// gives -0.4 × HEADING_FONT on both axes.
	/// </summary>
	public static Vector2 TORNADO_OUTER_OFFSET = new Vector2(-Const.HEADING_FONT/2 * TORNADO_OUTER_SCALE, -Const.HEADING_FONT/2 * TORNADO_OUTER_SCALE);
	public static Vector2 TORNADO_INNER_OFFSET = new Vector2(-Const.HEADING_FONT/2 * TORNADO_INNER_SCALE, -Const.HEADING_FONT/2 * TORNADO_INNER_SCALE);
	/// <summary>
	/// 4.712389 is 1.5π, half of TORNADO_ROATION_SPEED.
	/// </summary>
	public const float TORNADO_ROTATE_RATIO = 4.712389f;
	public const float TORNADO_RING_RATIO = TORNADO_ROATION_SPEED;
	public const float PAUSE_DURATION = 5f;
	public const int PAUSE_POINTS = 500;
    public const int RED_POTION_TARGETS = 6;
    public const float RED_POTION_DELAY = 0.15f;
    public const float BLUE_POTION_DELAY = 0.5f;
    public const float MASK_TRANSFORM = 0.75f;
    public const float MASK_REVERT = 0.25f;
	public const int MOWER_TARGETS = 10;
    public const int MOWER_VELOCITY = 307;
	public const int MOWER_BASE_POINTS = 100;
	public const int MOWER_FOOD_POINTS = 75;
	public const float MOWER_STARTUP = 0.65f;
	public const float MOWER_DELAY = 0.075f;
	public const float MOWER_OSCILLATION = 45f;
	public const float MOWER_OFFSET = 2.5f;
      public const float MOWER_SCALE_OSCILLATION_TIME_PERIOD = 16f;
      public const float MOWER_SCALE_OSCILLATION_MAGNITUDE = 0.125f;
      public const float MOWER_ROATION_SPEED = 6.28318548f; //2PI
      public const float MOWER_FLY_DURATION = 0.5f;
      //snowball
      public const int SNOWBALL_RANGE = 1;
      public const float SNOWBALL_DELAY = 0.115f;
      public const float SNOWBALL_FADE = 0.25f;
      public const int SNOWBALL_POINTS = 1000;

	public static int powerupSpawnStart;
	public static int maxPowerups;
	public static int currentPowerupsCount;

	public static int[] powerupCounters;

	public static List<PowerupType> availablePowerups;
	public static int availableIndex;

	public static void Init() {
		// The array holds one slot fewer than the enum has members. It is indexed by
		// (int)PowerupType, so each type counted must cast to a value below its Length.
		powerupCounters = new int[Util.GetEnumSize(typeof(PowerupType)) - 1];
		availablePowerups = new List<PowerupType>();
		availableIndex = 0;
	}
    
    public static void SetupPowerups() {

        // JOKER and ALCHEMIST change the spawn start, and ALCHEMIST also lowers the cap to 2.
        // Every other badge gets 9 and 3.
        switch(FTModel.Player.badge) {
            case BadgeType.JOKER:
                powerupSpawnStart = 7;
                maxPowerups = 3;
                break;

            case BadgeType.ALCHEMIST:
                powerupSpawnStart = 1;
                maxPowerups = 2;
                break;

            default:
                powerupSpawnStart = 9;
                maxPowerups = 3;
                break;
        }
        
		currentPowerupsCount = 0;
		
		for(int i=0; i<powerupCounters.Length; i++) {
			powerupCounters[i] = 0;
		}
		
		// The badge is cast to int to pick its tier array.
		SetupPowerupTier(BadgeModel.POWERUP_TIERS[(int)FTModel.Player.badge]);

        StringBuilder builder = new StringBuilder("Available Powerups: ");
        foreach(PowerupType angle in availablePowerups) {
            builder.Append(angle);
            builder.Append(", ");
        }
	}

	/// <summary>
	/// A tier entry is kept only if it is unlocked and its zone link is DEBUG or matches the
	/// player's current zone. availableIndex then gets a random starting point.
	/// </summary>
	public static void SetupPowerupTier(PowerupType[] newTier) {
		availablePowerups.Clear();

		for(int i=0; i<newTier.Length; i++) {
			PowerupType power = newTier[i];
			ZoneType zone = PowerupModel.GetZoneLink(power);

			if(FTModel.Player.IsUnlocked(power)) {
				if(zone == ZoneType.DEBUG || zone == FTModel.Player.zone) {
					availablePowerups.Add(power);
				}
			}	
		}

		availableIndex = Util.GetRand(availablePowerups.Count);
	}

	public static PowerupType GetPowerup() {
		PowerupType powerup = PowerupType.DEBUG;
		PowerupType newType = powerup;

		// With an empty list, DEBUG is returned and availableIndex is left unchanged.
		if(availablePowerups.Count == 0) {
			return powerup;
		}

		// The index moves forward before each read, so the starting entry is checked last. For
		// example, with 3 entries and a start of 1, the order is 2, 0, 1. The loop stops at the
		// first type whose counter is 0, or after one full lap, in which case it returns DEBUG.
		int firstIndex = availableIndex;

		while(powerup == PowerupType.DEBUG) {
			availableIndex++;
			if(availableIndex == availablePowerups.Count) {
				availableIndex = 0;
			}

			newType = availablePowerups[availableIndex];
			if(powerupCounters[(int)newType] == 0) {
				powerup = newType;
			}

			if(availableIndex == firstIndex) {
				break;
			}
		}

		return powerup;
	}

	/// <summary>
	/// The random multiplier is scaled by PAUSE_POINTS; a draw of 3, for example, gives 1500.
	/// </summary>
	public static int GetGoldPoints() {
		return Util.GetRand(1,5) * PAUSE_POINTS;
	}
	
	/// <summary>
	/// Each call here should be matched by one PowerupUsed for the same type. Neither method checks
	/// bounds, so unmatched calls let the counters drift or go negative.
	/// </summary>
	public static void PowerupSpawned(PowerupType type) {
		currentPowerupsCount++;
		powerupCounters[(int)type]++;
	}
	
	public static void PowerupUsed(PowerupType type) {
		currentPowerupsCount--;
		powerupCounters[(int)type]--;
	}
	
	public static void Print() {
		Debug.Log(ToStaticString());
		for(int i=0; i<powerupCounters.Length; i++) {
		}
	}

    public static string ToStaticString() {
        StringBuilder builder = new StringBuilder();

        builder.Append("Powerupper, SpawnMin: ");
        builder.Append(powerupSpawnStart);
        builder.Append(", MaxPowerups: ");
        builder.Append(maxPowerups);
        builder.Append(", CurrentOnScreen: ");
        builder.Append(currentPowerupsCount);

        return builder.ToString();
    }
}
