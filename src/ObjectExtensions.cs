using System;
using System.Globalization;

/// <summary>
/// Conversions called on loosely typed values, such as those in a decoded JSON Hashtable.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// A number (MiniJSON gives double) or numeric string as int; null gives 0.
    /// </summary>
    public static int ToInt32(this object o)
    {
        return Convert.ToInt32(o, CultureInfo.InvariantCulture);
    }
}
