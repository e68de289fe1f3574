/*
 * Base for task records. It reads and writes a TaskDataInfo and raises OnChangeTaskStateNotify on
 * every state assignment, even when the value is unchanged. Subclasses route new progress through
 * SetTaskCurNum and decide the state there.
 */
using System;


[System.Serializable]
public class TaskData
{
    protected TaskDataInfo taskInfo;

    public int TaskId
    {
        get { return taskInfo.taskId; }
        // The setter body is empty, so assignments do nothing; the value comes only from taskInfo.
        private set { }
    }

    public int TaskType
    {
        get { return taskInfo.taskType; }
        private set { }
    }

    public int CurNum
    {
        get { return taskInfo.curTaskProgress; }
        private set { taskInfo.curTaskProgress = value; }
    }

    public int TaskState
    {
        get { return taskInfo.taskState; }
        private set
        {
            taskInfo.taskState = value;
            OnChangeTaskStateNotify?.Notify(value);
        }
    }

    //任务状态改变回调
    public Action<int> OnChangeTaskStateNotify;

    /// <summary>
    /// Returns the empty string for any reward type other than Diamond and Coin.
    /// </summary>
    protected string GetTaskRewardName(int _RewardId)
    {
        string rewardName = "";
        RewardTable rewardTable = Singleton<TableManager>.Instance.GetTableById<RewardTable>(_RewardId);
        switch (rewardTable.Type)
        {
            //钻石
            case (int)GlobalEnum.RewardType.Diamond:
                rewardName = "钻石";
                break;
            //金币
            case (int)GlobalEnum.RewardType.Coin:
                rewardName = "金币";
                break;
        }
        return rewardName;
    }

    /// <summary>
    /// 任务数据改变 重写此函数修改任务状态
    /// </summary>
    protected virtual void SetTaskCurNum(int curNum)
    {
        // Writes straight into taskInfo, so whoever holds the same TaskDataInfo sees the new
        // progress.
        CurNum = curNum;
    }
    public virtual void SetTaskState(GlobalEnum.TaskState _state)
    {
        // Only the three listed states are stored and any other value is ignored; the int overload
        // below stores any value.
        switch (_state)
        {
            case GlobalEnum.TaskState.InProgress:
                TaskState = (int)GlobalEnum.TaskState.InProgress;
                break;
            case GlobalEnum.TaskState.TaskFinish:
                TaskState = (int)GlobalEnum.TaskState.TaskFinish;
                break;
            case GlobalEnum.TaskState.RewardReceived:
                TaskState = (int)GlobalEnum.TaskState.RewardReceived;
                break;
        }
    }
    public virtual void SetTaskState(int state)
    {
        TaskState = state;
    }
}
