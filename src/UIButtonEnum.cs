/// <summary>
/// Panel ids that UIButtonManager.buttonClick switches on to open a feature panel.
/// </summary>
public enum UIButtonEnum
{
    Pet,
    Infinity,
    Tanxian,
    Xunbao
}
