/// <summary>
/// start is raised by the battle code when a level is won.
/// </summary>
public enum victroyType
{
    exp,
    autoPickItem,
    moveToPos,
    start
}
