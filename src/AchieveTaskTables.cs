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
/// <summary>
/// Container read from the JSON file; Init copies its array into DataArray for TableManager
/// lookups.
/// </summary>
public class AchieveTaskTables : BaseTable
{
    public AchieveTaskTable[] AchieveTaskArray;
    /// <summary>
    /// base.Init must run first to create DataArray; a missing array in the JSON throws here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < AchieveTaskArray.Length; i++)
        {
            DataArray.Add(AchieveTaskArray[i]);
        }
    }
}
/// <summary>
/// 表实体，数据从Ads表读取
/// </summary>
[Serializable]
public class AdsTable : BaseTable
{
    public int Type;
    public int Code;
    public string Info;


}
public class AdsTables : BaseTable
{
	public AdsTable[] AdsArray;
	public override void Init()
	{
		base.Init();
		for (int i = 0; i < AdsArray.Length; i++)
		{
			DataArray.Add(AdsArray[i]);
		}
	}
}
/// <summary>
/// 表实体，数据从Adv表读取
/// </summary>
[Serializable]
public class AdvTable : BaseTable
{
    public int Type;
    public int Code;
    public string Info;


}
public class AdvTables : BaseTable
{
	public AdvTable[] AdvArray;
	public override void Init()
	{
		base.Init();
		for (int i = 0; i < AdvArray.Length; i++)
		{
			DataArray.Add(AdvArray[i]);
		}
	}
}
/// <summary>
/// 表实体，数据从AirDropHB表读取
/// </summary>
[Serializable]
public class AirDropHBTable : BaseTable
{
    public int Type;
    public int[] Value;
    public int probability;


}
public class AirDropHBTables : BaseTable
{
    public AirDropHBTable[] AirDropHBArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < AirDropHBArray.Length; i++)
        {
            DataArray.Add(AirDropHBArray[i]);
        }
    }
}
