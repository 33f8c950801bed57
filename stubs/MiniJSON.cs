// Stand-in for the MiniJSON script that the game imports: JSON to and from Hashtable, ArrayList, string, number and bool, handed on to System.Text.Json.
using System.Collections;
using System.Linq;
using System.Text.Json;

public static class MiniJSON {
	public static string jsonEncode(object json) => JsonSerializer.Serialize(json);

	public static object jsonDecode(string json) {
		try { return Read(JsonDocument.Parse(json).RootElement); } catch (JsonException) { return null; }
	}

	static object Read(JsonElement e) => e.ValueKind switch {
		JsonValueKind.Object => new Hashtable(e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value))),
		JsonValueKind.Array => new ArrayList(e.EnumerateArray().Select(Read).ToList()),
		JsonValueKind.String => e.GetString(),
		JsonValueKind.Number => e.GetDouble(),
		JsonValueKind.True => true,
		JsonValueKind.False => false,
		_ => null,
	};
}
