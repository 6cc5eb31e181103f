/*
 * Per-level unlock data: for levels 1 to 50, LEVEL_TABLE holds the XP needed, the kind of reward
 * and the reward value. The piece-count methods scan the table from row 0 up to a given level and
 * count rows whose reward type and value both match, so they give the total earned so far rather
 * than the reward of one level. Two values skip the scan and get fixed counts.
 */
using UnityEngine;

public static class UnlockModel
{
	// Level Info
	public const int NUM_LEVELS = 50;
	
	// Bonus Tiers
	private const int BONUS_X10 = 10000;
	private const int BONUS_X15 = 15000;
	private const int BONUS_X20 = 20000;
	private const int BONUS_X25 = 25000;
	private const int BONUS_X30 = 30000;
	private const int BONUS_X40 = 40000;
	private const int BONUS_X45 = 45000;
	private const int BONUS_X50 = 50000;
	
	// Level Table
	private static object[,] LEVEL_TABLE = 
	{
		{ 0    , RewardType.NONE       , null          }, // LEVEL 00 - PADDING
		{ 0    , RewardType.NONE       , null          }, // LEVEL 01
		{ BONUS_X15, RewardType.POWERUP, PowerupType.BOMB          }, // LEVEL 02
		{ BONUS_X25, RewardType.BADGE  , BadgeType.JOKER           }, // LEVEL 03
		{ BONUS_X30, RewardType.BADGE  , BadgeType.JOKER           }, // LEVEL 04
		{ 35000, RewardType.BADGE  , BadgeType.JOKER           }, // LEVEL 05
		{ BONUS_X40, RewardType.POWERUP, PowerupType.GREEN_POTION  }, // LEVEL 06
		{ BONUS_X40, RewardType.POWERUP, PowerupType.YELLOW_POTION }, // LEVEL 07
		{ BONUS_X50, RewardType.ANIMAL , AnimalType.PARROT         }, // LEVEL 08
		{ BONUS_X50, RewardType.ANIMAL , AnimalType.PARROT         }, // LEVEL 09
		{ 65000, RewardType.BADGE, BadgeType.FINISHER}, // LEVEL 10
		{ 75000, RewardType.BADGE, BadgeType.FINISHER}, // LEVEL 11
		{ 85000, RewardType.BADGE, BadgeType.FINISHER}, // LEVEL 12
		{ 90000, RewardType.ZONE_PIECE, ZoneType.SAFARI }, // LEVEL 13
		{ 90000, RewardType.ZONE_PIECE, ZoneType.SAFARI }, // LEVEL 14
		{ 95000, RewardType.ZONE_PIECE, ZoneType.SAFARI }, // LEVEL 15
		{ 100000, RewardType.ZONE_PIECE, ZoneType.SAFARI }, // LEVEL 16
		{ 100000, RewardType.ZONE_PIECE, ZoneType.SAFARI }, // LEVEL 17
		{ 110000, RewardType.POWERUP, PowerupType.PAUSE                }, // LEVEL 18
		{ 120000, RewardType.BADGE  , BadgeType.GOLDER                 }, // LEVEL 19
		{ 120000, RewardType.BADGE  , BadgeType.GOLDER                 }, // LEVEL 20
		{ 120000, RewardType.BADGE  , BadgeType.GOLDER                 }, // LEVEL 21
		{ 150000, RewardType.ZONE_PIECE  , ZoneType.SAFARI             }, // LEVEL 22
		{ 150000, RewardType.ZONE_PIECE  , ZoneType.SAFARI             }, // LEVEL 23
		{ 150000, RewardType.ZONE_PIECE  , ZoneType.SAFARI             }, // LEVEL 24
		{ 150000, RewardType.ZONE_PIECE  , ZoneType.SAFARI             }, // LEVEL 25
		{ 150000, RewardType.ZONE_PIECE  , ZoneType.SAFARI             }, // LEVEL 26
		{ 150000, RewardType.POWERUP     , PowerupType.RED_POTION      }, // LEVEL 27
		{ 160000, RewardType.BADGE       , BadgeType.CLOCKER           }, // LEVEL 28
		{ 165000, RewardType.BADGE       , BadgeType.CLOCKER           }, // LEVEL 29
		{ 170000, RewardType.BADGE       , BadgeType.CLOCKER           }, // LEVEL 30
		{ 175000, RewardType.ANIMAL      , AnimalType.FLAMINGO         }, // LEVEL 31
		{ 175000, RewardType.ANIMAL      , AnimalType.FLAMINGO         }, // LEVEL 32
		{ 175000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 33
		{ 175000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 34
		{ 175000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 35
		{ 175000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 36
		{ 175000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 37
		{ 200000, RewardType.BADGE       , BadgeType.ALCHEMIST         }, // LEVEL 38
		{ 200000, RewardType.BADGE       , BadgeType.ALCHEMIST         }, // LEVEL 39
		{ 200000, RewardType.BADGE       , BadgeType.ALCHEMIST         }, // LEVEL 40
		{ 210000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 41
		{ 210000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 42
		{ 210000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 43
		{ 210000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 44
		{ 210000, RewardType.ZONE_PIECE  , ZoneType.TUNDRA             }, // LEVEL 45
		{ 225000, RewardType.ANIMAL      , AnimalType.RAM              }, // LEVEL 46
		{ 225000, RewardType.ANIMAL      , AnimalType.RAM              }, // LEVEL 47
		{ 225000, RewardType.BADGE       , BadgeType.SHAPER            }, // LEVEL 48
		{ 250000, RewardType.BADGE       , BadgeType.SHAPER            }, // LEVEL 49
		{ 275000, RewardType.BADGE       , BadgeType.SHAPER            }, // LEVEL 50
	};
	
	public static int GetXPRequiredForLevel( int level )
	{
		// Only 1 to NUM_LEVELS is accepted, so the padding row is never read here.
		if ( level <= 0 || level > NUM_LEVELS )
		{
			throw new System.Exception( "Given level is out of bounds." );
		}
		
		return (int)LEVEL_TABLE[ level, 0 ];
	}
	
	public static int GetNumZonePiecesForLevel( ZoneType zone, int level )
	{
		int rewards = 0;
		
		// Ten points are free for zones
		if ( zone == ZoneType.BACKYARD )
		{
			// BACKYARD reports 10 pieces whatever the level, the same as
			// ZoneModel.ZONE_PUZZLE_PIECES.
			return 10;
		}
		
		// Inclusive scan from row 0: SAFARI at level 15 counts rows 13 to 15 for 3, and at level
		// 26 reaches 10 once rows 22 to 26 are added. A level above 50 throws
		// IndexOutOfRangeException once the loop passes the last row.
		for ( int l = 0; l <= level; l++ )
		{
			RewardType type = (RewardType)LEVEL_TABLE[ l, 1 ];
			
			if ( type == RewardType.ZONE_PIECE )
			{
				// Unboxed only after the type check, because rows with RewardType.NONE hold null,
				// which would throw on this cast.
				ZoneType zone_link = (ZoneType)LEVEL_TABLE[ l, 2 ];
				
				// We found it!
				if ( zone_link == zone )
				{
					rewards++;
				}
			}
		}
		
		return rewards;
	}
	
	public static int GetNumBadgePiecesForLevel( BadgeType badge, int level )
	{
		int rewards = 0;
		
		// Three points are free for badges
		if ( badge == BadgeType.GOLDER )
		{
			// GOLDER reports 3, the number of its rows, without scanning.
			return 3;
		}
		
		// Counting matches: JOKER has 1 at level 3 and reaches 3 at level 5 (rows 3 to 5).
		for ( int l = 0; l <= level; l++ )
		{
			RewardType type = (RewardType)LEVEL_TABLE[ l, 1 ];
			
			if ( type == RewardType.BADGE )
			{
				BadgeType badge_link = (BadgeType)LEVEL_TABLE[ l, 2 ];
				
				// We found it!
				if ( badge_link == badge )
				{
					rewards++;
				}
			}
		}
		
		return rewards;
	}
	
	public static int GetNumAnimalPiecesForLevel( AnimalType animal, int level )
	{
		int rewards = 0;
		
		// No fixed count here: PARROT gives 1 at level 8 and 2 from level 9 on; FLAMINGO is
		// complete at 32 and RAM at 47.
		for ( int l = 0; l <= level; l++ )
		{
			RewardType type = (RewardType)LEVEL_TABLE[ l, 1 ];
			
			if ( type == RewardType.ANIMAL )
			{
				AnimalType animal_link = (AnimalType)LEVEL_TABLE[ l, 2 ];
				
				// We found it!
				if ( animal_link == animal )
				{
					rewards++;
				}
			}
		}
		
		return rewards;
	}
	
	public static RewardType GetRewardTypeForLevel( int level )
	{
		// No bounds check: level 0 returns NONE, and levels outside 0 to 50 throw on indexing.
		return (RewardType)LEVEL_TABLE[ level, 1 ];
	}

	public static object GetRewardForLevel( int level )
	{
		// Boxed enum value, or null for levels 0 and 1; the RewardType in the same row tells which
		// enum to cast to.
		return LEVEL_TABLE[ level, 2 ];
	}
}
