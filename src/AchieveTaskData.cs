/*
 * Wraps one saved achievement record together with its AchieveTaskTable row and keeps its progress
 * current. The constructor looks up the row by task id and subscribes to the one game event that
 * matches the task type. It then seeds progress: two dragon types are recomputed from
 * DragonBagDataMgr, and the rest take the saved curTaskProgress. Every update goes through
 * SetTaskCurNum, which writes the shared TaskDataInfo and re-derives the state. UpdateTask moves
 * the record on to the next table row and keeps the count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class AchieveTaskData : TaskData
{
    /// <summary>
    /// Row matching taskInfo.taskId, read by every property below; UpdateTask replaces it when the
    /// record advances.
    /// </summary>
    private AchieveTaskTable achieveTaskTable = null;

    public string Describe
    {
        get { return achieveTaskTable.Describe; }
    }

    public int Num
    {
        get { return achieveTaskTable.Num; }
    }

    public int RewardId
    {
        get { return achieveTaskTable.RewardId; }
    }
    public int AchieveTaskType
    {
        get { return achieveTaskTable.TaskType; }
    }
    public int Reward
    {
        get { return achieveTaskTable.Reward; }
    }
    public string RewardTypeName
    {
        get { return GetTaskRewardName(achieveTaskTable.RewardId); }
    }
    public AchieveTaskData(TaskDataInfo _taskInfo)
    {
        taskInfo = _taskInfo;

        achieveTaskTable = Singleton<TableManager>.Instance.GetTableById<AchieveTaskTable>(_taskInfo.taskId);

        RegisterEvents();

        // For these two types the saved progress is not used; the count comes from the dragon
        // bag's current totals.
        if (TaskType == (int)GlobalEnum.AchieveTaskTypeTwo.QuantityDifferentLevelDragon)
        {
            DragonsNumUpdate();
        }
        else if (TaskType == (int)GlobalEnum.AchieveTaskTypeTwo.CumulativeDragonLevelUpgrades)
        {
            DragonsUp();

        }
        else
        {
            SetTaskCurNum(taskInfo.curTaskProgress);
        }
    }

    /// <summary>
    /// State is rebuilt on each update: InProgress is set first, then TaskFinish once progress
    /// reaches Num, so Num 10 with progress 12 ends in TaskFinish. Each SetTaskState raises
    /// OnChangeTaskStateNotify, so listeners see InProgress on every update, and any earlier state,
    /// RewardReceived included, is overwritten.
    /// </summary>
    protected override void SetTaskCurNum(int curNum)
    {
        base.SetTaskCurNum(curNum);

        SetTaskState(GlobalEnum.TaskState.InProgress);

        if (taskInfo.curTaskProgress >= Num)
        {
            SetTaskState(GlobalEnum.TaskState.TaskFinish);
        }
    }

    /// <summary>
    /// Looks for the row whose Id is one above the current TaskId and re-checks the kept progress
    /// against that row's Num. With TaskId 4 and progress 30, a row 5 with Num 50 leaves the task
    /// InProgress. When no such row exists it returns false and nothing changes. TaskType and the
    /// event subscriptions stay as they were; only the id and row change.
    /// </summary>
    public bool UpdateTask()
    {
        List<AchieveTaskTable> achieveTaskTables = Singleton<TableManager>.Instance.GetTables<AchieveTaskTable>();
        int newId = TaskId + 1;
        AchieveTaskTable newTask = achieveTaskTables.Find(a => a.Id == newId);
        if (newTask != null)
        {
            taskInfo.taskId = newId;
            achieveTaskTable = newTask;
            SetTaskCurNum(taskInfo.curTaskProgress);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adapter for the level event: the player's level itself becomes the progress.
    /// </summary>
    private void PlayerChangeLv(PlayerInfoData infoData)
    {
        SetTaskCurNum(infoData.lv);
    }

    /// <summary>
    /// Progress is the absolute count of dragons of type UR, not an increment.
    /// </summary>
    private void DragonsNumUpdate()
    {
        int num = SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonNumByType(GlobalEnum.DragonType.UR);
        SetTaskCurNum(num);
    }

    private void DragonsUp()
    {
        // Progress is the bag's total of level-up times, replacing the stored value on each data
        // update.
        int lvUpNum = SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonTotalLvUpTimes();
        SetTaskCurNum(lvUpNum);
    }

    /// <summary>
    /// Attaches one handler chosen by TaskType. Types not listed get no subscription, so their
    /// progress changes only through the constructor or UpdateTask.
    /// </summary>
    private void RegisterEvents()
    {
        switch (TaskType)
        {
            case (int)GlobalEnum.AchieveTaskTypeTwo.ReachRoleLevel:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify += PlayerChangeLv;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.QuantityDifferentLevelDragon:
                SingleDataMgr<DragonBagDataMgr>.Instance.DragonsBagListUpdate += DragonsNumUpdate;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.ChallengeStages:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerSceneLvChangeNotify += this.SetTaskCurNum;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CompoundedGold:
                SingleDataMgr<EggbeaterDataMgr>.Instance.OnNumberNotify += SetTaskCurNum;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CumulativeDragonLevelUpgrades:
                SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate += DragonsUp;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CompoundDragonNumber:
                SingleDataMgr<HatchDataMgr>.Instance.OnChangeHatchGridNumberNotify += SetTaskCurNum;
                break;
        }
    }
    /// <summary>
    /// Mirrors RegisterEvents case by case, removing the same delegate for the same TaskType.
    /// </summary>
    private void UnRegisterEvents()
    {
        switch (TaskType)
        {
            case (int)GlobalEnum.AchieveTaskTypeTwo.ReachRoleLevel:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify -= PlayerChangeLv;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.QuantityDifferentLevelDragon:
                SingleDataMgr<DragonBagDataMgr>.Instance.DragonsBagListUpdate -= DragonsNumUpdate;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.ChallengeStages:
                SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerSceneLvChangeNotify -= this.SetTaskCurNum;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CompoundedGold:
                SingleDataMgr<EggbeaterDataMgr>.Instance.OnNumberNotify -= SetTaskCurNum;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CumulativeDragonLevelUpgrades:
                SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate -= DragonsUp;
                break;
            case (int)GlobalEnum.AchieveTaskTypeTwo.CompoundDragonNumber:
                SingleDataMgr<HatchDataMgr>.Instance.OnChangeHatchGridNumberNotify -= SetTaskCurNum;
                break;
        }

    }

}
