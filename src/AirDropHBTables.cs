/*
 * Collects AirDropHB table rows, each a Type, a Value array and a probability; after the base
 * setup, Init appends every row, in order, to DataArray.
 */
using System;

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
