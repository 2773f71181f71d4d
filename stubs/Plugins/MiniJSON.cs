// Stand-in for the MiniJSON plugin (see README), written from its callers: Serialize and
// Deserialize between JSON text and dictionaries, lists, strings, numbers, booleans and null,
// handing the text itself on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize (object obj)
		{
			MemoryStream stream = new MemoryStream ();
			using (Utf8JsonWriter writer = new Utf8JsonWriter (stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
				Write (writer, obj);
			}
			return Encoding.UTF8.GetString (stream.ToArray ());
		}

		static void Write (Utf8JsonWriter writer, object value)
		{
			if (value is string) {
				writer.WriteStringValue ((string)value);
			} else if (value is IDictionary) {
				writer.WriteStartObject ();
				foreach (DictionaryEntry entry in (IDictionary)value) {
					writer.WritePropertyName (entry.Key.ToString ());
					Write (writer, entry.Value);
				}
				writer.WriteEndObject ();
			} else if (value is IEnumerable) {
				writer.WriteStartArray ();
				foreach (object item in (IEnumerable)value) {
					Write (writer, item);
				}
				writer.WriteEndArray ();
			} else if (value is System.IConvertible && ((System.IConvertible)value).GetTypeCode () >= System.TypeCode.SByte && ((System.IConvertible)value).GetTypeCode () <= System.TypeCode.UInt64) {
				writer.WriteNumberValue (System.Convert.ToInt64 (value));
			} else {
				// A bool, float or double is written as a string here, such as "True", where
				// MiniJSON writes true, false or a number.
				writer.WriteStringValue (value.ToString ());
			}
		}

		public static object Deserialize (string json)
		{
			try {
				using (JsonDocument document = JsonDocument.Parse (json)) {
					return Read (document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Read (JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object> ();
				foreach (JsonProperty property in element.EnumerateObject ()) {
					dict [property.Name] = Read (property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object> ();
				foreach (JsonElement item in element.EnumerateArray ()) {
					list.Add (Read (item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString ();
			case JsonValueKind.Number:
				return element.GetInt64 ();
			// true and false read back as null here; MiniJSON gives a bool.
			default:
				return null;
			}
		}
	}
}
