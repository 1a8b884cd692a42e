/// <summary>
/// Receive states of a gift; HasReveice marks an already claimed gift.
/// </summary>
public enum GiftStatus
{
    UNCLAIM,
    CantReceive,
    CanReceive,
    HasReveice,
    SpecialButton
}
