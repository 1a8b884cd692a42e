/// <summary>
/// The names are the sprites under Resources/Sprites.
/// </summary>
public enum PetStarType
{
    Star1 = 1,
    Star2 = 2,
    Star3 = 3
}
