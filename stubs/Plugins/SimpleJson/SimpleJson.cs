// Stand-in for SimpleJson (the JSON library bundled with the pomelo client): JsonObject is a string-keyed
// dictionary whose ToString() is its JSON text, JsonArray a list printed as JSON; parsing is handed on to
// System.Text.Json. Values come out as JsonObject, JsonArray, string, long (or double), bool or null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Text that isn't valid JSON throws System.Text.Json's JsonException here, where
        /// SimpleJson throws a SerializationException.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            return Read(document.RootElement);
        }

        /// <summary>
        /// This is only a cast of the parsed value, so T must be one of the types parsing gives;
        /// SimpleJson instead converts the value into T.
        /// </summary>
        public static T DeserializeObject<T>(string json) { return (T)DeserializeObject(json); }

        public static string SerializeObject(object json)
        {
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, writerOptions)) Write(writer, json);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Read(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(Read(item));
                    return array;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); break;
                case string s: writer.WriteStringValue(s); break;
                case bool b: writer.WriteBooleanValue(b); break;
                case Enum en: writer.WriteNumberValue(Convert.ToInt64(en)); break;
                case float or double or decimal: writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture)); break;
                case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.UInt64:
                    writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture)); break;
                case IDictionary<string, object> dictionary:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in dictionary)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list) Write(writer, item);
                    writer.WriteEndArray();
                    break;
                default: writer.WriteStringValue(value.ToString()); break;
            }
        }
    }
}
