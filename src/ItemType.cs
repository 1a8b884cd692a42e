/// <summary>
/// Gold goes by three names in the scripts; they are one value.
/// </summary>
public enum ItemType
{
    Gold,
    Diamond,
    Equip,
    Potions,
    Coin = Gold,
    Coins = Gold
}
