/// <summary>
/// Potion kinds; PotionManager saves each count under the member's name, so renaming one changes
/// its save key.
/// </summary>
public enum PotionType
{
    HpPotion,
    ResurgencePotion,
    SpPotion
}
