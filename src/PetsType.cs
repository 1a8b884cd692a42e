/// <summary>
/// The names are the prefabs under Resources/Pets.
/// </summary>
public enum PetsType
{
    None = 0,
    CoinChest = 1,
    IceSpider = 2,
    FaerieDragonPet = 3
}
