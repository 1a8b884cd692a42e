/// <summary>
/// None is 0; the three pet slots are numbered 1 to 3.
/// </summary>
public enum PetSlotType
{
    None = 0,
    PetSlot1 = 1,
    PetSlot2 = 2,
    PetSlot3 = 3
}
