/// <summary>
/// Equipment quality, as the equip table stores it.
/// </summary>
public enum EquipColorType
{
    None = 0,
    白色 = 1,
    绿色 = 2,
    蓝色 = 3,
    紫色 = 4,
    橙色 = 5
}
