/*
 * Keeps the single current player as static state and creates it lazily: Init builds an Avatar,
 * runs its Init and then overwrites it from a save if one exists, and Player calls Init on every
 * access, so callers never get it unset. It also holds a listener list, a message delivery marker
 * backed by PlayerPrefs and the check for whether the current player has friend scores.
 */
using System;
using System.Collections.Generic;

public class FTModel
{

    public FTModel()
    {

    }

    // statics
    static List<FTModelListener> s_listeners = null;
    /// <summary>
    /// Set before the Avatar is built, so any nested call to Init returns at once.
    /// </summary>
    static bool m_initialized = false;
    static Avatar m_current_user = null;

    /// <summary>
    /// Both start at -2, so MessageDelivered stays true until the message id moves past the stored
    /// delivered id.
    /// </summary>
    static int s_message_id = -2;
    static System.Collections.Hashtable s_message = new System.Collections.Hashtable();
    static int s_message_delivered = -2;

    public static int APPLICATION_VERSION = 0;

    public static void AddListener(FTModelListener listener)
    {
        // Listeners can only be added after Init has created the list.
        if (null == s_listeners)
            throw new Exception("FTModel::s_listeners is null. FTModel not initialised?");

        s_listeners.Add(listener);
    }

    public static void RemoveListener(FTModelListener listener)
    {
        s_listeners.Remove(listener);
    }

    public static void Init()
    {
        if (m_initialized)
        {
            return;
        }

        m_initialized = true;

        // messages
        s_message_delivered = UnityEngine.PlayerPrefs.HasKey("FTModel_message_delivered") ? UnityEngine.PlayerPrefs.GetInt("FTModel_message_delivered") : -2;

        s_listeners = new List<FTModelListener>();
        Avatar avatar = new Avatar();
        m_current_user = avatar.Init();

        if (m_current_user.DoesSaveExist())
        {
            UnityEngine.Debug.Log("Restoring saved game!");
            m_current_user.Restore();
        }
        else
        {
            UnityEngine.Debug.Log("No saved game found.");
        }
    }

    #region Messages

    public static bool MessageDelivered
    {
        get { return s_message_delivered >= s_message_id; }
        // Setting false does nothing; setting true records the current id and writes it to
        // PlayerPrefs so it survives restarts.
        set
        {
            if (value == true)
            {
                s_message_delivered = s_message_id;
                UnityEngine.PlayerPrefs.SetInt("FTModel_message_delivered", s_message_delivered);
            }
        }
    }

    public static object Message
    {
        get
        {
            // Returns an empty string when the table has no message entry.
            return s_message.ContainsKey("message") ? s_message["message"] : "";
        }
    }
    #endregion

    #region Current User

    public static Avatar Player
    {
        get
        {
            Init();
            return m_current_user;
        }
    }

    #endregion Current User

    public static bool IsTwitterAvailable()
    {
        return false;
    }

    public static void Tweet(string message)
    {
    }

	public static bool HasFriendsPlaying(Avatar a)
	{
		Init();

		// Only the current player's friend list counts. The loop checks slots 0 to 4 and answers
		// true at the first non-null one.
		if (a != m_current_user) {
			UnityEngine.Debug.Log("FOOL");
			return false;
		}

		for (int i = 0; i < 5; ++i) {
			if (a.friendScores[i] != null) {
				UnityEngine.Debug.Log("Found a friend score");
				return true;
			}
		}

		return false;
	}
}
