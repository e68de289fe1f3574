/*
 * Serializable task records. TaskDataInfos pairs a player guid with the list. Each TaskDataInfo
 * holds an id, a subtype, progress, a state and a type, which is 0 for daily tasks and 1 for
 * achievements.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class TaskDataInfos
{
    public string guid;
    public List<TaskDataInfo> taskDataList;

    public TaskDataInfos()
    {
        taskDataList = new List<TaskDataInfo>();
    }
}

[System.Serializable]
public class TaskDataInfo
{
    public int taskId;
    public int taskState;
    public int curTaskProgress;
    public int taskType;
    public int type;
    public TaskDataInfo(int _taskId, int _taskType, int _type, int _taskState = 0, int _curTaskProgress = 0)
    {
        taskId = _taskId;
        taskState = _taskState;
        curTaskProgress = _curTaskProgress;
        taskType = _taskType;
        type = _type;
    }
}
