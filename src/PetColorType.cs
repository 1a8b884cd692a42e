/// <summary>
/// Its int value indexes PetSlot.colors.
/// </summary>
public enum PetColorType
{
    White,
    Green,
    Blue,
    Purple
}
