using System.Collections.Generic;

/// <summary>
/// Events for opening and closing an equipment shop; the backpack and the coin header listen.
/// </summary>
public class EquipShopManager
{
    public delegate void OpenEquipShopHandler(List<EquipSellInfo> equipList, string shopName);
    public delegate void CloseEquipShopHandler();

    public static event OpenEquipShopHandler _openEquipShop;
    public static event CloseEquipShopHandler _closeEquipShop;

    public static void OnOpenEquipShop(List<EquipSellInfo> equipList, string shopName)
    {
        if (_openEquipShop != null)
            _openEquipShop(equipList, shopName);
    }

    public static void OnCloseEquipShop()
    {
        if (_closeEquipShop != null)
            _closeEquipShop();
    }
}
