using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// JSON text to and from objects, handed on to LitJson. Json2Object gives the shapes the data
/// tables need, because their rows are written into fields with FieldInfo.SetValue: objects as
/// Hashtable, whole numbers as int (long when too big), other numbers as double, arrays of plain
/// values as string[] and arrays holding objects or arrays as object[].
/// </summary>
public class JsonConvertor<T>
{
    public static T Json2Object(string json)
    {
        JsonReader reader = new JsonReader(json);
        reader.Read();
        return (T)readValue(reader);
    }

    public static string Object2Json(T obj)
    {
        return JsonMapper.ToJson(obj);
    }

    public static List<T> Json2ObjectGroup(string json)
    {
        return JsonMapper.ToObject<List<T>>(json);
    }

    private static object readValue(JsonReader reader)
    {
        switch (reader.Token)
        {
            case JsonToken.ObjectStart:
                Hashtable table = new Hashtable();
                while (reader.Read() && reader.Token == JsonToken.PropertyName)
                {
                    string key = (string)reader.Value;
                    reader.Read();
                    table[key] = readValue(reader);
                }
                return table;
            case JsonToken.ArrayStart:
                List<object> items = new List<object>();
                bool plain = true;
                while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
                {
                    object item = readValue(reader);
                    plain = plain && !(item is Hashtable) && !(item is Array);
                    items.Add(item);
                }
                if (plain)
                {
                    return items.ConvertAll(item => Convert.ToString(item, CultureInfo.InvariantCulture)).ToArray();
                }
                return items.ToArray();
            case JsonToken.Null:
                return null;
            default:
                object value = reader.Value;
                if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                {
                    return (int)(long)value;
                }
                return value;
        }
    }
}
