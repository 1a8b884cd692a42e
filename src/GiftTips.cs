using System.Collections.Generic;

/// <summary>
/// Asks open gift panels to refresh the tab markers of the listed gifts.
/// </summary>
public static class GiftTips
{
    public delegate void CheckGiftTipsHanlder(List<GiftId> giftIds);

    /// <summary>
    /// Spelled so (GiftManager subscribes by this name).
    /// </summary>
    public static event CheckGiftTipsHanlder _checkGiftTipsHanlder;

    public static void OnCheckGiftTips(List<GiftId> giftIds)
    {
        if (_checkGiftTipsHanlder != null)
        {
            _checkGiftTipsHanlder(giftIds);
        }
    }
}
