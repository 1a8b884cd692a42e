/// <summary>
/// Equipment slots; BackpackManager numbers worn slots 100 plus this value.
/// </summary>
public enum EquipType
{
    Body,
    OffHand,
    Ring,
    Shield,
    Skin,
    Strengthen
}
