/// <summary>
/// Kinds of short tip that OnShowSmallTip passes on to its listeners.
/// </summary>
public enum SmallTipType
{
    NotEnoughDiamonds,
    NotEnoughPetSlot
}
