using System.Collections.Generic;

/// <summary>
/// Events for opening and closing an equipment shop, which the backpack and the coin header listen
/// to; no shop in the scripts raises them.
/// </summary>
public class EquipShopManager
{
    public delegate void OpenEquipShopHandler(List<EquipSellInfo> equipList, string shopName);
    public delegate void CloseEquipShopHandler();

    public static event OpenEquipShopHandler _openEquipShop;
    public static event CloseEquipShopHandler _closeEquipShop;
}
