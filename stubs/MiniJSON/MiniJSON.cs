// Stand-in for the Prime31-style MiniJSON helpers (global namespace): JSON text <-> Hashtable /
// ArrayList / double / string / bool / null. Parsing and writing are handed on to LitJson.
using System;
using System.Collections;
using System.Globalization;
using LitJson;

public static class MiniJSON
{
    /// <summary>Objects come back as Hashtable, arrays as ArrayList, every number as double;
    /// null when the text is not valid JSON.</summary>
    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            // Wrapped in an array so a bare scalar parses too; exactly one value must be inside.
            var reader = new JsonReader("[" + json + "]");
            if (!reader.Read() || reader.Token != JsonToken.ArrayStart) return null;
            ArrayList all = (ArrayList)ReadValue(reader);
            if (reader.Read() || all.Count != 1) return null;
            return all[0];
        }
        catch (Exception) { return null; }
    }

    static object ReadValue(JsonReader reader)
    {
        switch (reader.Token)
        {
            case JsonToken.ObjectStart:
                var table = new Hashtable();
                while (reader.Read() && reader.Token == JsonToken.PropertyName)
                {
                    string key = (string)reader.Value;
                    if (!reader.Read()) throw new JsonException("value expected");
                    table[key] = ReadValue(reader);
                }
                if (reader.Token != JsonToken.ObjectEnd) throw new JsonException("'}' expected");
                return table;
            case JsonToken.ArrayStart:
                var list = new ArrayList();
                while (reader.Read() && reader.Token != JsonToken.ArrayEnd) list.Add(ReadValue(reader));
                if (reader.Token != JsonToken.ArrayEnd) throw new JsonException("']' expected");
                return list;
            case JsonToken.Int: case JsonToken.Long: case JsonToken.Double:
                return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
            case JsonToken.String: case JsonToken.Boolean:
                return reader.Value;
            case JsonToken.Null:
                return null;
            default:
                throw new JsonException("unexpected " + reader.Token);
        }
    }

    /// <summary>Writes IDictionary as an object, other IEnumerables as arrays, enums as their
    /// number, numbers, bools and strings as such; anything else as its ToString().</summary>
    public static string jsonEncode(object value)
    {
        var writer = new JsonWriter { Validate = false }; // lets a bare scalar through
        WriteValue(writer, value);
        return writer.ToString();
    }

    static void WriteValue(JsonWriter w, object v)
    {
        switch (v)
        {
            case null: w.Write((string)null); break;
            case string s: w.Write(s); break;
            case bool b: w.Write(b); break;
            case Enum e: w.Write(Convert.ToInt64(e, CultureInfo.InvariantCulture)); break;
            case int or short or sbyte or byte or ushort or char: w.Write(Convert.ToInt32(v, CultureInfo.InvariantCulture)); break;
            case long or uint: w.Write(Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
            case ulong ul: w.Write(ul); break;
            case float f: w.Write(double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); break;
            case double d: w.Write(d); break;
            case decimal m: w.Write(m); break;
            case IDictionary dict:
                w.WriteObjectStart();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(w, entry.Value);
                }
                w.WriteObjectEnd();
                break;
            case IEnumerable items:
                w.WriteArrayStart();
                foreach (object item in items) WriteValue(w, item);
                w.WriteArrayEnd();
                break;
            default: w.Write(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
        }
    }
}

public static class MiniJsonExtensions
{
    /// <summary>The text's top-level object, or null when it is not a JSON object.</summary>
    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }

    public static string toJson(this Hashtable table)
    {
        return MiniJSON.jsonEncode(table);
    }
}
