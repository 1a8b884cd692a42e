/// <summary>
/// Three skills per hero class; only warrior is written in lower case.
/// </summary>
public enum PlayerSkillType
{
    warrior_skill01,
    warrior_skill02,
    warrior_skill03,
    Archer_skill01,
    Archer_skill02,
    Archer_skill03,
    Mage_skill01,
    Mage_skill02,
    Mage_skill03,
    Assassin_skill01,
    Assassin_skill02,
    Assassin_skill03
}
