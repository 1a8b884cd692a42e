/// <summary>
/// Keys is raised for diamond changes.
/// </summary>
public enum PurchaseType
{
    Coins,
    Keys
}
