/// <summary>
/// Task reward states, numbered from 1 so that 0 is none of them.
/// </summary>
public enum TaskStatus
{
    CanReceive = 1,
    CantReceive = 2,
    HasReceive = 3
}
