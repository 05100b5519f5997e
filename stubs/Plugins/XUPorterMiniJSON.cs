// Stands in for XUPorter's MiniJSON (XUPorterJSON.MiniJSON, an editor plugin's JSON helper): objects
// decode to Hashtable, arrays to ArrayList, numbers to double, over System.Text.Json. Called members only.
using System.Collections;
using System.Text.Json;

namespace XUPorterJSON
{
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            try
            {
                // A null string throws here, since only JsonException is caught; MiniJSON's
                // jsonDecode returns null for it.
                using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        public static string jsonEncode(object json)
        {
            return JsonSerializer.Serialize(json);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = ToObject(p.Value);
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
