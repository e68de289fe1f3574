[System.Serializable]
public class TwistedEggCostTable : BaseTable
{
    /// <summary>
    ///奖励类型
    /// </summary>
    public  int CostType;
    /// <summary>
    ///花费
    /// </summary>
    public  int Cost;
    /// <summary>
    ///抽取奖励数量
    /// </summary>
    public  int Num;
    /// <summary>
    ///广告ID
    /// </summary>
    public  int AdsId;
}
/// <summary>
/// Copies each draw cost row into DataArray in array order; a null TwistedEggCostArray throws.
/// </summary>
public class TwistedEggCostTables : BaseTable
{
    public  TwistedEggCostTable[] TwistedEggCostArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < TwistedEggCostArray.Length; i++)
        {
            DataArray.Add(TwistedEggCostArray[i]);
        }
    }
}
