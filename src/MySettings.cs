/*
 * Holds game-wide static settings, and the MySettings component's Awake pushes its inspector flags
 * into SlashTools and sets frame rate, audio and time scale. MyLanguages is the serializable
 * per-language entry that FontSwitch applies.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MySettings : MonoBehaviour
{
    public bool cancelLocalization;
    public bool cancelTutorial;

    public static int gridWitdh = 4;
    public static int gridHeight = 25;
    /// <summary>
    /// Computed once at type initialization as 4 × 25 = 100; later changes to the width or height
    /// do not update it.
    /// </summary>
    public static int gridTotal = gridWitdh * gridHeight;
    public static string emptyGridName = "Slot";

    public static int BattlePotionTotal = 3;
    public static int InfinityBattleTimes = 1;

    public static int BattleScale = 2;
    public static int NormalScale = 1;

    public static bool isRelogin = false;

    public static bool INCLUDE_SDK = true;
    public static string Report_Server_Url = "http://203.0.113.13:8080/Tinywow";
    
    private void Awake()
    {
        // FontSwitch.Start reads these static flags, so this Awake has to run before it.
        SlashTools.cancelLocalization = cancelLocalization;
        SlashTools.cancelTutorial = cancelTutorial;

        Application.targetFrameRate = 60;
        AudioManager.Init();
        Time.timeScale = 1;
    }
}

[System.Serializable]
public class MyLanguages
{
    public string info;
    public SystemLanguage language;
    public int size;
    public bool enableTest = false;

    public Text GetText(Text target)
    {
		target.text = info;
        // A size of 0 or less keeps the Text's current font size.
        if (size > 0)
        {
            target.fontSize = size;
        }
        return target;
    }
}
