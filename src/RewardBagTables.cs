[System.Serializable]
public class RewardBagTable : BaseTable
{
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///奖励Id组,
    /// </summary>
    public  int[] RewardId;
    /// <summary>
    ///奖励数量,
    /// </summary>
    public  int[] RewardNum;
    /// <summary>
    ///CD时间
    /// </summary>
    public  int CDTime;
    /// <summary>
    ///持续时间
    /// </summary>
    public  int Time;
    /// <summary>
    ///颜色,
    /// </summary>
    public  int[] Color;
    /// <summary>
    ///名字,
    /// </summary>
    public  string Name;
    /// <summary>
    ///广告ID
    /// </summary>
    public  int AdsId;
}
/// <summary>
/// Copies each reward bag row into DataArray; RewardId and RewardNum are parallel arrays read by
/// index.
/// </summary>
public class RewardBagTables : BaseTable
{
    public  RewardBagTable[] RewardBagArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RewardBagArray.Length; i++)
        {
            DataArray.Add(RewardBagArray[i]);
        }
    }
}
