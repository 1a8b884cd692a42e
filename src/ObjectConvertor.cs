using System.Collections;

/// <summary>
/// Unpacks the values of a table parsed by JsonConvertor: a row is a Hashtable, a list is an array.
/// </summary>
public class ObjectConvertor<T>
{
    public static Hashtable Object2Hashtable(object obj)
    {
        return (Hashtable)obj;
    }

    public static object[] Object2ListObject(object obj)
    {
        ICollection collection = (ICollection)obj;
        object[] list = new object[collection.Count];
        collection.CopyTo(list, 0);
        return list;
    }
}
