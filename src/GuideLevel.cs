/// <summary>
/// Tutorial steps, compared with Manager.TargetLevel.
/// </summary>
public static class GuideLevel
{
    public const int Level_01 = 1;
    public const int Level_02 = 2;
    public const int Level_03 = 3;
    public const int Level_04 = 4;
    public const int Level_05 = 5;
    public const int Extra_Module = 6;
}
