/// <summary>
/// First-recharge gift: claimable once, after any recharge. Its status is saved under
/// "gift_FirstRecharge_0".
/// </summary>
public static class FirstRechargeGift
{
    public static bool hasCanReceive()
    {
        GiftStatus status = PlayerData.getGiftStatus("gift_" + GiftId.FirstRecharge + "_0");
        return PlayerData.getPlayerTotalRecharge() > 0 && status != GiftStatus.HasReveice;
    }
}
