/// <summary>
/// One hit or heal delivered to a hero or an enemy (spelled so).
/// </summary>
public class HitProptery
{
    public int danmage;
    public HitType type;
    public bool isCrit;
    public HitEffectType effectType;

    public HitProptery(HitType type)
    {
        this.type = type;
    }
}
