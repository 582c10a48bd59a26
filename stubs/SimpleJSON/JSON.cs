// Stand-in for SimpleJSON's JSON class: JSON.Parse reads JSON text into a JSONNode tree.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return ToNode(doc.RootElement);
		}

		private static JSONNode ToNode(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
						obj.Add(p.Name, ToNode(p.Value));
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(ToNode(item));
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				case JsonValueKind.Number:
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JSONData(e.GetRawText(), false);
				default:
					// A JSON null gives an empty node whose Value is "" here; SimpleJSON's null
					// node has Value "null".
					return new JSONNode();
			}
		}
	}
}
