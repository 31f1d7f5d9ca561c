// Stand-in for JSONObject (global namespace): the JSON tree the game reads its reference data and saves with.
// Parsing is handed to System.Text.Json (JsonDocument) and the result is built into a JSONObject tree;
// ToString writes compact JSON. Object keys keep their order; AddField appends.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
        MaxDepth = 512
    };

    public Type type = Type.NULL;
    // An OBJECT's values in key order (parallel to keys), or an ARRAY's items.
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public bool b;

    private float _n;
    // The number as JSON text, so that integers and parsed numbers are written back exactly.
    private string _numberText;

    public float n { get { return _n; } }

    public float f { get { return _n; } }

    // An empty object: {}.
    public JSONObject()
    {
        type = Type.OBJECT;
    }

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.NUMBER) SetNumber(0f);
    }

    public JSONObject(bool value)
    {
        type = Type.BOOL;
        b = value;
    }

    public JSONObject(Dictionary<string, JSONObject> dictionary)
    {
        type = Type.OBJECT;
        foreach (var pair in dictionary)
        {
            keys.Add(pair.Key);
            list.Add(pair.Value ?? new JSONObject(Type.NULL));
        }
    }

    // Parses JSON text. An empty text gives a NULL value; malformed text is logged and gives a NULL value.
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            using (var doc = JsonDocument.Parse(json, ParseOptions))
            {
                Build(this, doc.RootElement);
            }
        }
        catch (JsonException e)
        {
            UnityEngine.Debug.LogError("JSONObject: cannot parse JSON: " + e.Message);
        }
    }

    private static JSONObject FromString(string value)
    {
        return value == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING) { str = value };
    }

    private void SetNumber(float value)
    {
        type = Type.NUMBER;
        _n = value;
        _numberText = float.IsFinite(value) ? value.ToString("R", CultureInfo.InvariantCulture) : null;
    }

    private void SetNumber(long value)
    {
        type = Type.NUMBER;
        _n = value;
        _numberText = value.ToString(CultureInfo.InvariantCulture);
    }

    private static void Build(JSONObject node, JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                node.type = Type.OBJECT;
                foreach (var property in element.EnumerateObject())
                {
                    var child = new JSONObject(Type.NULL);
                    Build(child, property.Value);
                    node.keys.Add(property.Name);
                    node.list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                node.type = Type.ARRAY;
                foreach (var item in element.EnumerateArray())
                {
                    var child = new JSONObject(Type.NULL);
                    Build(child, item);
                    node.list.Add(child);
                }
                break;
            case JsonValueKind.String:
                node.type = Type.STRING;
                node.str = element.GetString();
                break;
            case JsonValueKind.Number:
                node.type = Type.NUMBER;
                node._numberText = element.GetRawText();
                node._n = float.Parse(node._numberText, NumberStyles.Float, CultureInfo.InvariantCulture);
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                node.type = Type.BOOL;
                node.b = element.GetBoolean();
                break;
            default:
                node.type = Type.NULL;
                break;
        }
    }

    // ---- Reading

    // The value under a key, or null when the key is absent (or this is not an object).
    public JSONObject this[string key]
    {
        get { return GetField(key); }
    }

    public JSONObject this[int index]
    {
        // Unlike the library, which gives null for an index past the end, this stub throws
        // ArgumentOutOfRangeException.
        get { return list[index]; }
    }

    public JSONObject GetField(string key)
    {
        if (type != Type.OBJECT) return null;
        int index = keys.IndexOf(key);
        return index < 0 ? null : list[index];
    }

    public bool HasField(string key)
    {
        return type == Type.OBJECT && keys.Contains(key);
    }

    // ---- Writing

    public void AddField(string key, string value) { AddField(key, FromString(value)); }

    public void AddField(string key, bool value) { AddField(key, new JSONObject(value)); }

    public void AddField(string key, int value)
    {
        var number = new JSONObject(Type.NULL);
        number.SetNumber(value);
        AddField(key, number);
    }

    public void AddField(string key, float value)
    {
        var number = new JSONObject(Type.NULL);
        number.SetNumber(value);
        AddField(key, number);
    }

    /// <summary>
    /// The library turns a value of another type into an object, keying array items by their index,
    /// and skips a null value; this stub throws for anything but NULL or OBJECT and stores null as
    /// a NULL value.
    /// </summary>
    public void AddField(string key, JSONObject value)
    {
        if (type == Type.NULL) type = Type.OBJECT;
        if (type != Type.OBJECT) throw new System.InvalidOperationException("JSONObject.AddField on a " + type + " value");
        keys.Add(key);
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    public void Add(bool value) { Add(new JSONObject(value)); }

    /// <summary>
    /// The library turns a value of any type into an array and skips a null value; this stub throws
    /// for anything but NULL or ARRAY and stores null as a NULL value.
    /// </summary>
    public void Add(JSONObject value)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        if (type != Type.ARRAY) throw new System.InvalidOperationException("JSONObject.Add on a " + type + " value");
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    // ---- Output

    private static readonly JsonWriterOptions WriteOptions = new JsonWriterOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        SkipValidation = true
    };

    // Compact JSON.
    public override string ToString()
    {
        using (var stream = new MemoryStream())
        {
            using (var writer = new Utf8JsonWriter(stream, WriteOptions))
            {
                Write(writer);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private void Write(Utf8JsonWriter writer)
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
                foreach (var item in list) item.Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING:
                if (str == null) writer.WriteNullValue();
                else writer.WriteStringValue(str);
                break;
            case Type.NUMBER:
                // NaN and infinities have no JSON form.
                if (_numberText == null) writer.WriteNullValue();
                else writer.WriteRawValue(_numberText, true);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(b);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}
