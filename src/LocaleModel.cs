/*
 * Lookup table of locale code, display title and flag image name, indexed by the integer value of
 * LocaleType.
 */
using UnityEngine;

public static class LocaleModel
{
	private static object[,] TABLE =
	{
		{ "en", "English", "image.settings_language_english" },
		{ "de", "Deutsch", "image.settings_language_german" },
		{ "fr", "Francais", "image.settings_language_french" },
	};
	
	public static int NumLocales()
	{
		// Matches the three rows of TABLE; a LocaleType outside 0 to 2 throws on indexing.
		return 3;
	}
	
	public static string GetCodeForLocaleType( LocaleType locale )
	{
		return (string)TABLE[ (int)locale, 0 ] ;
	}
	
	public static string GetTitleForLocaleType( LocaleType locale )
	{
		return (string)TABLE[ (int)locale, 1 ] ;
	}
	
	public static string GetFlagImageNameForLocaleType( LocaleType locale )
	{
		return (string)TABLE[ (int)locale, 2 ] ;
	}
}
