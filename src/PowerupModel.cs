/*
 * Static text and zone data for each powerup type, stored as one row per type and read by casting
 * the cell at the type's integer value and a field index. Icon names are built from the enum name
 * rather than taken from the table.
 */
using UnityEngine;

public class PowerupModel
{
	// String Fields
	private const int FIELD_IDX_TITLE       = 0;
	private const int FIELD_IDX_SUBTITLE    = 1;
	private const int FIELD_IDX_DESCRIPTION = 2;
	private const int FIELD_IDX_COMMENT     = 3;
	private const int FIELD_IDX_ZONE        = 4;
	
	private const int RECORDS = 4;
	
	// Model
	private static object[,] TABLE = 
	{ 
		{ // MOWER
			"Mower", "Mower",
			"Mow that lawn and send foods flying right into the mouths of awaiting animals!",
			"Mowing Time!",
			ZoneType.BACKYARD,
		},
		
		{ // TORNADO
			"Tornado", "Tornado",
			"Blow away the foods surrounding the tornado to instantly feed lots of animals!",
			"It's A Twister!",
			ZoneType.SAFARI,
		},
		
		{ // FREEZE
			"Freeze", "Freeze",
			"Freeze and break foods to replace them with the surrounding type!",
			"Brrrrrrr!!!",
			ZoneType.TUNDRA,
		},
		
		{ // MASK
			"Mask", "Mask",
			"Disguise all the animals and let them feed on any type of food!",
			"Sneaky Two-Face",
			ZoneType.DEBUG,
		},
		
		{ // SHUFFLE
			"Shuffle", "Shuffle",
			"Reshuffle all the foods to create brand new feeding combos!",
			"Everyday I'm Shuffling",
			ZoneType.DEBUG,
		},
		
		{ // BOMB
			"Bomb", "La Bomba!",
			"Blast away a single type of food, feeding multiple animals in the process!",
			"Kaboom!!!",
			ZoneType.DEBUG,
		},
		
		{ // RED_POTION
			"Red Potion", "Red Mutator!",
			"Change random foods into new ones to help make longer combos!",
			"Red Potion Mutate Magic",
			ZoneType.DEBUG,
		},
		
		{ // YELLOW_POTION
			"Yellow Potion", "Yellow Mutator!",
			"Change an entire row of food into a single type!",
			"Yellow Potion Mutate Magic",
			ZoneType.DEBUG,
		},
		
		{ // GREEN_POTION
			"Green Potion", "Green Mutator!",
			"Change an entire column of food into a single type!",
			"Green Potion Mutate Magic",
			ZoneType.DEBUG,
		},
		
		{ // PAUSE
			"Pause", "Timer Stopper!",
			"Pause level timer for 3 seconds allowing you to make extra combos!",
			"Time Out!",
			ZoneType.DEBUG,
		},
		
		{ // BLUE_POTION
			"Blue Potion", "Blue Potion",
			"Change random foods and powerups into potions to make longer combos!",
			"Blue Potion Mutate Magic",
			ZoneType.DEBUG,
		},
	};
	
	public static int NumTypes()
	{
		// Equals the 11 rows in TABLE.
		return 11;
	}
	
	public static string GetTitle( PowerupType type )
	{
		// A type beyond the table's 11 rows throws IndexOutOfRangeException.
		return (string)TABLE[ (int)type, FIELD_IDX_TITLE ];
	}
	
	public static string GetSubtitle( PowerupType type )
	{
		return (string)TABLE[ (int)type, FIELD_IDX_SUBTITLE ];
	}
	
	public static string GetDescription( PowerupType type )
	{
		return (string)TABLE[ (int)type, FIELD_IDX_DESCRIPTION ];
	}
	
	public static string GetComment( PowerupType type )
	{
		return (string)TABLE[ (int)type, FIELD_IDX_COMMENT ];
	}
	
	public static ZoneType GetZoneLink( PowerupType type )
	{
		// The cell holds a boxed ZoneType, so this cast unboxes it.
		return (ZoneType)TABLE[ (int)type, FIELD_IDX_ZONE ];
	}
	
	public static string GetIconName( PowerupType type )
	{
		// The enum name in lower case; for example, BOMB gives bomb.
		return type.ToString().ToLower();
	}
	
	public static string GetRewardIconName( PowerupType type )
	{
		// BOMB yields image.reward_bomb; the five types listed in the switch get debug instead.
		string prefix          = "image.reward_";
		string powerup_type    = type.ToString().ToLower();
		string powerup_name    = prefix + powerup_type;
		
		switch( type )
		{
			case PowerupType.MOWER:
			case PowerupType.TORNADO:
			case PowerupType.SNOWBALL:
			case PowerupType.MASK:
			case PowerupType.SHUFFLE:
				powerup_name = "debug";
				break;
		}
		
		return powerup_name;
	}
}
