/// <summary>
/// Skill slots numbered from 1; SkillInfoDataManager formats the number as two digits, so Skill02
/// gives the "_skill02" suffix.
/// </summary>
public enum SkillType
{
    Skill01 = 1,
    Skill02 = 2,
    Skill03 = 3
}
