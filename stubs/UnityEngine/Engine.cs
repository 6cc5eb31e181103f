// Stand-in for the Unity engine's runtime services (the host is not rebuilt): logging, the frame clock,
// mouse input, the screen, URLs, PlayerPrefs in a file and the GUI event. The Player sets what Unity would.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Time
	{
		public const float FRAME = 1f / 60f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get { return time; } }

		/// <summary>Called by the host once before each frame's Update.</summary>
		public static void NextFrame() { deltaTime = FRAME; time += FRAME; }
	}

	public static class Input
	{
		private static bool s_button;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return button == 0 && s_button; }

		/// <summary>Called by the host: pointer at x,y in pixels counted from the bottom left.</summary>
		public static void SetMouse(bool down, float x, float y) { s_button = down; mousePosition = new Vector3(x, y, 0f); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class PlayerPrefs
	{
		private static string s_path = "PlayerPrefs.txt";
		private static Dictionary<string, string> s_values;

		/// <summary>The file the keys are kept in, set by the host or a test.</summary>
		public static string FilePath { get { return s_path; } set { s_path = value; s_values = null; } }

		private static Dictionary<string, string> Values()
		{
			if (s_values == null) {
				s_values = new Dictionary<string, string>();
				if (File.Exists(s_path)) {
					foreach (string line in File.ReadAllLines(s_path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
			}
			return s_values;
		}

		private static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(s_path, lines);
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key) { string v; int i; return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0; }
		public static string GetString(string key, string defaultValue) { string v; return Values().TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { Values()[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
	}

	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout }

	public class Event
	{
		public static Event current;
		public EventType type;
	}

	public enum KeyCode { None }

	public enum TextAlignment { Left, Center, Right }
}
