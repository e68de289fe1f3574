[System.Serializable]
public class ShopTable : BaseTable
{
    /// <summary>
    ///奖励Id
    /// </summary>
    public  int RewardId;
    /// <summary>
    ///奖励数量
    /// </summary>
    public  int Reward;
    /// <summary>
    ///所需广告数
    /// </summary>
    public  int NeedAD;
    /// <summary>
    ///限购
    /// </summary>
    public  int Limit;
    /// <summary>
    ///广告类型
    /// </summary>
    public  int AdsId;
}
/// <summary>
/// Copies each shop row into DataArray; NeedAD counts the ads to watch, and Limit caps purchases.
/// </summary>
public class ShopTables : BaseTable
{
    public  ShopTable[] ShopArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < ShopArray.Length; i++)
        {
            DataArray.Add(ShopArray[i]);
        }
    }
}
