// Stand-in for easy.JSON (a Hashtable/ArrayList JSON encoder and decoder). Whole numbers come back
// as boxed Int32 when they fit, else Int64; fractions as double. JsonDecode gives null for text it
// cannot read (an empty string too).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace easy
{
	public static class JSON
	{
		public static string JsonEncode(object json)
		{
			StringBuilder sb = new StringBuilder();
			Encode(json, sb);
			return sb.ToString();
		}

		public static object JsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static void Encode(object value, StringBuilder sb)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string s)
			{
				sb.Append('"').Append(JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping)).Append('"');
			}
			else if (value is bool b)
			{
				sb.Append(b ? "true" : "false");
			}
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
						sb.Append(',');
					first = false;
					Encode(entry.Key.ToString(), sb);
					sb.Append(':');
					Encode(entry.Value, sb);
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					Encode(list[i], sb);
				}
				sb.Append(']');
			}
			else if (value is double || value is float || value is decimal)
			{
				sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value.GetType().IsPrimitive)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				throw new ArgumentException("easy.JSON cannot encode " + value.GetType());
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
						table[p.Name] = ToObject(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					int i;
					long l;
					if (e.TryGetInt32(out i))
						return i;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
