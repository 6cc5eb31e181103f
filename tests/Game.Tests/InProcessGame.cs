using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game booted in the test's own process, as the Player boots it: FTSceneController's Awake, then
/// frames of Update and OnGUI. It is booted once, for the tests that reach inside it.
/// </summary>
public static class InProcessGame
{
	private static FTSceneController s_scene;

	public static GUIWindow Window
	{
		get { return (GUIWindow)typeof(FTSceneController).GetField("m_window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Boot()); }
	}

	public static FTSceneController Boot()
	{
		if (s_scene == null) {
			PlayerPrefs.FilePath = Path.GetTempFileName();
			s_scene = new FTSceneController();
			Call("Awake");
			Frames(1);
		}
		return s_scene;
	}

	/// <summary>Back to the title, idle, where nothing else changes state under a test.</summary>
	public static void AtTitle()
	{
		Boot();
		// The game never goes from the title to the title. The transition drops the music stream but keeps
		// its track's name, so the title's track would not start again. The music is stopped first, as
		// the sky does before it leaves.
		Audio.StopMusic();
		GameState.TransitionToState(AppContext.TITLE);
		Frames(300);
	}

	public static void Frames(int count)
	{
		for (; count > 0; count--) {
			Time.NextFrame();
			Call("Update");
			Event.current = new Event { type = EventType.Repaint };
			Call("OnGUI");
		}
	}

	/// <summary>Presses and releases at a point of the window, counted from the top left.</summary>
	public static void Tap(float x, float y)
	{
		Input.SetMouse(true, x, Screen.height - y);
		Frames(1);
		Input.SetMouse(false, x, Screen.height - y);
		Frames(1);
	}

	/// <summary>Every view under view, depth first.</summary>
	public static System.Collections.Generic.IEnumerable<GUIView> Views(GUIView view)
	{
		foreach (GUIView sub in view.Subviews) {
			yield return sub;
			foreach (GUIView inner in Views(sub))
				yield return inner;
		}
	}

	private static void Call(string method)
	{
		typeof(FTSceneController).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s_scene, null);
	}
}
