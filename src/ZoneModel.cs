/*
 * Fixed data for the three zones: title, animal list, description, highlight rectangle and tableau
 * image name. Per-zone static fields are gathered into one MODEL table, which is read by the
 * ZoneType integer value.
 */
using UnityEngine;

public class ZoneModel
{
	/// <summary>
	/// Total puzzle pieces per zone; the SAFARI and TUNDRA rows in UnlockModel each add up to this
	/// count by levels 26 and 45.
	/// </summary>
	public const int ZONE_PUZZLE_PIECES = 10;
	
	static private string BACKYARD_TITLE          = "BACKYARD";
	static private string BACKYARD_TABLEAU        = "image.tableau_backyard";
	static private string BACKYARD_DESCRIPTION    = "Compete all levels in the backyard to unlock the Safari and earn all these animal badges!";
	static private AnimalType[] BACKYARD_ANIMALS  = new AnimalType[ 5 ] 
	{ 
		AnimalType.DOG,
		AnimalType.CAT,
		AnimalType.RABBIT,
		AnimalType.MOUSE,
		AnimalType.PARROT,
	};
	static private Rect BACKYARD_HIGHLIGHT        = new Rect( 440, 0, 190, 169 );
	
	static private string SAFARI_TITLE          = "SAFARI";
	static private string SAFARI_DESCRIPTION    = "Compete all levels in the Safari to unlock the Tundra and earn all these animal badges!";
	static private string SAFARI_TABLEAU        = "image.tableau_safari";
	static private AnimalType[] SAFARI_ANIMALS  = new AnimalType[ 5 ] 
	{ 
		AnimalType.LION,
		AnimalType.ELEPHANT,
		AnimalType.MONKEY,
		AnimalType.WARTHOG,
		AnimalType.FLAMINGO,
	};
	static private Rect SAFARI_HIGHLIGHT        = new Rect( 0, 0, 440, 203 );
	
	static private string TUNDRA_TITLE          = "TUNDRA";
	static private string TUNDRA_DESCRIPTION    = "Compete all levels in the Tundra to earn all these animal badges!";
	static private string TUNDRA_TABLEAU        = "image.tableau_tundra";
	static private AnimalType[] TUNDRA_ANIMALS  = new AnimalType[ 5 ] 
	{ 
		AnimalType.BEAVER,
		AnimalType.FOX,
		AnimalType.BEAR,
		AnimalType.SQUIRREL,
		AnimalType.RAM,
	};
	static private Rect TUNDRA_HIGHLIGHT        = new Rect( 0, 125, 440, 194 );
	
	/// <summary>
	/// Static initializers run in source order, so MODEL must stay below the fields it copies, or
	/// it would capture nulls and empty rects. Row i serves the ZoneType with integer value i.
	/// </summary>
	static private object[,] MODEL = 
	{ 
		{ BACKYARD_TITLE, BACKYARD_ANIMALS, BACKYARD_DESCRIPTION, BACKYARD_HIGHLIGHT, BACKYARD_TABLEAU },
		{ SAFARI_TITLE,   SAFARI_ANIMALS,   SAFARI_DESCRIPTION,   SAFARI_HIGHLIGHT,   SAFARI_TABLEAU },
		{ TUNDRA_TITLE,   TUNDRA_ANIMALS,   TUNDRA_DESCRIPTION,   TUNDRA_HIGHLIGHT,   TUNDRA_TABLEAU },
	};
	
	public static int NumTypes()
	{
		// Equals the three MODEL rows.
		return 3;
	}
	
	public static string GetTitleForZone( ZoneType type )
	{
		return (string)MODEL[ (int)type, 0 ];
	}
	
	public static AnimalType[] AnimalTypesForZone( ZoneType type )
	{
		// Returns the stored array itself, so writing to it changes the zone's animals for every
		// later caller.
		return (AnimalType[])MODEL[ (int)type, 1 ];
	}
	
	public static string GetDescription( ZoneType type )
	{
		return (string)MODEL[ (int)type, 2 ];
	}
	
	public static Rect GetHighlight( ZoneType type )
	{
		// Unboxing gives a copy of the stored Rect, so changes to the result do not touch the
		// table.
		return (Rect)MODEL[ (int)type, 3 ];
	}
	
	public static string GetTableauImageName( ZoneType type )
	{
		return (string)MODEL[ (int)type, 4 ];
	}
}
