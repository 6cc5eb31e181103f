using System.Collections.Generic;

/// <summary>
/// A loaded asset that is built once and then shared through the cache under a key.
/// </summary>
public class Resource
{
	private static Dictionary<string, object> s_cache = new Dictionary<string, object>();

	/// <summary>
	/// The object stored under key, or null.
	/// </summary>
	public static object CacheFetch(string key)
	{
		object value;
		return s_cache.TryGetValue(key, out value) ? value : null;
	}

	public static void CacheStore(string key, object value)
	{
		s_cache[key] = value;
	}
}
