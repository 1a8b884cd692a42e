/// <summary>
/// Hero classes numbered 1 to 4, with None as 0.
/// </summary>
public enum Characters
{
    None = 0,
    Warrior = 1,
    Archer = 2,
    Mage = 3,
    Assassin = 4
}
