/// <summary>
/// Task kinds; TaskDataManager keys its rows by this value, with None first at 0.
/// </summary>
public enum TaskType
{
    None,
    Cost_Gold,
    Cost_Diamond,
    Equip_Up,
    Skill_Up,
    Pet_Up,
    Kill_Pass,
    Kill_Boss,
    Use_Potions,
    Finish_Infinity,
    Finish_Tanxian,
    Finish_Xunbao
}
