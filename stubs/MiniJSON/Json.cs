// Stand-in for the MiniJSON plug-in (MiniJSON.Json): parsing and writing are handed on to System.Text.Json.
// Deserialize gives Dictionary<string, object>, List<object>, long, double, string, bool or null (null for text that is not JSON).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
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

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return System.Text.Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) w.WriteNullValue();
			else if (value is string s) w.WriteStringValue(s);
			else if (value is bool b) w.WriteBooleanValue(b);
			else if (value is char c) w.WriteStringValue(c.ToString());
			else if (value is IDictionary d)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in d)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (value is IList list)
			{
				w.WriteStartArray();
				foreach (object item in list) Write(w, item);
				w.WriteEndArray();
			}
			else if (value is float f) w.WriteNumberValue(f);
			else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort)
				w.WriteNumberValue(Convert.ToInt64(value));
			else if (value is ulong ul) w.WriteNumberValue(ul);
			else if (value is double || value is decimal) w.WriteNumberValue(Convert.ToDouble(value));
			else w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}
