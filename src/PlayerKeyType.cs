/// <summary>
/// Each name is the suffix of a hero's save key, as "Warriorlv".
/// </summary>
public enum PlayerKeyType
{
    lv
}
