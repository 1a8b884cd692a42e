using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's save store, used like PlayerPrefs. It lives on this machine as the JSON object
/// "TactilePlayerData.json" under Application.persistentDataPath, written on every change and read
/// again whenever that path changes. Once the server's copy is loaded (initPlayerData, at login),
/// the whole store is also sent to the server (HttpData.saveData) a few seconds after changes, until
/// CloseAutoSave.
/// </summary>
public static class TactilePlayerData
{
    private const string FILE_NAME = "TactilePlayerData.json";
    /// <summary>
    /// Seconds from a change to the upload; the changes made meanwhile go in the same upload.
    /// </summary>
    private const float AUTO_SAVE_DELAY = 5f;

    private static Hashtable _data;
    private static string _dataPath;
    private static bool _autoSave;
    /// <summary>
    /// Runs the upload waiting to go; null (also once its object is destroyed) when none waits.
    /// </summary>
    private static FiberCtrl _autoSaveRunner;

    private static Hashtable data
    {
        get
        {
            string path = Application.persistentDataPath;
            if (_data == null || path != _dataPath)
            {
                _dataPath = path;
                _data = null;
                string file = Path.Combine(path, FILE_NAME);
                if (File.Exists(file))
                {
                    _data = MiniJsonExtensions.hashtableFromJson(File.ReadAllText(file));
                }
                if (_data == null)
                {
                    _data = new Hashtable();
                }
                // Another save folder is another run: not logged in yet.
                _autoSave = false;
            }
            return _data;
        }
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        object value = data[key];
        if (isNumber(value))
        {
            return System.Convert.ToInt32(value);
        }
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        set(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        object value = data[key];
        if (isNumber(value))
        {
            return System.Convert.ToSingle(value);
        }
        return defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        set(key, value);
    }

    public static string GetString(string key, string defaultValue = null)
    {
        string value = data[key] as string;
        if (value != null)
        {
            return value;
        }
        return defaultValue;
    }

    public static void SetString(string key, string value)
    {
        set(key, value);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        object value = data[key];
        if (value is bool)
        {
            return (bool)value;
        }
        return defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        set(key, value);
    }

    public static bool HasKey(string key)
    {
        return data.ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        data.Remove(key);
        save();
    }

    /// <summary>
    /// Replaces the whole store with the server's copy (a JSON object; anything else empties it)
    /// and starts the automatic upload.
    /// </summary>
    public static void initPlayerData(string json)
    {
        Hashtable table = data;
        table.Clear();
        Hashtable server = MiniJsonExtensions.hashtableFromJson(json);
        if (server != null)
        {
            foreach (DictionaryEntry entry in server)
            {
                table[entry.Key] = entry.Value;
            }
        }
        writeFile();
        _autoSave = true;
    }

    /// <summary>
    /// Stops the automatic upload until the next initPlayerData; the local file is still written.
    /// </summary>
    public static void CloseAutoSave()
    {
        _autoSave = false;
    }

    private static bool isNumber(object value)
    {
        return value is int || value is long || value is float || value is double;
    }

    private static void set(string key, object value)
    {
        data[key] = value;
        save();
    }

    private static void save()
    {
        writeFile();
        if (_autoSave && _autoSaveRunner == null && HttpData.instance != null)
        {
            _autoSaveRunner = FiberCtrl.Pool;
            _autoSaveRunner.Run(autoSave(), false);
        }
    }

    private static void writeFile()
    {
        Directory.CreateDirectory(_dataPath);
        File.WriteAllText(Path.Combine(_dataPath, FILE_NAME), _data.toJson());
    }

    private static IEnumerator autoSave()
    {
        yield return new WaitForSeconds(AUTO_SAVE_DELAY);
        _autoSaveRunner = null;
        if (_autoSave && HttpData.instance != null)
        {
            HttpData.instance.saveData(data.toJson());
        }
    }
}
