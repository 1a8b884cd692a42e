/// <summary>
/// Kind carried by HitProptery.type: attack is 0, heal is 1.
/// </summary>
public enum HitType
{
    attack,
    heal
}
