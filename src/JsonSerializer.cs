using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Copies the properties marked [JsonSerializable("key")] to and from a Hashtable under their keys;
/// other members are left out.
/// </summary>
public static class JsonSerializer
{
    public static Hashtable ObjectToHashtable(object obj)
    {
        Hashtable table = new Hashtable();
        foreach (PropertyInfo property in obj.GetType().GetProperties())
        {
            JsonSerializableAttribute attribute = (JsonSerializableAttribute)Attribute.GetCustomAttribute(property, typeof(JsonSerializableAttribute));
            if (attribute != null)
            {
                table[attribute.key] = property.GetValue(obj, null);
            }
        }
        return table;
    }

    /// <summary>
    /// Keys missing from the table leave the property at its default. Values are converted to the
    /// property type (MiniJSON gives numbers as double; enums are written as their number).
    /// </summary>
    public static T HashtableToObject<T>(Hashtable table) where T : new()
    {
        object obj = new T();
        foreach (PropertyInfo property in typeof(T).GetProperties())
        {
            JsonSerializableAttribute attribute = (JsonSerializableAttribute)Attribute.GetCustomAttribute(property, typeof(JsonSerializableAttribute));
            if (attribute != null && table.ContainsKey(attribute.key))
            {
                property.SetValue(obj, convert(table[attribute.key], property.PropertyType), null);
            }
        }
        return (T)obj;
    }

    private static object convert(object value, Type type)
    {
        if (value == null)
        {
            return null;
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
