using System.Collections.Generic;

/// <summary>
/// Total-recharge gift: one reward tier per payPackage index of pack TotalRecharge, reached when the
/// total recharge is at least the tier's payNum. Each tier's status is saved under
/// "gift_TotalRecharge_&lt;index&gt;".
/// </summary>
public static class TotalRecharge
{
    public static bool hasCanReceive()
    {
        int total = PlayerData.getPlayerTotalRecharge();
        PayPackageDataManager packages = DataRead.getInstance().getPayPackageDataManager();
        // Tiers are numbered from 0 or 1 and run without gaps.
        for (int i = 0; ; i++)
        {
            List<PayPackageData> rows = packages.getPayPackageList((int)GiftId.TotalRecharge, i);
            if (rows == null)
            {
                if (i == 0)
                {
                    continue;
                }
                return false;
            }
            GiftStatus status = PlayerData.getGiftStatus("gift_" + GiftId.TotalRecharge + "_" + i);
            if (rows[0].payNum <= total && status != GiftStatus.HasReveice)
            {
                return true;
            }
        }
    }
}
