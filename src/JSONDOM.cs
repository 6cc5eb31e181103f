using System.Collections;
using System.Text.Json;

/// <summary>
/// A JSON text as plain values: objects become Hashtables, arrays ArrayLists, strings and numbers
/// strings (numbers keep their text), true and false bools, null null.
/// </summary>
public class JSONDOM
{
	private object m_root;

	public JSONDOM(string text)
	{
		using (JsonDocument doc = JsonDocument.Parse(text)) {
			m_root = Convert(doc.RootElement);
		}
	}

	public object GetRoot()
	{
		return m_root;
	}

	private static object Convert(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) {
				table[p.Name] = Convert(p.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) {
				list.Add(Convert(item));
			}
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			return e.GetRawText();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}
		return null;
	}
}
