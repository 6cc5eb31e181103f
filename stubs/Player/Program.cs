// Stand-in for the Unity player (the host is not rebuilt): it creates the scene's FTSceneController, calls
// Awake, then runs frames (Update, then OnGUI with a Repaint event) while it plays a script of taps.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	private static MonoBehaviour s_scene;
	private static string s_states = "";

	public static int Main(string[] args)
	{
		string script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--size") {
				string[] wh = args[++i].Split('x');
				Screen.width = int.Parse(wh[0]);
				Screen.height = int.Parse(wh[1]);
			} else if (args[i] == "--prefs") {
				PlayerPrefs.FilePath = args[++i];
			} else if (args[i] == "--seed") {
				UnityEngine.Random.seed = int.Parse(args[++i]);
			} else {
				script = args[i];
			}
		}

		// Unity finds the scene's behaviour by its type name.
		Type type = Type.GetType("FTSceneController, Game", true);
		s_scene = (MonoBehaviour)Activator.CreateInstance(type);
		// Only Awake runs before the frames, unlike Unity, which also calls Start before the first
		// Update.
		Call("Awake");
		ReportStates();

		TextReader input = script == null ? Console.In : new StreamReader(script);
		for (string line = input.ReadLine(); line != null; line = input.ReadLine()) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) {
				continue;
			}
			switch (w[0]) {
			case "wait":
				for (int n = int.Parse(w[1]); n > 0; n--) Frame();
				break;
			case "tap":
				Mouse(true, w[1], w[2]);
				Frame();
				Mouse(false, w[1], w[2]);
				Frame();
				break;
			case "drag":
				Drag(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
				break;
			case "pause":
				Call("OnApplicationPause", true);
				break;
			case "resume":
				Call("OnApplicationPause", false);
				break;
			case "dump":
				Dump((GUIView)Field(s_scene, "m_window"), 0);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
		return 0;
	}

	private static void Frame()
	{
		Time.NextFrame();
		Call("Update");
		// Each frame's OnGUI gets only a Repaint event, unlike Unity, which also sends a Layout
		// event and mouse events, so taps reach the game only through Input.
		Event.current = new Event { type = EventType.Repaint };
		Call("OnGUI");
		ReportStates();
	}

	private static void Mouse(bool down, string x, string y)
	{
		Input.SetMouse(down, float.Parse(x), Screen.height - float.Parse(y));
	}

	private static void Drag(float x1, float y1, float x2, float y2)
	{
		const int STEPS = 10;
		for (int i = 0; i <= STEPS; i++) {
			float t = (float)i / STEPS;
			Input.SetMouse(true, x1 + (x2 - x1) * t, Screen.height - (y1 + (y2 - y1) * t));
			Frame();
		}
		Input.SetMouse(false, x2, Screen.height - y2);
		Frame();
	}

	private static void Call(string method, params object[] args)
	{
		s_scene.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(s_scene, args);
	}

	private static object Field(object owner, string name)
	{
		Type type = owner as Type ?? owner.GetType();
		FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		return field.GetValue(owner is Type ? null : owner);
	}

	/// <summary>Prints the GameState stack, bottom to top, whenever it changes.</summary>
	private static void ReportStates()
	{
		GameState[] stack = (GameState[])Field(typeof(GameState), "s_stack");
		int count = (int)Field(typeof(GameState), "s_stack_idx");
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < count; i++) {
			sb.Append(i > 0 ? " " : "").Append(stack[i].GetType().Name);
		}
		if (sb.ToString() != s_states) {
			s_states = sb.ToString();
			Console.WriteLine("state: " + s_states);
		}
	}

	private static void Dump(GUIView view, int depth)
	{
		float scale = Screen.width / (float)FTRuntime.WIDTH;
		Rect r = view.ConvertRectToGUIView(new Rect(0, 0, view.Frame.width, view.Frame.height), null);
		string text = view is LabelView ? " \"" + ((LabelView)view).Text + "\"" : "";
		Console.WriteLine(new string(' ', depth * 2) + view.GetType().Name + " " + (view.Name ?? "-") +
			string.Format(" ({0},{1},{2},{3})", r.x * scale, r.y * scale, r.width * scale, r.height * scale) +
			(view.Hidden ? " hidden" : "") + text);
		foreach (GUIView child in view.Subviews) {
			Dump(child, depth + 1);
		}
	}
}
