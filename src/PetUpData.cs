/// <summary>
/// One row of the petUp table: what upgrading a pet slot from this level costs.
/// </summary>
public class PetUpData
{
    public int level;
    public int cost;
    public ItemType costType;
}
