/// <summary>
/// Rows carry a Rate array and MaxNum; RateTables.Init runs base.Init, then appends each RateArray
/// row to DataArray in order.
/// </summary>
[System.Serializable]
public class RateTable : BaseTable
{
    /// <summary>
    ///几率
    /// </summary>
    public  int[] Rate;
    public  int MaxNum;
}
public class RateTables : BaseTable
{
    public  RateTable[] RateArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RateArray.Length; i++)
        {
            DataArray.Add(RateArray[i]);
        }
    }
}
