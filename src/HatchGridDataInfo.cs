using System;
using UnityEngine;

[Serializable]
public class HatchGridDataInfo
{
    /// <summary>
    /// 孵化格子的Id
    /// </summary>
    public int gridId;

    /// <summary>
    /// 孵化格子的状态
    /// </summary>
    public int gridState;

    /// <summary>
    /// 蛋信息
    /// </summary>
    public int dragonEggId;

    /// <summary>
    /// 孵化时间
    /// </summary>
    public int timeLeft;

    /// <summary>
    /// The defaults of -1 for egg id and time left mean the slot starts without an egg.
    /// </summary>
    public HatchGridDataInfo(int _GridId, int _GridState,int _DragonEggId=-1,int _TimeLeft=-1)
    {
        gridId = _GridId;
        gridState = _GridState;
        dragonEggId = _DragonEggId;
        timeLeft = _TimeLeft;
    }
}
