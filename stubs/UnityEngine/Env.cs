// Stand-in for the Unity engine: Application (level loading, platform, language, URLs), Screen, Input and Debug
// as settable plain statics. Level loads destroy the scene objects (not DontDestroyOnLoad ones) at the end of the
// frame; no scene file is read.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        static string dataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) is string d && d.Length > 0 ? d : Path.GetTempPath(), "UnityStandIn");
        /// <summary>Settable; the folder is created when read, as Unity's always exists.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        /// <summary>The last address given to OpenURL (nothing is opened).</summary>
        public static string lastOpenedURL { get; set; }

        /// <summary>At the end of the current frame: destroys the scene objects except DontDestroyOnLoad ones and sets loadedLevelName.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingLevelOp = null; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.pendingLevel = name; Engine.pendingLevelOp = op;
            return op;
        }
        public static void OpenURL(string url) => lastOpenedURL = url;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(string name) => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}
