/*
 * Holds badge tuning constants and a static table of per-badge text, plus a parallel array of
 * powerup pools, one per badge. Unlike the animal table, rows are found by casting the BadgeType
 * to int and indexing directly. So the row order of BADGE_MODEL and POWERUP_TIERS must follow the
 * enum's integer values, and any value outside 0 to 6 throws IndexOutOfRangeException. The name
 * helpers derive resource names from the enum text only.
 */
using UnityEngine;
using System;

/*=========================================================================

	Central Badge Tokens: Cache of information and tokens

   =========================================================================*/
public class BadgeModel
{
	/// <summary>
	/// Row count of both BADGE_MODEL and POWERUP_TIERS; NumTypes returns this constant rather than
	/// measuring either array, so the three must be kept equal by hand.
	/// </summary>
	public const int NUM_BADGES = 7;
	public const int BADGE_PUZZLE_PIECES = 3;
    /// <summary>
    /// Tuning values for individual badges, grouped by name prefix; this class only declares them
    /// and applies none of them itself.
    /// </summary>
    public const int CLOCKMASTER_TIME_BONUS = 10; 
    public const float CLOCKMASTER_INCREMENT_INTERVAL = 0.15f;
    public const int ROOKIE_BASE = 15; //how much rookie takes off per second
    public const int JOKER_POWERUP_START = 7;
    public const int JOKER_MAX_POWERUPS = 4;
    public const int FINISHER_BASE = 2500; //base points for flurry
    public const int MAX_STARTING_GOLDS = 3;
    public const float GOLD_CHANCE = 0.15f;
    public const int GOLD_POINTS = 500;
	public const int GOLD_POINTS_MIN = 1;
	public const int GOLD_POINTS_MAX = 5;
    public const float MIN_GOLD_INTERVAL = 6.5f;
    public const float MAX_GOLD_INTERVAL = 15.5f;
    public const int ALCHEMIST_START = 1;
    public const int ALCHEMIST_MAX_POWERUPS = 2;
    public const int ALCHEMIST_MUTATIONS = 2;
    public const int ALCHEMIST_UPGRADE = 750;
    public const int ALCHEMIST_OVERRIDE = 1000;

    //model data field indices
	const int FIELD_IDX_TITLE = 0;
    /// <summary>
    /// Column positions in each BADGE_MODEL row: title, then description, then the in-game comment.
    /// </summary>
    const int FIELD_IDX_DESCRIPTION = 1;
    const int FIELD_IDX_INOUT_COMMENT = 2;

	public BadgeModel()
	{
	}

	//data types in sequential ordering
	static object[,] BADGE_MODEL = {
				//title							//description					    //ingame comment
				{"Rookie",						"Get tips and hints on how to score lots of points!",                                 "Touch an animal to start eating!"},
				{"Joker",						"Makes powerups easier to get, including a free one at the start of every level!",    "Joker badge bonus powerup!"},
				{"Final Flurry",				"Use any remaining powerups and one last combo after time runs out!",                 "Final Flurry for the finish!"},
				{"Gold Digger",  			    "Randomly creates golden foods that are worth extra points!",                         "Shiny foods are the best!"},
				{"Clock Master",				"Makes more Hourglasses appear and adds 10 extra seconds to the timer!",              "Extra time from the Clock Master badge!"},
				{"Alchemist",					"Creates a random potion powerup with a combo of any length!",						  "Alchemy magic activate!"},
				{"Shape Shifter",				"Permanently masks all animals for easier combos!",                                     "Shape Shifter badge activate!"},
			};

	//each tier gets a random pick from the available types
   	public static PowerupType[][] POWERUP_TIERS = new PowerupType[][]{
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.BOMB, PowerupType.SHUFFLE, PowerupType.GREEN_POTION, PowerupType.YELLOW_POTION, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.MASK, PowerupType.PAUSE, PowerupType.RED_POTION},
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.BOMB, PowerupType.GREEN_POTION, PowerupType.MASK, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.YELLOW_POTION, PowerupType.PAUSE, PowerupType.RED_POTION},
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.BOMB, PowerupType.GREEN_POTION, PowerupType.BOMB, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.YELLOW_POTION, PowerupType.PAUSE, PowerupType.RED_POTION},
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.YELLOW_POTION, PowerupType.BOMB, PowerupType.RED_POTION, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.PAUSE, PowerupType.GREEN_POTION, PowerupType.MASK},
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.GREEN_POTION, PowerupType.PAUSE, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.BOMB, PowerupType.PAUSE, PowerupType.YELLOW_POTION, PowerupType.RED_POTION, PowerupType.PAUSE},
		new PowerupType[]{PowerupType.RED_POTION, PowerupType.YELLOW_POTION, PowerupType.GREEN_POTION, PowerupType.YELLOW_POTION, PowerupType.BLUE_POTION, PowerupType.GREEN_POTION, PowerupType.YELLOW_POTION, PowerupType.GREEN_POTION},
		new PowerupType[]{PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.PAUSE, PowerupType.BOMB, PowerupType.MOWER, PowerupType.TORNADO, PowerupType.SNOWBALL, PowerupType.BOMB, PowerupType.RED_POTION}
    };

	/// <summary>
	/// Fixed list of six powerups, BOMB in the first three slots and then the green, yellow and red
	/// potions.
	/// </summary>
	public static PowerupType[] JOKER_INTRO = new PowerupType[]{PowerupType.BOMB, PowerupType.BOMB, PowerupType.BOMB, PowerupType.GREEN_POTION, PowerupType.YELLOW_POTION, PowerupType.RED_POTION};

    public static int NumTypes()
    {
        return NUM_BADGES;
    }

    /// <summary>
    /// Direct index by enum value, so a BadgeType whose integer value is 1 reads the "Joker" row;
    /// there is no search loop as in the animal table.
    /// </summary>
    public static string GetBadgeTitle(BadgeType type)
    {
        return (string)BADGE_MODEL[(int)type, FIELD_IDX_TITLE];
    }

	public static string GetDescription(BadgeType type)
	{
		return (string)BADGE_MODEL[(int)type, FIELD_IDX_DESCRIPTION];
	}

    /// <summary>
    /// Reads the third column, the short line such as "Shiny foods are the best!" on the Gold
    /// Digger row.
    /// </summary>
    public static string GetBadgeComment(BadgeType type)
    {
        return (string)BADGE_MODEL[(int)type, FIELD_IDX_INOUT_COMMENT];
    }

	/// <summary>
	/// Returns the shared static array itself, not a copy, so writing into the result changes the
	/// pool for every later caller. Entries repeat within a pool; MOWER, TORNADO and SNOWBALL each
	/// appear twice in the first one, so they fill more of its slots.
	/// </summary>
	public static PowerupType[] GetBadgePowerups(BadgeType type)
	{
		return POWERUP_TIERS[(int)type];
	}

	public static string GetIconName(BadgeType type)
	{
		// Lower-cased enum name with no prefix.
		return type.ToString().ToLower();
	}
	
	public static string GetRewardName(BadgeType type)
	{
		// Same reward prefix as the animal helper, so a badge and an animal with the same enum
		// name would map to the same resource name.
		return "image.reward_" + type.ToString().ToLower();
	}
}
