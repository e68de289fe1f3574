/*
 * Holds the rows of the AchieveTask table: AchieveTaskTables is the container read from JSON, and
 * its Init copies every row into DataArray so lookups can find them.
 */
using UnityEngine;
using System;

/// <summary>
/// 表实体，数据从AchieveTask表读取
/// </summary>
[Serializable]
public class AchieveTaskTable : BaseTable
{
    public int TaskType;
    public string Describe;
    public int Num;
    public int RewardId;
    public int Reward;


}
public class AchieveTaskTables : BaseTable
{
    public AchieveTaskTable[] AchieveTaskArray;
    public override void Init()
    {
        // Must run first: it allocates DataArray, which the loop then fills.
        base.Init();
        for (int i = 0; i < AchieveTaskArray.Length; i++)
        {
            DataArray.Add(AchieveTaskArray[i]);
        }
    }
}
