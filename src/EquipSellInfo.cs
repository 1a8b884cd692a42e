/// <summary>
/// One entry of an equipment shop, as listed by EquipShopManager._openEquipShop; nothing in the
/// scripts reads its contents yet.
/// </summary>
public class EquipSellInfo
{
}
