/// <summary>
/// Potion stock and the potion shop events. Counts are saved per PotionType under
/// "potion_&lt;PotionType&gt;".
/// </summary>
public static class PotionManager
{
    public delegate void OpenPotionShopHandler(bool open);
    public delegate void OpenPotionUpgradeHandler(bool isOpen);

    public static event OpenPotionShopHandler _openPotionShop;
    public static event OpenPotionUpgradeHandler _openPotionUpgrade;

    public static int GetPotionCount(PotionType type)
    {
        return TactilePlayerData.GetInt("potion_" + type.ToString(), 0);
    }

    /// <summary>
    /// add is added and sub subtracted; the count never goes below 0.
    /// </summary>
    public static void SetPotionCount(PotionType type, int add, int sub)
    {
        int count = GetPotionCount(type) + add - sub;
        if (count < 0)
        {
            count = 0;
        }
        TactilePlayerData.SetInt("potion_" + type.ToString(), count);
    }

    public static void OnOpenPotionShop(bool open)
    {
        if (_openPotionShop != null)
        {
            _openPotionShop(open);
        }
    }

    public static void OnOpenPotionUpgrade(bool isOpen)
    {
        if (_openPotionUpgrade != null)
        {
            _openPotionUpgrade(isOpen);
        }
    }
}
