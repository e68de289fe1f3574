/*
 * Wraps one BagDataInfo entry, so EggId and EggNum read from it and setting the count writes
 * straight into it. Each count change, including the one the constructor makes, goes to
 * Tools.Notify with the new value and then updates NoHasEgg.
 */
using System;
using UnityEngine;

/// <summary>
/// 蛋数据
/// </summary>
public class BagEggData
{
    /// <summary>
    /// 蛋数量改变（-1已经无蛋）
    /// </summary>
    public Action<int> OnChangeNumNotify;

    BagDataInfo info;
    int m_EggId;
    public string m_EggSpritePath;
    bool m_NoHasEgg;
    int m_EggNum;


    public int EggId
    {
        get { return info.eggId; }
        private set { }
    }
    public string EggSpritePath
    {
        get { return Singleton<TableManager>.Instance.GetTableById<DragonEggTable>(EggId).Path; }
        private set { }
    }
    /// <summary>
    /// 不存在蛋（数量为0）
    /// </summary>
    public bool NoHasEgg
    {
        get { return m_NoHasEgg; }
        private set { m_NoHasEgg = value; }

    }
    /// <summary>
    /// 数量
    /// </summary>
    public int EggNum
    {
        get { return info.eggNum; }

        private set
        {
            info.eggNum = value;
            Tools.Notify(OnChangeNumNotify, value);
            // A count of zero or below marks the egg as absent. This is set after the notify call,
            // so a handler that reads NoHasEgg still sees the previous state.
            NoHasEgg = value <= 0;
        }
    }
    public BagEggData(BagDataInfo _info)
    {
        info = _info;
        EggId = info.eggId;
        ChangeEggNum(info.eggNum);
    }
    /// <summary>
    /// 更改数量
    /// </summary>
    /// <param name="Num"></param>
    public void ChangeEggNum(int Num)
    {
        EggNum = Num;
    }
}
