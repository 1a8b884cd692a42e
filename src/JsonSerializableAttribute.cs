using System;

/// <summary>
/// Names the JSON key of a property for JsonSerializer.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class JsonSerializableAttribute : Attribute
{
    public string key;

    public JsonSerializableAttribute(string key)
    {
        this.key = key;
    }
}
