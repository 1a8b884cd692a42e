/// <summary>
/// Help kinds: Infinity is 0, Xunbao is 1.
/// </summary>
public enum HelpType
{
    Infinity,
    Xunbao
}
