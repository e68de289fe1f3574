/*
 * Wraps one daily task record together with its DailyTaskTable row. The constructor subscribes
 * SetTaskCurNum to the manager notification selected by the task type, so each notification
 * replaces progress with the value it carries; it then applies the saved progress. Once the reward
 * has been received, the next update unsubscribes the task. ResetTask is the way back: it clears
 * progress and subscribes the task again.
 */
using System;

[System.Serializable]
public class DailyTaskData : TaskData
{
    private DailyTaskTable dailyTaskTable;

    public string Describe
    {
        get { return dailyTaskTable.Describe; }
    }

    public int Num
    {
        get { return dailyTaskTable.Num; }
    }

    public int RewardId
    {
        get { return dailyTaskTable.RewardId; }
    }
    public int DailyType
    {
        get { return dailyTaskTable.DailyType; }
    }
    public int Reward
    {
        get { return dailyTaskTable.Reward; }
    }
    public string RewardTypeName
    {
        get { return GetTaskRewardName(dailyTaskTable.RewardId); }
    }
    public DailyTaskData(TaskDataInfo _taskInfo)
    {
        taskInfo = _taskInfo;

        dailyTaskTable = Singleton<TableManager>.Instance.GetTableById<DailyTaskTable>(_taskInfo.taskId);
        RegisterEvents();
        SetTaskCurNum(taskInfo.curTaskProgress);
    }

    //重置任务信息
    public void ResetTask()
    {
        // Unsubscribing first keeps the handler from being attached twice, which would apply each
        // update twice. The state goes back to InProgress before SetTaskCurNum(0) because, while
        // it is still RewardReceived, that call would unsubscribe and return; RegisterEvents then
        // re-attaches the handler.
        UnRegisterEvents();
        SetTaskState(GlobalEnum.TaskState.InProgress);
        SetTaskCurNum(0);
        RegisterEvents();
    }

    /// <summary>
    /// Progress is stored before the state check, so a RewardReceived task still records the value
    /// it is sent, but then drops its subscription and keeps its state. Otherwise the state becomes
    /// InProgress, then TaskFinish if the sent value reaches Num: with Num 5, a value of 5 finishes
    /// and 4 stays InProgress.
    /// </summary>
    protected override void SetTaskCurNum(int _curNum)
    {
        base.SetTaskCurNum(_curNum);
        if (TaskState == (int)GlobalEnum.TaskState.RewardReceived)
        {
            UnRegisterEvents();
            return;
        }

        SetTaskState(GlobalEnum.TaskState.InProgress);

        if (_curNum >= Num)
        {
            SetTaskState(GlobalEnum.TaskState.TaskFinish);
        }
    }

    private void RegisterEvents()
    {
        // TaskType holds the table's DailyType when TaskDataMgr builds the record; types not
        // listed here get no subscription.
        switch (TaskType)
        {
            case (int)GlobalEnum.DailyTaskTypeOne.NormalDrawCardCount:
                SingleDataMgr<EggbeaterDataMgr>.Instance.OnDailyNumberNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.FragmentsDrawCardCount:
                SingleDataMgr<HatchDataMgr>.Instance.OnDailyHatchNumberNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.DefeatBoss:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeBossDieNumNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.RouletteCount:
                SingleDataMgr<TurntableDataMgr>.Instance.OnTurntableNumberNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.DefeatMonsters:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeMonsterDieNumNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.VideoViewNumber:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnCurAdsNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.OnLine:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeOnlineTimeNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.ClickDiamondCompounded:
                SingleDataMgr<TaskDataMgr>.Instance.OnSubDiamondsNotify += SetTaskCurNum;
                break;
        }
    }
    //注销事件监听
    private void UnRegisterEvents()
    {
        // Must match RegisterEvents case by case, or ResetTask would leave an extra handler
        // attached after re-registering.
        switch (TaskType)
        {
            case (int)GlobalEnum.DailyTaskTypeOne.NormalDrawCardCount:
                SingleDataMgr<EggbeaterDataMgr>.Instance.OnDailyNumberNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.FragmentsDrawCardCount:
                SingleDataMgr<HatchDataMgr>.Instance.OnDailyHatchNumberNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.DefeatBoss:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeBossDieNumNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.RouletteCount:
                SingleDataMgr<TurntableDataMgr>.Instance.OnTurntableNumberNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.DefeatMonsters:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeMonsterDieNumNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.VideoViewNumber:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnCurAdsNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.OnLine:
                SingleDataMgr<TaskDataMgr>.Instance.OnChangeOnlineTimeNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.ClickDiamondCompounded:
                SingleDataMgr<TaskDataMgr>.Instance.OnSubDiamondsNotify -= SetTaskCurNum;
                break;
        }
    }
}
