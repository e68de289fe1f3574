/*
 * Models one dragon egg built from a DragonEggTable row: it holds the candidate dragon ids with
 * their roll ranges, runs the hatch countdown and picks the hatched dragon. StartHatch sets
 * HatchCountDown, marks the egg as hatching and registers Timer with TimeMgr. Timer,
 * ReducedCountdown and IncubateImmediately all go through the HatchCountDown setter, which raises
 * the tick event and recomputes DiamondTimes. At zero or below, the setter removes the timer task
 * and moves State to finished, which raises OnFinishHatchNotify.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using static GlobalEnum;
[Serializable]
public class DragonEggData
{
    /// <summary>
    /// 孵化倒计时通知
    /// </summary>
    public Action<int> OnHatchCountDownNotify;
    /// <summary>
    /// 孵化完成通知
    /// </summary>
    public Action OnFinishHatchNotify;
    /// <summary>
    /// 改变钻石加速次数通知
    /// </summary>
    public Action<int> OnChangeDiamondTimesNotify;

    /// <summary>
    /// 孵化完成时间Id
    /// </summary>
    public const int HatchFinishTimeId = 95003;

    /// <summary>
    /// 蛋获取的时间
    /// </summary>
    public int HatchFinishTime
    {
        get
        {
            // Reads the Time field of TimeTable row HatchFinishTimeId, scales it by 0.01 and
            // truncates, so a Time of 250 gives 2.
            return (int)(Singleton<TableManager>.Instance.GetTableById<TimeTable>(HatchFinishTimeId).Time * 0.01f);
        }
        private  set
        {

        }
    }

    /// <summary>
    /// 蛋的状态 默认 0,孵化中1、完成2
    /// </summary>
    int m_State;
    public int State
    {
        get
        {
            return m_State;
        }
        private set
        {
            m_State = value;
            if (value == (int)DragonEggState.FinishHatch)
            {
                OnFinishHatchNotify?.Notify();
            }
        }
    }

    int m_HatchCountDown;
    public int HatchCountDown
    {
        get
        {
            return m_HatchCountDown;
        }
        private set
        {
            m_HatchCountDown = value;

            // At zero or below the timer task is removed before finishing, and the tick event is
            // raised only while time remains, so its listeners never get zero or less.
            if (m_HatchCountDown <= 0)
            {
                Singleton<TimeMgr>.Instance.RemoveTask(Timer);
                SetEggState(DragonEggState.FinishHatch);
            }
            else
            {
                OnHatchCountDownNotify?.Notify(value);
            }
            TimeTable _timeTable = Singleton<TableManager>.Instance.GetTableById<TimeTable>(m_TimeId);
            // DiamondTimes is the countdown divided by TimeTable row m_TimeId's Time times 0.01,
            // rounded up: with Time 6000 the step is 60, so 150 left gives 2.5 and then 3, and 120
            // gives exactly 2.
            float temp = m_HatchCountDown / (_timeTable.Time * 0.01f);
            DiamondTimes = (int)temp;
            if (DiamondTimes < temp)
            {
                DiamondTimes++;
            }
        }
    }


    /// <summary>
    /// This property and the path and Exp properties below read the table row passed to the
    /// constructor; their setters store nothing.
    /// </summary>
    public int EggId
    {
        get
        {
            return DragonEggTable.Id;
        }
        private set
        {

        }
    }

    public int Type
    {
        get
        {
            return DragonEggTable.Type;
        }
        private set
        {

        }
    }

    public int HatchTime
    {
        get
        {
            return DragonEggTable.HatchTime;
        }
        private set
        {

        }
    }

    List<int> m_DragonIdList = new List<int>();

    public List<int> DragonIdList
    {
        get
        {
            return m_DragonIdList;
        }
        private set
        {
            m_DragonIdList = value;
        }
    }

    List<int[]> m_DragonRateIdList = new List<int[]>();

    public List<int[]> DragonRateIdList
    {
        get
        {
            return m_DragonRateIdList;
        }
        private set
        {
            m_DragonRateIdList = value;
        }
    }
    int m_DragonRateMaxValue;
    public int DragonRateMaxValue
    {
        get
        {
            return m_DragonRateMaxValue;
        }
        private set
        {
            m_DragonRateMaxValue = value;
        }
    }
    

    public string EggPath
    {
        get
        {
            return DragonEggTable.Path;
        }
        private set
        {

        }
    }

    public string FinishEggSpinePath
    {
        get
        {
            return DragonEggTable.FinishPath;
        }
        private set
        {

        }
    }

    public string GainDragonSpinePath
    {
        get
        {
            return DragonEggTable.GainDragonPath;
        }
        private set
        {

        }
    }

    public int EggExp
    {
        get
        {
            return DragonEggTable.Exp;
        }
        private set
        {

        }
    }

    int m_TimeId = 95002;

    /// <summary>
    /// 钻石加速次数
    /// </summary>
    int m_DiamondTimes;
    public int DiamondTimes
    {
        get
        {
            return m_DiamondTimes;
        }
        private set
        {
            m_DiamondTimes = value;
            OnChangeDiamondTimesNotify?.Notify(value);
        }
    }

    private DragonEggTable DragonEggTable;

    /// <summary>
    /// Copies the dragon ids and, for each rate id, the Rate array of its RateTable row, so the two
    /// lists line up by index; DragonRateMaxValue ends as the last row's MaxNum.
    /// </summary>
    public DragonEggData(DragonEggTable _EggTable)
    {
        DragonEggTable = _EggTable;

        DragonIdList.Clear();
        DragonIdList.AddRange(DragonEggTable.DragonId);
        DragonRateIdList.Clear();
        for (int i = 0; i < DragonEggTable.DragonRateId.Length; i++)
        {
            int _rateId = DragonEggTable.DragonRateId[i];
            RateTable _RateTable = Singleton<TableManager>.Instance.GetTableById<RateTable>(_rateId);
            DragonRateIdList.Add(_RateTable.Rate);
            DragonRateMaxValue = _RateTable.MaxNum;
        }
    }

    public void SetEggState(DragonEggState _eggState)
    {
        switch (_eggState)
        {
            case DragonEggState.Default:
                State = 0;
                break;
            case DragonEggState.Hatch:
                State = 1; 
                break;
            case DragonEggState.FinishHatch:
                State = 2;
                break;
            default:
                break;
        }
    }

    public void StartHatch(int time)
    {
        HatchCountDown = time;
        // Timer is registered last, after the countdown and state are set; each call to it lowers
        // the countdown by one.
        SetEggState(DragonEggState.Hatch);
        Singleton<TimeMgr>.Instance.AddTask(1, true, Timer);
    }

    void Timer()
    {
        HatchCountDown--;
    }

    public void ReducedCountdown(int downNum)
    {
        // A reduction that reaches zero or below finishes the egg, e.g. 10 left minus 15 gives -5
        // and ends the hatch.
        HatchCountDown -= downNum;
    }

    public void IncubateImmediately()
    {
        HatchCountDown =0;
    }

    public int GetDragonId()
    {
        int temp = 0;
        // Rolls an int from 0 up to but not including DragonRateMaxValue and returns the first
        // dragon whose [first, second) range holds it: with ranges {0,70} and {70,100}, a roll of
        // 85 picks the second id. If no range holds the roll, 0 is returned.
        int randomValue = UnityEngine.Random.Range(0, DragonRateMaxValue);
        for (int i = 0; i < DragonIdList.Count; i++)
        {
            int _dragonId = DragonIdList[i];
            int[] temp1 = DragonRateIdList[i];

            // Rate arrays without exactly two bounds are logged and skipped, and the search goes
            // on.
            if (temp1.Length == 2)
            {
                float x = temp1[0];
                float y = temp1[1];
                if (randomValue >= x && randomValue < y)
                {
                    temp = _dragonId;
                    break;
                }
            }
            else
            {
                Debug.LogError("龙孵化失败");
            }
        }
        return temp;
    }
}
