using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>The gift panel: one tab per GiftId, in enum order (tab 4 = TotalRecharge).</summary>
    public static void FillGiftPanel(GiftManager gifts)
    {
        GameObject root = gifts.gameObject;
        gifts.title = Child(root, "Title").AddComponent<Text>();
        gifts.giftContents = ((GiftId[])Enum.GetValues(typeof(GiftId))).Select(id => new GiftContent
        {
            giftId = id,
            name = id.ToString(),
            selectButton = Child(root, id + "Select"),
            unselectButton = Child(root, id + "Unselect"),
            content = Child(root, id + "Content"),
            tips = Child(root, id + "Tips"),
            scrollContent = Child(root, id + "Scroll").AddComponent<RectTransform>(),
        }).ToArray();
    }

    /// <summary>The gift panel prefab UIController.showGiftCamera instantiates (never in the scene itself).</summary>
    public static GameObject GiftPanelPrefab()
    {
        GameObject prefab = new GameObject("GiftCamera");
        prefab.SetActive(false);
        FillGiftPanel(prefab.AddComponent<GiftManager>());
        return prefab;
    }
}
