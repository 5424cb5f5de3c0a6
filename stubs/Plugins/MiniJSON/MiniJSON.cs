// Stand-in for MiniJSON: jsonEncode/jsonDecode handed on to System.Text.Json; objects decode to Hashtable,
// arrays to ArrayList, numbers to double.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	// Returns null when the text is not valid JSON.
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return decode(doc.RootElement);
		}
		catch (Exception) { return null; }
	}

	static object decode(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = decode(p.Value);
				return h;
			case JsonValueKind.Array:
				ArrayList a = new ArrayList();
				foreach (JsonElement v in e.EnumerateArray()) a.Add(decode(v));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object json)
	{
		MemoryStream stream = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(stream)) encode(w, json);
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	static void encode(Utf8JsonWriter w, object o)
	{
		switch (o)
		{
			case null: w.WriteNullValue(); break;
			case string s: w.WriteStringValue(s); break;
			case bool b: w.WriteBooleanValue(b); break;
			case float f: w.WriteNumberValue(f); break;
			case double d: w.WriteNumberValue(d); break;
			case decimal m: w.WriteNumberValue(m); break;
			case ulong u: w.WriteNumberValue(u); break;
			case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(o)); break;
			case IDictionary dict:
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict) { w.WritePropertyName(entry.Key.ToString()); encode(w, entry.Value); }
				w.WriteEndObject();
				break;
			case IList list:
				w.WriteStartArray();
				foreach (object item in list) encode(w, item);
				w.WriteEndArray();
				break;
			default: w.WriteStringValue(o.ToString()); break;
		}
	}
}
