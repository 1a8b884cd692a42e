/*
 * Indexes task-table rows by TaskType: each row's keys are written by reflection into the TaskData
 * fields of the same name, so every key must match a public field, and a later row of the same
 * type replaces an earlier one.
 */
using System.Collections;
using System.Collections.Generic;

public class TaskDataManager
{
    private Dictionary<TaskType, TaskData> _typeMap;

    public TaskDataManager(Hashtable data)
    {
        _typeMap = new Dictionary<TaskType, TaskData>();
        foreach (DictionaryEntry de in data)
        {
            Hashtable ht = ObjectConvertor<object>.Object2Hashtable(de.Value);
            TaskData taskData = new TaskData();
            System.Type type = taskData.GetType();
            foreach (DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(taskData, entry.Value);
            }
            _typeMap[taskData.type] = taskData;
        }
    }

    public TaskData getSingleTaskDataByType(TaskType type)
    {
        if (_typeMap.ContainsKey(type))
        {
            return _typeMap[type];
        }
        // Null when no row has this type.
        return null;
    }
}
