/*
 * Builds the live grids of one saved room and holds the same HatchRoomDataInfo, so grid changes
 * land in the saved record. As each grid whose State is 0 or more is added, it raises
 * UnlockGridIndex and the manager's HatchGridNumber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HatchRoomData
{
    public Action<int> OnChangeUnlockGridNumNotify;
    HatchRoomDataInfo HatchRoomInfo;

    int gridMaxNum = 8;

    int m_RoomId;

    public int RoomId
    {
        get
        {
            return HatchRoomInfo.roomId;
        }
    }

    int m_UnlockGridIndex;

    public int UnlockGridIndex
    {
        get
        {
            return m_UnlockGridIndex;
        }
        private set
        {
            m_UnlockGridIndex = value;
            OnChangeUnlockGridNumNotify?.Notify(value);
        }
    }

    List<HatchGridData> m_RoomGrid = new List<HatchGridData>();
    public List<HatchGridData> RoomGrid
    {
        get
        {
            return m_RoomGrid;
        }
        private set
        {
            m_RoomGrid = value;
        }
    }

    public float TimeRate
    {
        get
        {
            // The room's rate comes from its first grid's table row, scaled by 0.01, or is 1 when
            // the room has no grids.
            if (RoomGrid == null || RoomGrid.Count <1)
            {
                return 1;
            }
            return Singleton<TableManager>.Instance.GetTableById<HatchRoomTable>(RoomGrid[0].GridId).TimeRate * 0.01f;
        }
        private set
        {

        }
    }

    public string RoomName
    {
        get
        {
            // Room 1 gets the first name; every other id gets the second.
            if(RoomId == 1)
            {
                return "普通孵化室";
            }
            return "高级孵化室";
        }
        private set
        {

        }
    }

   

    public HatchRoomData(HatchRoomDataInfo _roomDataInfo)
    {
        HatchRoomInfo = _roomDataInfo;

        for (int i = 0; i < HatchRoomInfo.gridInfos.Count; i++)
        {
            HatchGridData hatchGridData = new HatchGridData(HatchRoomInfo.gridInfos[i]);
            AddGridToRoom(hatchGridData);
        }
    }

    /// <summary>
    /// 添加格子
    /// </summary>
    /// <param name="_RoomGrid"></param>
    public void AddGridToRoom(HatchGridData _RoomGrid)
    {
        if (_RoomGrid.State >= 0)
        {
            SetUnLockGridIndex();
        }
        // A grid id already in the room is not added twice.
        if (RoomGrid.Find(a => a.GridId == _RoomGrid.GridId) == null)
        {
            RoomGrid.Add(_RoomGrid);
        }
    }

    public void SetUnLockGridIndex()
    {
        // Called once for each counted grid, so a room with three such grids ends at 3.
        UnlockGridIndex++;
        SingleDataMgr<HatchDataMgr>.Instance.SetHatchGridNumber();
    }
}
