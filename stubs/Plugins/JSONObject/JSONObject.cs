// Stand-in for JSONObject (Defective Studios' JSON parser for Unity): parses JSON text into a tree
// of objects, arrays and values (System.Text.Json does the parsing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    private enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    private Type type;
    private string raw;
    public string str;
    public List<JSONObject> list;
    private List<string> keys;

    /// <summary>
    /// Parses the text; text that isn't JSON gives a null object. Nesting deeper than maxDepth
    /// levels is left out (-2: no limit), as JSONObject does.
    /// </summary>
    public JSONObject(string str, int maxDepth = -2)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(str ?? "", new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                Read(doc.RootElement, maxDepth);
            }
        }
        catch (JsonException)
        {
            type = Type.NULL;
        }
    }

    private JSONObject(JsonElement e, int maxDepth)
    {
        Read(e, maxDepth);
    }

    private void Read(JsonElement e, int maxDepth)
    {
        int inner = maxDepth < -1 ? -2 : maxDepth - 1;
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                keys = new List<string>();
                list = new List<JSONObject>();
                if (maxDepth != -1)
                {
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        keys.Add(p.Name);
                        list.Add(new JSONObject(p.Value, inner));
                    }
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = maxDepth != -1 ? e.EnumerateArray().Select(v => new JSONObject(v, inner)).ToList() : new List<JSONObject>();
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                raw = e.GetRawText();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                raw = e.GetRawText();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    /// <summary>
    /// The field of that name, or null (also when this is not an object).
    /// </summary>
    public JSONObject this[string index]
    {
        get
        {
            int i = type == Type.OBJECT ? keys.IndexOf(index) : -1;
            return i >= 0 ? list[i] : null;
        }
    }

    /// <summary>
    /// Compact JSON text; a string gives its quoted text.
    /// </summary>
    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING:
                return "\"" + str.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            case Type.NUMBER:
            case Type.BOOL:
                return raw;
            case Type.OBJECT:
                return "{" + string.Join(",", keys.Select((k, i) => "\"" + k + "\":" + list[i])) + "}";
            case Type.ARRAY:
                return "[" + string.Join(",", list) + "]";
            default:
                return "null";
        }
    }
}
