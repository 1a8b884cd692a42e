using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of a test: a fresh engine, save store and table cache, and the objects a job's
/// scene would hold, built inactive so their fields are set before Awake, as a scene loads them.
/// </summary>
public static class Scene
{
    public static void Reset()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        DataRead.getInstance().ClearAll();
    }

    public static T Add<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (setup != null)
        {
            setup(component);
        }
        go.SetActive(true);
        return component;
    }
}
