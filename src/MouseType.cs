/// <summary>
/// Two states of a pointer press: mouseDown and mouseUp.
/// </summary>
public enum MouseType
{
    mouseDown,
    mouseUp
}
