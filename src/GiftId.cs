/// <summary>
/// The int value is the packId of the payPackage table.
/// </summary>
public enum GiftId
{
    FirstRecharge,
    Login,
    MonthCard,
    NewPlayer,
    TotalRecharge
}
