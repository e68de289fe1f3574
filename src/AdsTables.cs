/*
 * Collects Ads table rows: after the base setup, Init appends each AdsArray entry, in order, to
 * the inherited DataArray.
 */
using System;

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
