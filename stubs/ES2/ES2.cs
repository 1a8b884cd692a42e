// Stand-in for Easy Save 2 (global namespace like the library): values saved by path
// "file?tag=key" into a JSON file under Application.persistentDataPath (one member per tag), and
// the ES2Type / ES2Writer / ES2Reader trio as plain in-memory value lists.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

public static class ES2
{
    public static void Save<T>(T value, string path)
    {
        string file = FileOf(path, out string tag);
        JsonData all = ReadFile(file);
        all[tag] = JsonMapper.ToObject(JsonMapper.ToJson(new T[] { value }))[0]; // LitJson maps arrays, not bare values
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, all.ToJson());
    }

    /// <summary>The saved value; default(T) when the file or the tag does not exist (stand-in
    /// choice: the game calls Load without checking first).</summary>
    public static T Load<T>(string path)
    {
        string file = FileOf(path, out string tag);
        JsonData all = ReadFile(file);
        if (!((System.Collections.IDictionary)all).Contains(tag)) return default(T);
        JsonData value = all[tag];
        return JsonMapper.ToObject<T[]>("[" + (value == null ? "null" : value.ToJson()) + "]")[0];
    }

    static string FileOf(string path, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? "" : path.Substring(q + 5);
        string name = q < 0 ? path : path.Substring(0, q);
        return Path.IsPathRooted(name) ? name : Path.Combine(UnityEngine.Application.persistentDataPath, name);
    }

    static JsonData ReadFile(string file)
    {
        JsonData all = File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : null;
        if (all == null || !all.IsObject) { all = new JsonData(); all.SetJsonType(JsonType.Object); }
        return all;
    }
}

/// <summary>Custom type (de)serializer base: ES2_Sprite derives from it.</summary>
public abstract class ES2Type
{
    public readonly Type type;
    public int key;

    protected ES2Type(Type type) { this.type = type; }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
}

/// <summary>Records the written values in order.</summary>
public class ES2Writer
{
    public readonly List<object> values = new List<object>();

    public void Write<T>(T value) { values.Add(value); }
}

/// <summary>Hands back values in the order they were written.</summary>
public class ES2Reader
{
    readonly List<object> values;
    int next;

    public ES2Reader(IEnumerable<object> values) { this.values = new List<object>(values); }

    public T Read<T>()
    {
        if (next >= values.Count) throw new EndOfStreamException("ES2Reader: no more values");
        return (T)values[next++];
    }
}
