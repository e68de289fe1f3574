/*
 * Serializable record of one hatch room: its id and the saved records of its grids, which start
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HatchRoomDataInfo
{
    /// <summary>
    /// 孵化室id
    /// </summary>
    public int roomId;

    public List<HatchGridDataInfo> gridInfos;
    
    public HatchRoomDataInfo(int _roomId)
    {
        roomId = _roomId;
        gridInfos = new List<HatchGridDataInfo>();
    }
}
