/*
 * Collects Adv table rows: after the base setup, Init appends each AdvArray entry, in order, to
 * the inherited DataArray.
 */
using System;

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
