/*
 * Wraps one saved grid record and keeps it in step with the grid's live state: State, the egg id
 * and the time left are written straight into hatchGridDataInfo, so the room manager's save
 * carries them. The constructor resumes an egg that was hatching when the record was saved.
 * AddDragonEggToGrid places a new egg, starts its countdown and marks the grid seized, and
 * SetEggDataIsNull empties the grid again.
 */
using UnityEngine;
using static GlobalEnum;
using System;

[Serializable]
public class HatchGridData
{
    public Action<int> OnChangeGridStateNotify;

    HatchGridDataInfo hatchGridDataInfo;

    int m_State;

    public int State
    {
        get
        {
            return hatchGridDataInfo.gridState;
        }
        private set
        {
            hatchGridDataInfo.gridState = value;
            OnChangeGridStateNotify?.Notify(value);
        }
    }
    public int GridId
    {
        get
        {
            return hatchGridDataInfo.gridId;
        }
        private set
        {

        }
    }
 
    float TimeRate
    {
        get
        {
            // Finds the HatchRoomTable row with this grid's id and scales its TimeRate by 0.01, so
            // 50 gives 0.5; when there is no row the rate is 1.
            HatchRoomTable _roomTable = Singleton<TableManager>.Instance.GetTables<HatchRoomTable>().Find(a => a.Id == GridId);
            if(_roomTable == null)
            {
                return 1;
            }
            return _roomTable.TimeRate * 0.01f;
        }
        set
        {

        }
    }

    public int RoomType
    {
        get
        {
            return hatchGridDataInfo.gridId;
        }
        private set
        {

        }
    }

    public int UnlockCost
    {
        get
        {
            return Singleton<TableManager>.Instance.GetTableById<HatchRoomTable>(GridId).UnlockCost;
        }
        private set
        {

        }
    }

    /// <summary>
    /// 龙蛋数据
    /// </summary>
    DragonEggData m_EggData;

    public DragonEggData EggData
    {
        get
        {
            return m_EggData;
        }
        private set
        {
            m_EggData = value;
            if (m_EggData == null)
            {
                // -1 marks an empty grid, matching the defaults of HatchGridDataInfo.
                hatchGridDataInfo.dragonEggId = -1;
                hatchGridDataInfo.timeLeft = -1;
            }
            else
            {
                // Each countdown tick is copied into the saved info, and a finished egg (the tick
                // event stops before zero) saves 0, so a save keeps the current time left.
                m_EggData.OnHatchCountDownNotify += SetInfoTimeLeft;
                m_EggData.OnFinishHatchNotify += () => SetInfoTimeLeft(0);
            }
        }
    }

    public void SetEggDataIsNull()
    {
        EggData = null;
        SetState(HatchGridState.Unlock);
    }

    private void SetInfoTimeLeft(int CountDown)
    {
        hatchGridDataInfo.timeLeft = CountDown;
    }

    public HatchGridData(HatchGridDataInfo _hatchGridDataInfo)
    {
        hatchGridDataInfo = _hatchGridDataInfo;

        if (hatchGridDataInfo.dragonEggId > 0)
        {
            DragonEggTable eggTable = Singleton<TableManager>.Instance.GetTableById<DragonEggTable>(hatchGridDataInfo.dragonEggId);
            EggData = new DragonEggData(eggTable);
            // Offline time is taken off the saved time left: 300 left after 120 offline resumes at
            // 180, while 400 offline gives -100, which becomes 1 so the egg finishes on the first
            // tick.
            int _offLineTime = SingleDataMgr<WordManager>.Instance.CurPlayer.CurOnlineTime- SingleDataMgr<WordManager>.Instance.CurPlayer.LastOfflineTime;
            Debug.Log("offLineTime == " + _offLineTime);
            int startTime =  hatchGridDataInfo.timeLeft - _offLineTime;
            Debug.Log("startTime == " + startTime);
            if (startTime < 0)
            {
                startTime = 1;
            }
            EggData.StartHatch(startTime);
        }
    }

    public void SetState(HatchGridState _GridState)
    {
        switch (_GridState)
        {
            case HatchGridState.Lock:
                // Lock, Unlock and Seize are stored as -1, 0 and 1; HatchRoomData counts a grid as
                // unlocked when this value is 0 or more.
                State = -1; 
                break;
            case HatchGridState.Unlock:
                State = 0; 
                break;
            case HatchGridState.Seize:
                State = 1; 
                break;
            default:
                break;
        }
    }

    public void AddDragonEggToGrid(DragonEggData dragonEggData)
    {
        if (State == (int)HatchGridState.Lock)
        {
            return;
        }

        EggData = dragonEggData;
        int hatchTime = EggData.HatchTime;
        // Only when GuideState is 1 is the table time scaled by this grid's TimeRate, e.g. 600 at
        // a rate of 0.5 gives 300.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == 1)
        {
            hatchTime = (int)(EggData.HatchTime * TimeRate);
        }
        

        // EggData is set before StartHatch so its countdown events already reach SetInfoTimeLeft;
        // the egg id and start time are saved here as well.
        hatchGridDataInfo.dragonEggId = EggData.EggId;
        hatchGridDataInfo.timeLeft = hatchTime;
        EggData.StartHatch(hatchTime);

        SetState(HatchGridState.Seize);
    }

}
