/*
 * Root save record sent and received as JSON: the player guid, the room records and the daily
 * count; the constructor starts an empty room list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HatchRoomDataInfos
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public string guid;

    public List<HatchRoomDataInfo> roomList;

    /// <summary>
    /// 孵化完的龙的数量
    /// </summary>
    public int dailyNumber;

    public HatchRoomDataInfos()
    {
        roomList = new List<HatchRoomDataInfo>();
    }

}
