/// <summary>
/// Reasons tagged on diamond spending; AnalyseUtil.diamondCost logs them by name.
/// </summary>
public enum DiamondCost
{
    UNKNOWN,
    BuyPet,
    ResetSP,
    UpgradePet,
    UpgradeSkill
}
