/// <summary>
/// Reasons tagged on gold spending; AnalyseUtil.goldCost logs them by name.
/// </summary>
public enum GoldCost
{
    UNKNOWN,
    UnlockCharacter,
    UpgradeEquip,
    UpgradePet,
    UpgradeSkill
}
