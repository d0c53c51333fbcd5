// Stand-in for the JSONObject library's text reader/writer: turns JSON text into a BecomeSDK.JSONObject tree and back,
// handing the work to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
namespace BecomeSDK
{
	public static class JSONText
	{
		static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Fills 'target' from 'text'; empty or unreadable text leaves it NULL (list null).
		public static void Parse(string text, JSONObject target)
		{
			if (string.IsNullOrWhiteSpace(text))
				return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text.Trim('\uFEFF', ' ', '\t', '\r', '\n'), readOptions))
					Fill(doc.RootElement, target);
			}
			catch (JsonException)
			{
				target.type = JSONObject.Type.NULL;
				target.list = null;
				target.keys = null;
			}
		}

		static void Fill(JsonElement e, JSONObject o)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				o.type = JSONObject.Type.OBJECT;
				o.list = new List<JSONObject>();
				o.keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JSONObject child = new JSONObject();
					Fill(p.Value, child);
					o.keys.Add(p.Name);
					o.list.Add(child);
				}
				break;
			case JsonValueKind.Array:
				o.type = JSONObject.Type.ARRAY;
				o.list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					JSONObject child = new JSONObject();
					Fill(item, child);
					o.list.Add(child);
				}
				break;
			case JsonValueKind.String:
				o.type = JSONObject.Type.STRING;
				o.str = e.GetString();
				break;
			case JsonValueKind.Number:
				o.type = JSONObject.Type.NUMBER;
				o.n = (float)e.GetDouble();
				o.numberText = e.GetRawText();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				o.type = JSONObject.Type.BOOL;
				o.b = e.GetBoolean();
				break;
			default:
				o.type = JSONObject.Type.NULL;
				break;
			}
		}

		public static string Print(JSONObject o)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writeOptions))
					Write(writer, o);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, JSONObject o)
		{
			switch (o.type)
			{
			case JSONObject.Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < o.list.Count; i++)
				{
					w.WritePropertyName(o.keys[i]);
					Write(w, o.list[i]);
				}
				w.WriteEndObject();
				break;
			case JSONObject.Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in o.list)
					Write(w, item);
				w.WriteEndArray();
				break;
			case JSONObject.Type.STRING:
				w.WriteStringValue(o.str);
				break;
			case JSONObject.Type.NUMBER:
				if (o.numberText != null)
					w.WriteRawValue(o.numberText);
				else
					w.WriteNumberValue(o.n);
				break;
			case JSONObject.Type.BOOL:
				w.WriteBooleanValue(o.b);
				break;
			default:
				w.WriteNullValue();
				break;
			}
		}
	}
}
