/// <summary>
/// One row of the task table: the daily mission of one TaskType, its target count and two awards.
/// </summary>
public class TaskData
{
    public TaskType type;
    public string name;
    public string des;
    public int value;
    public ItemType award1Type;
    public int award1Id;
    public int award1Num;
    public ItemType award2Type;
    public int award2Id;
    public int award2Num;
}
