using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the game's assets by name. A bundle is a folder of the resource folder; while it is loaded
/// its assets are found by their names, the latest loaded bundle first. Initialize loads Common, the
/// assets needed before any bundle (the load screen). LoadAsset reads a single asset by its path.
/// </summary>
public static class ResourceManager
{
	public const string COMMON = "Common";

	private static List<string> s_loaded_names = new List<string>();
	private static Dictionary<string, Dictionary<string, Object>> s_bundles = new Dictionary<string, Dictionary<string, Object>>();
	private static Queue<string> s_pending = new Queue<string>();
	private static int s_pending_total;

	public static void Initialize()
	{
		LoadBundle(COMMON);
	}

	/// <summary>
	/// The asset at a path of the resource folder, such as "DB/Common/db.platform", or null.
	/// </summary>
	public static Object LoadAsset(string path)
	{
		Object asset = Resources.Load(path);
		if (asset == null) {
			Debug.LogError("[ResourceManager] No asset at " + path);
		}
		return asset;
	}

	/// <summary>
	/// The asset of that name in the loaded bundles, or null.
	/// </summary>
	public static Object GetAsset(string name)
	{
		for (int i = s_loaded_names.Count - 1; i >= 0; i--) {
			Object asset;
			if (s_bundles[s_loaded_names[i]].TryGetValue(name, out asset)) {
				return asset;
			}
		}
		Debug.LogError("[ResourceManager] No asset named " + name);
		return null;
	}

	public static void LoadBundle(string bundle)
	{
		if (s_bundles.ContainsKey(bundle)) {
			return;
		}
		Dictionary<string, Object> assets = new Dictionary<string, Object>();
		foreach (Object asset in Resources.LoadAll(bundle)) {
			assets[asset.name] = asset;
		}
		s_bundles[bundle] = assets;
		s_loaded_names.Add(bundle);
	}

	/// <summary>
	/// Queues the bundles; each call of GetLoadingProgress loads the next one.
	/// </summary>
	public static void LoadBundlesAsync(string[] bundles)
	{
		foreach (string bundle in bundles) {
			s_pending.Enqueue(bundle);
		}
		s_pending_total = s_pending.Count;
	}

	/// <summary>
	/// Loads the next queued bundle and tells how much of the queue is loaded, from 0 to 1.
	/// </summary>
	public static float GetLoadingProgress()
	{
		if (s_pending.Count > 0) {
			LoadBundle(s_pending.Dequeue());
		}
		return s_pending_total == 0 ? 1f : 1f - (float)s_pending.Count / s_pending_total;
	}

	public static void UnloadBundles(string[] bundles)
	{
		foreach (string bundle in bundles) {
			s_bundles.Remove(bundle);
			s_loaded_names.Remove(bundle);
		}
	}

	/// <summary>
	/// Assets of unloaded bundles are no longer held here, so the garbage collector frees them.
	/// </summary>
	public static void UnloadUnusedAssets()
	{
	}
}
