/// <summary>
/// Login gift: its status is saved under "gift_Login_0" and set to CanReceive by the login reward
/// logic; claimable while it is CanReceive.
/// </summary>
public static class LoginGift
{
    public static bool hasCanReceive()
    {
        return PlayerData.getGiftStatus("gift_" + GiftId.Login + "_0") == GiftStatus.CanReceive;
    }
}
