/// <summary>
/// Effect kind carried by HitProptery; Normal is its only value.
/// </summary>
public enum HitEffectType
{
    Normal
}
