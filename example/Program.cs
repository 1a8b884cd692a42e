using System;
using UnityEngine;
using UnityEngine.UI;
using cn.bmob.api;

/// <summary>
/// The host's part of the start: starts the server stand-in on this machine, builds the first
/// scene's objects, runs frames, prints each scene that the game asks for and builds the objects
/// of the "Start" (Login) and "Loading" (LoaidngTipSwitch) scenes when they load.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Stubs.GameServer server = Stubs.GameServer.Start();
        MySettings.Report_Server_Url = server.Url;
        Console.WriteLine("server stand-in at " + server.Url);

        GameObject settings = new GameObject("MySettings");
        settings.AddComponent<MySettings>();

        GameObject serverManager = new GameObject("ServerManager");
        // The object stays inactive while its three components are added, so their Awake runs only
        // once all three exist, when SetActive(true) activates it.
        serverManager.SetActive(false);
        serverManager.AddComponent<BmobUnity>();
        serverManager.AddComponent<ServerManager>();
        serverManager.AddComponent<HttpData>();
        serverManager.SetActive(true);

        GameObject logo = new GameObject("Logo");
        // Kept inactive until sence.logo is assigned, so LogoSence's Awake already finds its
        // Image.
        logo.SetActive(false);
        LogoSence sence = logo.AddComponent<LogoSence>();
        sence.logo = logo.AddComponent<Image>();
        logo.SetActive(true);

        // Remembered so that only a change of scene name triggers the handling inside the loop.
        string scene = Application.loadedLevelName;
        for (int frame = 0; frame < 60 * 8; frame++)
        {
            Host.RunFrames(1);
            // 1000 / 60 is integer division, 16 ms, so the loop runs at about 62 frames per real
            // second.
            System.Threading.Thread.Sleep(1000 / 60);
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("t=" + Time.time.ToString("0.00") + "s: the game loads scene \"" + scene + "\"");
                if (scene == "Start")
                {
                    new GameObject("Login").AddComponent<Login>();
                }
                else if (scene == "Loading")
                {
                    GameObject loading = new GameObject("Loading");
                    // Same pattern as the logo: the empty tips list and the loading Text are
                    // assigned before activation runs Awake.
                    loading.SetActive(false);
                    LoaidngTipSwitch tips = loading.AddComponent<LoaidngTipSwitch>();
                    tips.tips = new System.Collections.Generic.List<GameObject>();
                    tips.loading = loading.AddComponent<Text>();
                    loading.SetActive(true);
                }
                else if (scene == "Home")
                {
                    Console.WriteLine("logged in as " + PlayerData.getPlayerName() + " (uid " + PlayerData.getPlayerUid() + ")");
                    // Reaching "Home" ends the run early; otherwise the loop stops after 480
                    // frames.
                    break;
                }
            }
        }
        server.Stop();
    }
}
