/*
 * Owns the daily and achievement task lists and the counters that drive several daily tasks.
 * InitData fetches the saved records by the player's Guid, and OnInit wraps each one in a
 * DailyTaskData or AchieveTaskData, or builds fresh records from the tables when none exist. The
 * task objects write into the same TaskDataInfo instances that m_TaskDataInfos holds, so
 * SaveTaskData sends the latest progress. Counter properties raise their Action on each
 * assignment, and the subscribed daily tasks take that total as their progress. The counters grow
 * from monster deaths, diamond changes and a TimeMgr timer, and ResetDailyTask zeroes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskDataMgr : SingleDataMgr<TaskDataMgr>
{
    public Action<int> OnChangeOnlineTimeNotify   = null;    //在线时长数据改变通知
    public Action<int> OnChangeBossDieNumNotify   = null;    //BOSS 被击杀量改变通知
    public Action<int> OnChangeMonsterDieNumNotify = null;    //怪物 被击杀量改变通知
    public Action<int> OnSubDiamondsNotify        = null;    //消耗钻石数量改变通知

    private List<DailyTaskData> m_DailyTaskList        = new List<DailyTaskData>();   //每日任务数据
    private List<AchieveTaskData> m_AchieveTaskList    = new List<AchieveTaskData>(); //成就任务数据

    /// <summary>
    /// Values of TaskDataInfo.type that split the saved list between the two kinds of task.
    /// </summary>
    public const int dailyTaskType   = 0;    //这个类型的数据下载时 区分 每日任务
    public const int achieveTaskType = 1;    //这个类型的数据下载时 区分 成就任务

    private int m_OnlineTime;        //记录在线时长
    private int m_SubDiamond;        //记录消耗钻石数量
    private int m_MonsterDieNum;      //记录怪物 被击杀数量
    private int m_BossDieNum;        //记录boss 被击杀数量

    public int OnlineTime
    {
        get { return m_OnlineTime; }
        private set
        {
            m_OnlineTime = value;
            OnChangeOnlineTimeNotify?.Notify(value);
        }
    }

    public int SubDiamond
    {
        get { return m_SubDiamond; }
        private set
        {
            m_SubDiamond = value;
            OnSubDiamondsNotify?.Notify(value);
        }
    }

    public int MonsterDieNum
    {
        get { return m_MonsterDieNum; }
        private set
        {
            m_MonsterDieNum = value;
            OnChangeMonsterDieNumNotify?.Notify(value);
        }
    }

    public int BossDieNum
    {
        get { return m_BossDieNum; }
        private set
        {
            m_BossDieNum = value;
            OnChangeBossDieNumNotify?.Notify(value);
        }
    }

    public List<DailyTaskData> DailyTaskList { get => m_DailyTaskList; private set => m_DailyTaskList = value; }
    public List<AchieveTaskData> AchieveTaskList { get => m_AchieveTaskList; private set => m_AchieveTaskList = value; }

    //任务数据列表
    private TaskDataInfos m_TaskDataInfos;

    //联网下载任务数据
    public void TestGetNetData(Action callBack)
    {
        // Only logs the fetched records; nothing is parsed or stored.
        Singleton<NetManager>.Instance.GetLogTask(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, content =>
        { Debug.Log("任务数据Get : " + content); });
    }

    //联网提交数据
    public void TestPutNetData()
    {
        // Replaces any loaded records with six sample entries, then sends them.
        m_TaskDataInfos = new TaskDataInfos();
        m_TaskDataInfos.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;

        TaskDataInfo taskDataInfo1 = new TaskDataInfo(1, 1, 1, (int)GlobalEnum.TaskState.InProgress, 10);
        TaskDataInfo taskDataInfo2 = new TaskDataInfo(1, 2, 1, (int)GlobalEnum.TaskState.TaskFinish, 10);
        TaskDataInfo taskDataInfo3 = new TaskDataInfo(1, 3, 1, (int)GlobalEnum.TaskState.RewardReceived, 10);
        TaskDataInfo taskDataInfo4 = new TaskDataInfo(1, 1, 2, (int)GlobalEnum.TaskState.InProgress, 10);
        TaskDataInfo taskDataInfo5 = new TaskDataInfo(1, 2, 2, (int)GlobalEnum.TaskState.TaskFinish, 10);
        TaskDataInfo taskDataInfo6 = new TaskDataInfo(1, 3, 2, (int)GlobalEnum.TaskState.RewardReceived, 10);

        m_TaskDataInfos.taskDataList = new List<TaskDataInfo>
            { taskDataInfo1, taskDataInfo2, taskDataInfo3, taskDataInfo4, taskDataInfo5, taskDataInfo6 };

        Singleton<NetManager>.Instance.SendLogTask(JsonUtility.ToJson(m_TaskDataInfos));
    }

    public void TestInitData()
    {
        //每日任务数据
        DailyTaskList.Clear();
        // Records built here are not added to m_TaskDataInfos, so SaveTaskData does not include
        // them.
        List<DailyTaskTable> tables = Singleton<TableManager>.Instance.GetTables<DailyTaskTable>();

        for (int i = 0; i < tables.Count; i++)
        {
            DailyTaskTable daily = tables[i];
            DailyTaskData data = new DailyTaskData(new TaskDataInfo(daily.Id, daily.DailyType, 0, 0, 0));
            DailyTaskList.Add(data);
        }

        //成就任务数据

        AchieveTaskList.Clear();
        // Takes the first row of each TaskType. This relies on rows being grouped by type in the
        // order 1, 2, 3: with types 1, 1, 2, 3 it adds rows 0, 2 and 3, since typeId advances only
        // when a row is taken.
        int typeId = 0;
        List<AchieveTaskTable> achieveTaskTables = Singleton<TableManager>.Instance.GetTables<AchieveTaskTable>();
        for (int i = 0; i < achieveTaskTables.Count; i++)
        {
            AchieveTaskTable table = achieveTaskTables[i];
            //每个类型的第一个数据开始
            if (typeId != table.TaskType)
            {
                AchieveTaskData achieveTaskData = new AchieveTaskData(new TaskDataInfo(table.Id, table.TaskType, 1, 0, 0));
                AchieveTaskList.Add(achieveTaskData);
                typeId++;
            }
        }
    }

    #region 数据下载

    //联网初始化数据
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetLogTask(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, content =>
        {
            // OnInit runs before callBack, so the caller finds the lists already filled.
            OnInit(content);
            callBack?.Notify();
        });
    }

    //数据初始化
    private void OnInit(string initData)
    {
        Debug.Log("任务 GetNetData == " + initData);
        m_TaskDataInfos = NetHelper.GetObject<TaskDataInfos>(initData);
        // The current player's guid replaces whatever the response carried, so later saves go
        // under this player.
        m_TaskDataInfos.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        if (m_TaskDataInfos.taskDataList.Count > 0)
        {
            List<TaskDataInfo> dailyTasks = m_TaskDataInfos.taskDataList.FindAll(a => a.type == dailyTaskType);

            for (int i = 0; i < dailyTasks.Count; i++)
            {
                // Wrapping the loaded instance itself keeps the progress in m_TaskDataInfos
                // current for saving.
                DailyTaskData data = new DailyTaskData(dailyTasks[i]);
                m_DailyTaskList.Add(data);
                // Seeding the counters from saved progress lets later kills, spending and online
                // seconds continue from the saved totals. Each assignment notifies the task just
                // subscribed with the value it already holds.
                switch (data.TaskType)
                {
                    case (int)GlobalEnum.DailyTaskTypeOne.ClickDiamondCompounded:
                        SubDiamond = data.CurNum;
                        break;
                    case (int)GlobalEnum.DailyTaskTypeOne.DefeatBoss:
                        BossDieNum = data.CurNum;
                        break;
                    case (int)GlobalEnum.DailyTaskTypeOne.DefeatMonsters:
                        MonsterDieNum = data.CurNum;
                        break;
                    case (int)GlobalEnum.DailyTaskTypeOne.OnLine:
                        OnlineTime = data.CurNum;
                        break;
                }
            }
            List<TaskDataInfo> achieveTasks = m_TaskDataInfos.taskDataList.FindAll(a => a.type == achieveTaskType);
            for (int i = 0; i < achieveTasks.Count; i++)
            {
                AchieveTaskData data = new AchieveTaskData(achieveTasks[i]);
                m_AchieveTaskList.Add(data);
            }
        }
        else
        {
            //数据为空  当作第一次登陆挖到
            List<DailyTaskTable> tables = Singleton<TableManager>.Instance.GetTables<DailyTaskTable>();
            //每日任务 数据初始
            for (int i = 0; i < tables.Count; i++)
            {
                DailyTaskTable daily = tables[i];
                // Each new record goes both into a task object and into m_TaskDataInfos, so it is
                // part of the next save.
                TaskDataInfo taskDataInfo = new TaskDataInfo(daily.Id, daily.DailyType, 0, 0, 0);
                DailyTaskData data = new DailyTaskData(taskDataInfo);
                m_DailyTaskList.Add(data);
                m_TaskDataInfos.taskDataList.Add(taskDataInfo);
            }
            //成就任务数据初始
            int typeId = 0;
            List<AchieveTaskTable> achieveTaskTables = Singleton<TableManager>.Instance.GetTables<AchieveTaskTable>();

            for (int i = 0; i < achieveTaskTables.Count; i++)
            {
                AchieveTaskTable table = achieveTaskTables[i];
                //每个类型的第一个数据开始
                if (typeId != table.TaskType)
                {
                    // Same first-row-per-type selection as in TestInitData, with the record also
                    // kept for saving.
                    TaskDataInfo taskDataInfo = new TaskDataInfo(table.Id, table.TaskType, 1, 0, 0);
                    AchieveTaskData achieveTaskData = new AchieveTaskData(taskDataInfo);
                    m_AchieveTaskList.Add(achieveTaskData);
                    m_TaskDataInfos.taskDataList.Add(taskDataInfo);
                    typeId++;
                }
            }
            // Starts the counters at zero and re-subscribes each new daily task.
            ResetDailyTask();
        }
        //启动时 监听需要的消息
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnResetNotify += ResetDailyTask;
        // The player's reset notification runs ResetDailyTask; diamond changes and monster deaths
        // feed the counters.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnDiamondsChangeNotify += SetSubDiamondNum;
        SingleDataMgr<WordManager>.Instance.OnMonsterDiedNotify += MonsterDied;

        // Online counting starts only after the tasks exist and are subscribed.
        StartOnLineTime();
    }
    #endregion

    public void SaveTaskData()
    {
        // JsonUtility writes only the public fields of TaskDataInfos and TaskDataInfo.
        string saveData = JsonUtility.ToJson(m_TaskDataInfos);
        Debug.Log(" 任务 saveData == " + saveData);
        Singleton<NetManager>.Instance.SendLogTask(saveData);
    }

    public void SetSubDiamondNum(int num, bool isSub)
    {
        // Only calls with isSub false change the count, adding the player's current Diamonds minus
        // num; Diamonds 120 with num 100 adds 20. Calls with isSub true leave it unchanged.
        if (!isSub)
        {
            SubDiamond += SingleDataMgr<WordManager>.Instance.CurPlayer.Diamonds - num;
        }
    }

    //每日重置任务
    private void ResetDailyTask()
    {
        // Counters are zeroed before the tasks are reset, so each zero reaches the tasks still
        // subscribed and later events count up from 0.
        SubDiamond = 0;
        MonsterDieNum = 0;
        BossDieNum = 0;
        OnlineTime = 0;

        for (int i = 0; i < DailyTaskList.Count; i++)
        {
            DailyTaskList[i].ResetTask();
        }
    }

    private void MonsterDied(GlobalEnum.MonsterType type)
    {
        // Each increment raises the matching notification with the new total; other monster types
        // are not counted.
        switch (type)
        {
            case GlobalEnum.MonsterType.Normal:
                MonsterDieNum++;
                break;
            case GlobalEnum.MonsterType.Boss:
                BossDieNum++;
                break;
        }
    }

    public void StartOnLineTime()
    {
        // Removing Timer first keeps repeated calls from registering it twice.
        Singleton<TimeMgr>.Instance.RemoveTask(Timer);
        Singleton<TimeMgr>.Instance.AddTask(1, true, Timer, false);
    }

    private void Timer()
    {
        // Each call adds one to the online counter, which the online daily task takes as its
        // progress.
        OnlineTime++;
    }
}
