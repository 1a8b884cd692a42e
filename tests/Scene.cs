using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of a test: a fresh engine, save store and table cache, and the objects a job's
/// scene would hold, built inactive so their fields are set before Awake, as a scene loads them.
/// </summary>
public static class Scene
{
    /// <summary>The game's server stand-in on 127.0.0.1, where every test's server calls go.</summary>
    public static readonly Stubs.GameServer Server = Stubs.GameServer.Start();

    public static void Reset()
    {
        Host.Reset();
        MySettings.Report_Server_Url = Server.Url;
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

    /// <summary>
    /// A hero prefab as the pool's inspector holds it: inactive (no lifecycle until instantiated),
    /// tag "Player", named by its class, with Players (base stats), CharacterLocalization and a
    /// SkeletonAnimation.
    /// </summary>
    public static GameObject Hero(Characters character, int str = 6, int agi = 4, int mag = 2, int sta = 5)
    {
        GameObject go = new GameObject(character.ToString());
        go.SetActive(false);
        go.tag = "Player";
        Players players = go.AddComponent<Players>();
        players.character = character;
        players.baseStr = str;
        players.baseAgi = agi;
        players.baseMag = mag;
        players.baseSta = sta;
        go.AddComponent<CharacterLocalization>().playerName = character.ToString();
        go.AddComponent<Spine.Unity.SkeletonAnimation>();
        return go;
    }

    /// <summary>
    /// The ObjectBuffer pooling the four hero prefabs, its Start run, so InstantiateObject("Warrior") works.
    /// </summary>
    public static ObjectBuffer HeroPool()
    {
        Characters[] heroes = { Characters.Warrior, Characters.Archer, Characters.Mage, Characters.Assassin };
        ObjectBuffer pool = Add<ObjectBuffer>("ObjectBuffer", b => b.objects = Array.ConvertAll(heroes,
            c => new Buffer { prefab = Hero(c), bufferSize = 1 }));
        Host.RunFrames(1);
        return pool;
    }
}
