/*
 * Keeps the player's hatch-room state. netInfos is the serializable record that is loaded from and
 * sent to the server. HatchRoomDataList wraps those same room records, so grid changes made
 * through HatchRoomData and HatchGridData are written into netInfos and picked up by
 * SaveHatchData. InitData fetches the JSON, and OnInit parses it or, when there are no saved
 * rooms, builds default rooms from the HatchRoomTable rows. Building rooms raises HatchGridNumber
 * through HatchRoomData, and the player's reset event sets DailyNumber back to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HatchDataMgr : SingleDataMgr<HatchDataMgr>
{
    public Action<int> OnChangeHatchGridNumberNotify;

    public Action<int> OnDailyHatchNumberNotify;

    HatchRoomDataInfos netInfos;

    public int DailyNumber
    {
        get
        {
            return netInfos.dailyNumber;
        }
        // The daily count lives in netInfos, so it is saved with the rooms.
        private set
        {
            netInfos.dailyNumber = value;
            OnDailyHatchNumberNotify?.Notify(value);
        }
    }




    /// <summary>
    /// Number of HatchRoomTable rows grouped into one room.
    /// </summary>
    public const int HatchRoomGridNumber = 8;

    int m_HatchGridNumber;
    public int HatchGridNumber
    {
        get
        {
            return m_HatchGridNumber;
        }
        private set
        {
            // Raised by HatchRoomData once for each grid it counts as unlocked while rooms are
            // built.
            m_HatchGridNumber = value;
            OnChangeHatchGridNumberNotify?.Notify(value);
        }
    }

    List<HatchRoomData> m_HatchRoomDataList = new List<HatchRoomData>();

    public List<HatchRoomData> HatchRoomDataList
    {
        get
        {
            return m_HatchRoomDataList;
        }
        private set
        {
            m_HatchRoomDataList = value;
        }
    }

    /// <summary>
    /// Builds the default rooms the same way OnInit does when nothing is saved, but without a
    /// server call or the reset subscription.
    /// </summary>
    public void TestInitData()
    {
        netInfos = new HatchRoomDataInfos();
        netInfos.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        netInfos.dailyNumber = 0;
        netInfos.roomList.Clear();

        List<HatchRoomTable> _RoomTables = Singleton<TableManager>.Instance.GetTables<HatchRoomTable>();
        HatchRoomDataInfo roomInfo = null;
        for (int i = 0; i < _RoomTables.Count; i++)
        {
            HatchRoomTable _RoomTable = _RoomTables[i];
            int roomId = i / HatchRoomGridNumber + 1;
         
            if (roomInfo == null || roomInfo.roomId != roomId)
            {
                roomInfo = new HatchRoomDataInfo(roomId);
            }
            HatchGridDataInfo gridInfo = new HatchGridDataInfo(_RoomTable.Id, _RoomTable.State);
            roomInfo.gridInfos.Add(gridInfo);
            int num = i + 1;
            if (num != 1 && num % HatchRoomGridNumber == 0)
            {
                netInfos.roomList.Add(roomInfo);
                HatchRoomDataList.Add(new HatchRoomData(roomInfo));
            }
        }

     
    }

    public void TestSaveData()
    {
        SaveHatchData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetHatchData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnInit(content);
            // The callback runs only after OnInit has filled the room list.
            callBack.Notify();
        });
    }

    void OnInit(string data)
    {
        Debug.Log("孵化室 GetData == " + data);
        netInfos = NetHelper.GetObject<HatchRoomDataInfos>(data);
        netInfos.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        List<HatchRoomTable> _RoomTables = Singleton<TableManager>.Instance.GetTables<HatchRoomTable>();

        // Saved rooms are wrapped as they are; the table rows are only used to build defaults.
        if (netInfos.roomList.Count > 0)
        {
            for (int i = 0; i < netInfos.roomList.Count; i++)
            {
                HatchRoomDataInfo _roomDataInfo = netInfos.roomList[i];
                HatchRoomDataList.Add(new HatchRoomData(_roomDataInfo));
            }
        }
        else
        {
            HatchRoomDataInfo roomInfo = null;
            for (int i = 0; i < _RoomTables.Count; i++)
            {
                HatchRoomTable _RoomTable = _RoomTables[i];
                // Rows are grouped in eights in table order: rows 0 to 7 get room 1 and rows 8 to
                // 15 get room 2, and a new record starts whenever the id changes.
                int roomId = i / HatchRoomGridNumber + 1;

                if (roomInfo == null || roomInfo.roomId != roomId)
                {
                    roomInfo = new HatchRoomDataInfo(roomId);

                }
                HatchGridDataInfo gridInfo = new HatchGridDataInfo(_RoomTable.Id, _RoomTable.State);
                roomInfo.gridInfos.Add(gridInfo);
                int num = i + 1;
                // A room is stored once its eighth row has been added, that is at i = 7, i = 15
                // and so on.
                if (num != 1 && num % HatchRoomGridNumber == 0)
                {
                    netInfos.roomList.Add(roomInfo);
                    HatchRoomDataList.Add(new HatchRoomData(roomInfo));
                }
            }
        }
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnResetNotify += ResetHatchDailyNumber;
    }

    public void SaveHatchData()
    {
        // JsonUtility serializes netInfos including every grid's state, egg id and time left.
        string saveData = JsonUtility.ToJson(netInfos);
        Debug.Log("savevData == " + saveData);
        Singleton<NetManager>.Instance.SendHatchData(saveData);
    }

    public void AddHatchNumber()
    {
        DailyNumber++;
    }

    public void SetHatchGridNumber()
    {
        HatchGridNumber++;
    }

    void ResetHatchDailyNumber()
    {
        DailyNumber = 0;
    }
}
