/*
 * Reads the credits text asset line by line into a static array that GetCreditLines hands out;
 * Init must run first, or GetCreditLines returns null.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/*=========================================================================

    Loads the credits text resource and keeps its lines for display

   =========================================================================*/
public class CreditsDB
{
	public static string[] s_line_list;
	
	public CreditsDB()
	{
	}
 
    public static void Init()
    {
        TextAsset text = (ResourceManager.LoadAsset("DB/Common/db.credits")) as TextAsset;
        List<string> sections = new List<string>();
        // ReadLine splits on \n, \r\n or \r and keeps blank lines as empty strings.
        using (StringReader reader = new StringReader(text.text))
		{
			string line;
            while ((line = reader.ReadLine()) != null)
			{
				sections.Add(line);
			}
        }
        s_line_list = sections.ToArray();
    }

	public static string[] GetCreditLines()
	{
		return s_line_list;
	}
}
