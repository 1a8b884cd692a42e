/*
 * Logs each analytics event with Debug.Log instead of sending it, as "Analyse: " followed by the
 * event name and its arguments.
 */
using UnityEngine;

/// <summary>
/// Stand-in of the analytics service: every event is only written to the log with Debug.Log.
/// </summary>
public static class AnalyseUtil
{
    public static void firstOpenDiamondShop()
    {
        Debug.Log("Analyse: firstOpenDiamondShop");
    }

    public static void firstOpenEquipUpgrade()
    {
        Debug.Log("Analyse: firstOpenEquipUpgrade");
    }

    public static void firstOpenGiftPanel()
    {
        Debug.Log("Analyse: firstOpenGiftPanel");
    }

    public static void firstOpenPetPanel()
    {
        Debug.Log("Analyse: firstOpenPetPanel");
    }

    public static void levelUp()
    {
        Debug.Log("Analyse: levelUp");
    }

    public static void goldCost(int amount, GoldCost action, string param)
    {
        // Enums print by name, so goldCost(50, GoldCost.UpgradeEquip, null) logs "Analyse:
        // goldCost 50 UpgradeEquip " with a null param adding nothing.
        Debug.Log("Analyse: goldCost " + amount + " " + action + " " + param);
    }

    public static void diamondCost(int amount, DiamondCost action, string param)
    {
        Debug.Log("Analyse: diamondCost " + amount + " " + action + " " + param);
    }

    public static void endLevel(string levelId, bool isWin)
    {
        // endLevel("3", false) logs "Analyse: endLevel 3 lose".
        Debug.Log("Analyse: endLevel " + levelId + " " + (isWin ? "win" : "lose"));
    }
}
