/// <summary>
/// Six jump targets, with Default as value 0.
/// </summary>
public enum JumpHomeTarget
{
    Default,
    Equip_Guide,
    PlayerInfo_Equip,
    PlayerInfo_Skill,
    PlayerSelect_Pet,
    InfinityBattle
}
