/*
 * Keeps named time spaces, each an FTTimeSpace with its own current time, delta and scale. The
 * static properties forward to whichever space was chosen last. ChangeSpace creates a space the
 * first time its key is seen, storing it in both the lookup table and the list, and then makes it
 * current. Init creates the "jeti_default" space once. Update advances only the current space. The
 * time, deltaTime and timeScale properties do not call Init themselves, so Init, ChangeSpace or
 * Update must have run before they are read.
 */
using System.Collections;
using System.Collections.Generic;

public static class FTTime
{
    private static Hashtable s_space_table;
    private static List<FTTimeSpace> s_space_list;
    private static FTTimeSpace s_space;
    private static bool s_initialised = false;
    private static string s_space_name;

    // ========================================================================================================
    // PUBLIC METHODS AND PROPERTIES
    // ========================================================================================================
    public static void Init()
    {
        // This guard makes repeated Init calls harmless, so the table is never rebuilt and
        // existing spaces are never lost.
        if (!s_initialised)
        {
            s_space_table = new Hashtable();
            s_space_list = new List<FTTimeSpace>();

            s_initialised = true;

            ChangeSpace("jeti_default");
        }
    }

    public static void ChangeSpace(string key)
    {
        s_space_name = key;
        if (!s_initialised)
            Init();

        // A key is only added once, so going back to a space resumes its existing clock rather
        // than creating a new one.
        if (!s_space_table.ContainsKey(key))
        {
            FTTimeSpace space = new FTTimeSpace();
            s_space_table.Add(key, space);
            s_space_list.Add(space);
        }

        s_space = s_space_table[key] as FTTimeSpace;
    }

    public static void Update()
    {
        if (!s_initialised)
            Init();

        // Spaces that are not current are not advanced, so their time stands still while another
        // space is active.
        s_space.Update();
    }

    public static float time
    {
        get { return s_space.Current; }
    }

    public static float deltaTime
    {
        get { return s_space.Delta; }
    }

    public static float timeScale
    {
        get { return s_space.Scale; }
        set { s_space.Scale = value; }
    }

    public static string SpaceName
    {
        get { return s_space_name; }
    }

    public static FTTimeSpace CurrentSpace
    {
        get { return s_space; }
    }
}
