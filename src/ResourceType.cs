/// <summary>
/// Gold and Coins are one value.
/// </summary>
public enum ResourceType
{
    None,
    Coins,
    Diamonds,
    Gold = Coins
}
