// Stand-in for the "JSONObject" Unity asset: a JSON value tree (object, array, string, number, bool, null) read
// from text through System.Text.Json and printed back as JSON. str is a string value unescaped; ToString() and
// Print() give the JSON text.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    static readonly JavaScriptEncoder encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

    Type type;
    string raw;
    readonly List<string> keys = new List<string>();
    readonly List<JSONObject> list = new List<JSONObject>();

    /// <summary>
    /// Here str holds the unescaped text, while the asset keeps a string's escapes as they were in
    /// the JSON and prints str back as it is.
    /// </summary>
    public string str;

    public JSONObject() { type = Type.OBJECT; }
    public JSONObject(Type t) { type = t; }
    public JSONObject(string text) : this(text, -1) { }

    /// <summary>
    /// Here maxDepth is ignored, unlike the asset, which parses only that many levels down.
    /// </summary>
    public JSONObject(string text, int maxDepth)
    {
        type = Type.NULL;
        if (string.IsNullOrWhiteSpace(text)) return;
        using JsonDocument document = JsonDocument.Parse(text);
        Read(document.RootElement);
    }

    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            // Numbers keep their JSON text and print back unchanged, while the asset parses them
            // into a number and prints that value.
            case JsonValueKind.Number: type = Type.NUMBER; raw = e.GetRawText(); break;
            case JsonValueKind.True: type = Type.BOOL; raw = "true"; break;
            case JsonValueKind.False: type = Type.BOOL; raw = "false"; break;
            default: type = Type.NULL; break;
        }
    }

    public int Count { get { return list.Count; } }
    public JSONObject this[int index] { get { return list[index]; } }

    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public void AddField(string name, int value) { AddField(name, new JSONObject(Type.NUMBER) { raw = value.ToString() }); }
    public void AddField(string name, string value) { AddField(name, Text(value)); }

    public void AddField(string name, JSONObject value)
    {
        type = Type.OBJECT;
        keys.Add(name);
        list.Add(value);
    }

    public void Add(string value) { Add(Text(value)); }

    public void Add(JSONObject value)
    {
        type = Type.ARRAY;
        list.Add(value);
    }

    static JSONObject Text(string value) { return value == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING) { str = value }; }

    public string Print(bool pretty)
    {
        using var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty, Encoder = encoder })) Write(writer);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    public override string ToString() { return Print(false); }

    void Write(Utf8JsonWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int i = 0; i < list.Count; i++)
                {
                    writer.WritePropertyName(keys[i]);
                    list[i].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (JSONObject item in list) item.Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING: writer.WriteStringValue(str); break;
            case Type.NUMBER:
            case Type.BOOL: writer.WriteRawValue(raw); break;
            default: writer.WriteNullValue(); break;
        }
    }
}
