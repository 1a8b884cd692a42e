/// <summary>
/// Newcomer gift: claimable once; its status is saved under "gift_NewPlayer_0".
/// </summary>
public static class NewPlayerGift
{
    public static bool hasCanReceive()
    {
        return PlayerData.getGiftStatus("gift_" + GiftId.NewPlayer + "_0") != GiftStatus.HasReveice;
    }
}
