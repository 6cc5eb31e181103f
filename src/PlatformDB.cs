/*
 * Loads the platform list from a JSON resource into an array, kept in file order, and into a
 * name-keyed map, then answers lookups by name or by screen size. Init must run before either
 * lookup, since both read the static collections it fills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlatformDB
{
	static private Dictionary<string, Platform> s_platform_map;
	static Platform[] s_platform_list;	
	
	public PlatformDB()
	{
	}

	public static void Init()
	{
		// Read resource data
		TextAsset data = ResourceManager.LoadAsset( "DB/Common/db.platform" ) as TextAsset;
		
		// Ready JSON
		JSONDOM json = new JSONDOM( data.text );

		// Loop through the list and get all the platforms
		ArrayList list = (ArrayList)json.GetRoot();
		int list_count = list.Count;
		
		// Create the map
		s_platform_map = new Dictionary<string, Platform>();
		s_platform_list = new Platform[ list_count ];
		
		for ( int i = 0; i < list_count; i++ )
		{
			Hashtable row = (Hashtable)list[i];
			
			Platform platform = new Platform();
			platform.name        = (string)row[ "name" ];
			// Width and height are read as strings from the JSON; a non-numeric value throws from
			// Convert.ToInt32.
			platform.width       = Convert.ToInt32( (string)row[ "width" ] );
			platform.height      = Convert.ToInt32( (string)row[ "height" ] );
			platform.asset_pack  = (string)row[ "asset_pack" ];
			
			// Store it in the map
			s_platform_map[ platform.name ] = platform;
			s_platform_list[ i ] = platform;
		}
	}
	
	public static Platform GetPlatformByName( string name )
	{
		if ( s_platform_map.ContainsKey( name ) == false )
		{
			return null;
		}
		
		return s_platform_map[ name ];
	}

	public static Platform GetPlatformForScreen( int screen_w, int screen_h )
	{
		foreach ( Platform p in s_platform_list )
		{
			if ( p.width == screen_w && p.height == screen_h ) return p;
		}
		
		// With no exact size match, fall back to ipad_lo, then iphone_hi, else return null.
		if ( s_platform_map.ContainsKey( "ipad_lo" ) )
		{
			Debug.Log( "Defaulting to ipad_lo, passed size: " + screen_w + "x" + screen_h );
			return s_platform_map[ "ipad_lo" ];
		}
		else if ( s_platform_map.ContainsKey( "iphone_hi" ) )
		{
			Debug.Log( "Defaulting to iphone_hi, passed size: " + screen_w + "x" + screen_h );
			return s_platform_map[ "iphone_hi" ];
		}
		else
		{
			return null;
		}
	}
}
