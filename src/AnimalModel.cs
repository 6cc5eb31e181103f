/*
 * Serves fixed per-animal data from one static table, where each row holds an animal's type, text,
 * unlock message, wrong-food line, food, indicator colour, sound and zone. Most getters first find
 * the row whose type column matches through the linear scan in GetIndexForType, then cast the
 * chosen column to its type. GetAnimalForFood runs the reverse lookup from food to animal, and the
 * name helpers build resource names from the enum text alone without touching the table.
 */
using System;
using UnityEngine;

/*=========================================================================

	Defines the Animal brand data

   =========================================================================*/
public class AnimalModel
{
    //model data fields
    public const int INDEX_TYPE = 0;
    /// <summary>
    /// Column positions within each MODEL row; they must follow the column order of the row
    /// initialisers, since every getter unboxes the cell it reads to one fixed type.
    /// </summary>
    public const int INDEX_TITLE = 1;
    public const int INDEX_DESCRIPTION = 2;
    public const int INDEX_ZONE_UNLOCK = 3;
    public const int INDEX_WRONG_FOOD = 4;
    public const int INDEX_FOOD = 5;
    public const int INDEX_COLOUR = 6;
    public const int INDEX_SOUND = 7;
    public const int INDEX_ZONE = 8;
    /// <summary>
    /// Row count of MODEL; both lookup loops stop here, so it must equal the number of rows, which
    /// is 15, five for each zone.
    /// </summary>
    public const int NUM_TYPES = 15;

	public const int ANIMAL_PUZZLE_PIECES = 2;

	public AnimalModel()
	{
	}

    /// <summary>
    /// Rows of boxed objects, one per animal. Row order does not matter to lookups, which always
    /// scan for a matching type or food. An empty unlock string marks an animal whose row carries
    /// no unlock message. As a static initialiser, the whole table, colours included, is built once
    /// when the class is first used.
    /// </summary>
    static object[,] MODEL = {
				//brand_index				//title                //desc                                                        //zone unlock											//wrong food								//food_index                    //indicator color             //sound   //zone
				{AnimalType.DOG,			"Dog",				"Man's best friend.",	                                        "",															"throw a dog a bone...",				FoodType.BONE,					Util.GetColour(238f, 217f, 190f),	SFX.DOG,		ZoneType.BACKYARD},
                {AnimalType.CAT,            "Cat",              "Kitties rule online videos.",                                  "",                                                         "I demand a feast of fish!",            FoodType.FISH,                  Util.GetColour(76f, 191f, 255f),    SFX.CAT,        ZoneType.BACKYARD},
				{AnimalType.RABBIT,			"Rabbit",			"Wabbits hope their season never comes.",                       "",                                                         "a carrot to chomp would be nice",      FoodType.CARROT,	            Util.GetColour(238f, 153f, 76f),	SFX.RABBIT,		ZoneType.BACKYARD},
                {AnimalType.MOUSE,          "Mouse",            "Have a bad reputation as pests.",                              "",                                                         "just a bit of cheese, please",         FoodType.CHEESE,                Util.GetColour(255f, 231f, 108f),   SFX.MOUSE,        ZoneType.BACKYARD},
                {AnimalType.PARROT,         "Parrot",           "Will repeat EVERYTHING you say.",                              "Parrots will now appear in the Backyard zone!",           "Polly want a cracker!",                FoodType.CRACKER,               Util.GetColour(264f, 134f, 56f),    SFX.PARROT,     ZoneType.BACKYARD},

                {AnimalType.LION,           "Lion",             "Nothing more than big, cuddly kitties.",                       "",                                                         "only meat for the king of the jungle!",              FoodType.MEAT,		            Util.GetColour(189f, 51f, 51f),		SFX.LION,		ZoneType.SAFARI},
				{AnimalType.ELEPHANT,		"Elephant",			"Rumours of fearing mice are greatly overstated.",              "",                                                         "elephants are definitely not allergic to peanuts...",  FoodType.PEANUT,                Util.GetColour(168f, 100f, 100f),   SFX.ELEPHANT,	ZoneType.SAFARI},
                {AnimalType.MONKEY,         "Monkey",           "Always up to some shenanigans.",                               "",                                                         "I'm bananas for bananas",              FoodType.BANANA,                Util.GetColour(254f, 168f, 40f),    SFX.MONKEY,     ZoneType.SAFARI},
                {AnimalType.WARTHOG,        "Warthog",          "Quite content with eating bugs.",                              "",                                                         "no beetle is safe from me!",           FoodType.BEETLE,                Util.GetColour(0f, 119f, 164f),     SFX.WARTHOG,    ZoneType.SAFARI},
                {AnimalType.FLAMINGO,       "Flamingo",         "Purdy birdies.",                                               "Flamingos will now appear in the Safari zone!",           "I'm only pink 'cause I love shrimp",   FoodType.SHRIMP,                Util.GetColour(255f, 187f, 182f),     SFX.FLAMINGO,   ZoneType.SAFARI},

				{AnimalType.BEAVER,			"Beaver",			"Nature's carpenters AND engineers.",                           "",                                                         "a log is a mighty fine snack",         FoodType.LOG,                   Util.GetColour(140f, 61f, 57f),		SFX.BEAVER,		ZoneType.TUNDRA},
				{AnimalType.FOX,			"Fox",				"Nature's sly car-salesmen.",                                   "",                                                         "a sly fox always gets his chicken leg",	FoodType.CHICKENLEG,	        Util.GetColour(255f, 102f, 19f),	SFX.FOX,		ZoneType.TUNDRA},
				{AnimalType.BEAR,			"Bear",				"Kind of lazy; sleep for months on end.",                       "",                                                         "WANT SALMON!!!!!",                     FoodType.SALMON,	            Util.GetColour(255f, 122f, 132f),	SFX.BEAR,		ZoneType.TUNDRA},
                {AnimalType.SQUIRREL,       "Squirrel",         "Winter is coming, so the squirrel hoards its nuts.",           "",                                                         "I'm just a squirrel trying to get a nut",  FoodType.ACORN,                 Util.GetColour(255f, 198f, 19f),    SFX.SQUIRREL,   ZoneType.TUNDRA},
                {AnimalType.RAM,            "Ram",              "Fearless and stubborn climbers.",                              "Rams will now appear in the Tundra zone!",                "rams are stubborn for ferns",            FoodType.FERN,                  Util.GetColour(139f, 167f, 116f),   SFX.RAM,        ZoneType.TUNDRA}
			};

    public static int NumTypes()
    {
        // Returns the constant rather than measuring MODEL.
        return NUM_TYPES;
    }

    public static string GetTitle(AnimalType type)
    {
        int idx = GetIndexForType(type);
		// An unknown type gives idx -1, and this read then throws IndexOutOfRangeException rather
		// than returning null; the other getters behave the same way.
		return (string)MODEL[idx, INDEX_TITLE];
    }

    public static string GetDescription(AnimalType type)
    {
        int idx = GetIndexForType(type);
        return (string)MODEL[idx, INDEX_DESCRIPTION];
    }

    /// <summary>
    /// Returns an empty string for most animals, such as DOG; only PARROT, FLAMINGO and RAM carry a
    /// message.
    /// </summary>
    public static string GetUnlockDescription(AnimalType type)
    {
        int idx = GetIndexForType(type);
        return (string)MODEL[idx, INDEX_ZONE_UNLOCK];
    }

    public static string GetWrongFood(AnimalType type)
    {
        int idx = GetIndexForType(type);
        return (string)MODEL[idx, INDEX_WRONG_FOOD];
    }

    public static Color GetColour(AnimalType type)
    {
        int idx = GetIndexForType(type);
        // Unboxing cast: the cell must hold exactly a Color, or this throws InvalidCastException.
        return (Color)MODEL[idx, INDEX_COLOUR];
    }

    public static SFX GetSound(AnimalType type)
    {
        int idx = GetIndexForType(type);
        return (SFX)MODEL[idx, INDEX_SOUND];
    }
    
    public static FoodType GetFoodType(AnimalType type)
    {
        int idx = GetIndexForType(type);
		return (FoodType)MODEL[idx, INDEX_FOOD];
    }

    /// <summary>
    /// Scans rows in order and returns the first animal whose food matches. Each food appears in
    /// one row only, so FoodType.FISH yields AnimalType.CAT. A food found in no row throws a plain
    /// Exception, unlike the type lookups, which fail on the array index.
    /// </summary>
    public static AnimalType GetAnimalForFood(FoodType type)
    {
        for(int i=0; i < NUM_TYPES; i++)
        {
            if ((FoodType)MODEL[i, INDEX_FOOD] == type)
            {
                return (AnimalType)MODEL[i, INDEX_TYPE];
            }
        }
        throw new Exception("No animal eats this food id.");
    }

    /// <summary>
    /// Linear search over the NUM_TYPES rows, comparing the unboxed type column. Returns the row
    /// index, or -1 when no row matches. Callers use the result directly as an array index without
    /// checking it.
    /// </summary>
    static int GetIndexForType(AnimalType type)
    {
        for(int i=0; i < NUM_TYPES; i++)
        {
            if ((AnimalType)MODEL[i, INDEX_TYPE] == type)
            {
                return i;
            }
        }
        return -1;
	}

    /// <summary>
    /// Lower-cased enum name, so AnimalType.DOG gives "dog"; there is no table lookup, so it works
    /// for any enum value.
    /// </summary>
    public static string GetIconName(AnimalType type)
	{
		return type.ToString().ToLower();
	}

    /// <summary>
    /// Prefixes the lower-cased name, so AnimalType.LION gives "image.goal_lion".
    /// </summary>
    public static string GetGoalName(AnimalType type)
    {
        return "image.goal_" + type.ToString().ToLower();
    }
	
	public static string GetRewardName(AnimalType type)
	{
		// Same pattern with the reward prefix: AnimalType.FOX gives "image.reward_fox".
		return "image.reward_" + type.ToString().ToLower();
	}

    /// <summary>
    /// Reads the zone column; the table puts five animals each into BACKYARD, SAFARI and TUNDRA.
    /// </summary>
    public static ZoneType GetZoneForAnimal(AnimalType type)
    {
        int idx = GetIndexForType(type);
        return (ZoneType)MODEL[idx, INDEX_ZONE];
    }
}
