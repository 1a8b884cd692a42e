/// <summary>
/// Month card: its status is saved under "gift_MonthCard_0" and set to CanReceive while a bought
/// card has a daily reward waiting; claimable while it is CanReceive.
/// </summary>
public static class MonthCard
{
    public static bool hasCanReceive()
    {
        return PlayerData.getGiftStatus("gift_" + GiftId.MonthCard + "_0") == GiftStatus.CanReceive;
    }
}
