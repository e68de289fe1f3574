/*
 * Holds the lucky wheel's per-player state: daily and total spin counts, a cooldown countdown and
 * the reward of the last spin. InitData fetches the saved counts from the server. OnInit then
 * rebuilds the cooldown from the player's offline time, loads the wheel rows and subscribes to the
 * daily reset. SaveTurntableData sends the counts back as JSON. Reading TurntableEndAngle performs
 * a spin: it draws a weighted row, stores its reward, starts the cooldown and raises both
 * counters. The countdown is driven by a repeating TimeMgr task that calls Timer and is reported
 * through OnCountDownNotify.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TurntableData
{
    public string guid;
    public int dailyNumber;
    public int number;
}

public class TurntableDataMgr : SingleDataMgr<TurntableDataMgr>
{
    public Action<int> OnCountDownNotify;
    //转盘次数:当日转盘次数
    public Action<int> OnTurntableDailyNumberNotify;
    //转盘次数:转盘总次数
    public Action<int> OnTurntableNumberNotify;

    private TurntableData m_turntableData;
    
    private bool m_VisibleCountDown;

    /// <summary>
    /// TimeTable key for the cooldown length. The configured Time is multiplied by 0.01 and
    /// truncated, so a Time of 30000 gives a CountDownTimer of 300.
    /// </summary>
    private const int CountDownId = 95001;
    private int CountDownTimer;

    private int m_CountDown;

    private RewardViewInfo Rewardinfo;

    /// <summary>
    /// 每格45度
    /// </summary>
    private const int BlockNum = 45;
    //随机数范围
    private const int BlockRange = 30;
    //空白格范围
    private const int blankRange = 10;
    /// <summary>
    /// Subtracted from a row Id to get its slot index, so a row with Id 92003 lands in slot 3.
    /// </summary>
    private const int TableHead = 92000;


    /// <summary>
    /// Cached between reads. If no row is drawn, the getter returns the previous spin's angle.
    /// </summary>
    private float m_TurntableEndAngle;
    /// <summary>
    /// Every set, including a reset to 0, notifies OnTurntableDailyNumberNotify.
    /// </summary>
    public int DailyNumber
    {
        get { return m_turntableData.dailyNumber; }
        private set
        {
            m_turntableData.dailyNumber = value;
            Tools.Notify(OnTurntableDailyNumberNotify, value);
        }

    }

    public int Number 
    {
        get { return m_turntableData.number; }
        private set
        {
            m_turntableData.number = value;
            Tools.Notify(OnTurntableNumberNotify, value);
        }
    }



    public bool VisibleCountDown
    {
        get { return m_VisibleCountDown; }
        private set
        {
            m_VisibleCountDown = value;
            if (value)
            {
                // Turning the countdown on always reloads the full CountDownTimer. Callers that
                // resume a partial cooldown must set CountDown after this, as OnInit does.
                CountDown = CountDownTimer;
                TimeMgr.Instance.AddTask(1, true, Timer);
            }
            else
            {
                CountDown = 0;
                TimeMgr.Instance.RemoveTask(Timer);
            }
        }
    }

    public int CountDown
    {
        get { return m_CountDown; }
        private set
        {
            m_CountDown = value;
            // When Timer takes the value below zero, VisibleCountDown is switched off. That sets
            // CountDown to 0, so listeners see 0 again, and removes the Timer task. m_CountDown is
            // then preloaded with the full time without a notification.
            if (m_CountDown >= 0)
            {
                //倒计时
                Tools.Notify(OnCountDownNotify, value);
            }
            else
            {
                VisibleCountDown = false;
                m_CountDown = CountDownTimer;
            }
             
        }
    }

    /// <summary>
    /// 拿到转盘信息包括:第几号，是什么奖励ID，奖励数量。
    /// </summary>
    public int RewardId
    {
        get 
        {
            // 0 means no pending reward. TurntablePanel only shows a reward panel for a non-zero
            // id.
            if(Rewardinfo == null)
            {
                return 0;
            }
            return Rewardinfo.rewardId;
        }
        private set { }
    }

    public int rewardNum
    {
        get {
            if (Rewardinfo == null)
            {
                return 0;
            }
            return Rewardinfo.rewardNum;
        }
        private set { }
    }

    public float TurntableEndAngle
    {
        get 
        {
            RotaryTableTable TableData = GetTableData();
            if(TableData != null)
            {
                Debug.Log("TableData.Id == " + TableData.Id);
                int ID = TableData.Id - TableHead;
                //真实角度
                m_TurntableEndAngle =  (ID) * BlockNum - UnityEngine.Random.Range(0, BlockRange)- blankRange;
                // Starting the cooldown here makes the next StartTurnWheel click open the ad panel
                // instead of spinning.
                VisibleCountDown = true;
                Rewardinfo = new RewardViewInfo(TableData.RewardId, TableData.Reward, "");
                // Each increment goes through its property setter, so both count listeners are
                // notified.
                DailyNumber++;
                Number++;
            }
            else
            {
                Rewardinfo = null;
                Debug.LogError("转盘没有随机到数据");
            }

            return m_TurntableEndAngle;
        }
        private set { }
    }


    public List<RotaryTableTable> m_TableDatas = new List<RotaryTableTable>();



    

    
    

    //初始化测试数据
    public void InitTestData()
    {
        m_turntableData = new TurntableData();
        m_turntableData.guid = WordManager.Instance.CurPlayer.Guid;
        m_turntableData.number = 0;
        m_turntableData.dailyNumber =0;
        
       //使用策划配置的倒计时时间
        CountDownTimer = (int)(TableManager.Instance.GetTableById<TimeTable>(CountDownId).Time * 0.01f);

        // Seconds since the last logout. For example, with a CountDownTimer of 300 and 120 seconds
        // offline, the countdown resumes at 180. Any gap longer than 300 seconds stops the
        // countdown.
        int seconds = WordManager.Instance.CurPlayer.CurOnlineTime - WordManager.Instance.CurPlayer.LastOfflineTime;
        if (seconds > CountDownTimer)
        {
            StopCountDown();
        }
        else
        {
           VisibleCountDown = true;
           CountDown = CountDownTimer - seconds;
        }

        m_TableDatas = TableManager.Instance.GetTables<RotaryTableTable>();
    }

    //初始化网络数据，调试方法
   public void TestGetNetData(Action callBack)
    {
        NetManager.Instance.GetTurntable(WordManager.Instance.CurPlayer.Guid, content =>
        {
            Debug.Log("转盘数据Get : " + content);
        });
    }

    //存储到数据库服务器上:调试方法
    public void TestPutNetData()
    {
        m_turntableData = new TurntableData();
        m_turntableData.number = 12;
        m_turntableData.dailyNumber = 10;
        NetManager.Instance.SendTurntable(JsonUtility.ToJson(m_turntableData));
    }

    //初始化网络数据:正式方法
    public void InitData(Action callBack)
    {
        NetManager.Instance.GetTurntable(WordManager.Instance.CurPlayer.Guid, content =>
        {            
            OnInit(content);
            Tools.Notify(callBack);
        });
    }

    //转盘数据加载完成
    private void OnInit(string initData)
    {
        m_turntableData = NetHelper.GetObject<TurntableData>(initData);

        // The guid from the server is replaced by the current player's guid before any save.
        m_turntableData.guid = WordManager.Instance.CurPlayer.Guid;
       
        CountDownTimer = (int)(TableManager.Instance.GetTableById<TimeTable>(CountDownId).Time * 0.01f);

        int seconds = WordManager.Instance.CurPlayer.CurOnlineTime - WordManager.Instance.CurPlayer.LastOfflineTime;
        if (seconds > CountDownTimer)
        {
            StopCountDown();
        }
        else
        {
            VisibleCountDown = true;
            CountDown = CountDownTimer - seconds;
        }

        m_TableDatas = TableManager.Instance.GetTables<RotaryTableTable>();


        // When the player's daily reset fires, DailyNumber goes back to 0 through its setter,
        // which notifies listeners.
        WordManager.Instance.CurPlayer.OnResetNotify += ResetNumber;
    }

    public void SaveTurntableData()
    {
        string turntableData = JsonUtility.ToJson(m_turntableData);
        Debug.Log(" Turnttable saveData == " + turntableData);
        NetManager.Instance.SendTurntable(turntableData);
    }


    //重置每日次数
    private void ResetNumber()
    {
        DailyNumber = 0;
    }


    /// <summary>
    /// 概率上限get
    /// </summary>
    private int MaxRate
    {
        // Read from the first row's RateTable, so m_TableDatas must hold at least one row.
        get { return TableManager.Instance.GetTableById<RateTable>(m_TableDatas[0].RotaryRateId).MaxNum; }
        set { }
    }

    //从表里随机出来概率要抽中的那一列表
    private RotaryTableTable GetTableData()
    {
        RotaryTableTable targetData = null;

        // num lies in [0, MaxRate). Rows are checked in list order, and the first row whose [min,
        // max) contains num wins. For example, with ranges {0,20} and {20,50}, a num of 20 picks
        // the second row. A rate array whose length is not 2 is logged and skipped. If no range
        // contains num, the method returns null.
        int num = UnityEngine.Random.Range(0, MaxRate);       
        for (int i = 0; i < m_TableDatas.Count; i++)
        {
           var cur = m_TableDatas[i];
           int[] RateInts = TableManager.Instance.GetTableById<RateTable>(cur.RotaryRateId).Rate;
            if (RateInts.Length != 2)
            {
                Debug.LogError("TurntableTable 概率区间长度不对");
            }
            else
            {
                float min = RateInts[0];
                float max = RateInts[1];
                if (num >= min && num < max)
                {
                    targetData = cur;
                    break;
                }
            }
        }
        return targetData;
    }

    //倒计时计时器
    private void Timer()
    {
        // Subtracts one per task call. The CountDown setter handles the step below zero.
        CountDown--;
    }

    //是否停止倒计时
    public void StopCountDown()
    {
        VisibleCountDown = false;
    }


    /// <summary>
    /// 重置当前获取的奖励
    /// </summary>
    public void ResetReward()
    {
        // After this, RewardId and rewardNum read 0 until the next spin.
        Rewardinfo = null;
    }
}
