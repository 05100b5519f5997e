/*
 * Parses JSON text with System.Text.Json and rebuilds it as plain dictionaries, lists and
 * primitives, so callers never hold a JsonDocument after it is disposed.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	/// <summary>
	/// JSON in MiniJSON's shape: objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
	/// numbers long or double, plus string, bool and null.
	/// </summary>
	public static class HNJson
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				// Malformed text returns null, the same as the literal null, so callers cannot
				// tell them apart.
				return null;
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dic = new Dictionary<string, object>();
					// A repeated key keeps its last value.
					foreach (JsonProperty p in e.EnumerateObject()) dic[p.Name] = ToObject(p.Value);
					return dic;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					// Whole numbers in long range stay long, e.g. 42; others such as 1.5 or 1e30
					// become double.
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
