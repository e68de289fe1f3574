[System.Serializable]
public class RewardTable : BaseTable
{
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///类型Id
    /// </summary>
    public  int TypeId;
    /// <summary>
    ///模型路径
    /// </summary>
    public  string Path;
    /// <summary>
    ///触发广告
    /// </summary>
    public  int AdsId;
}
/// <summary>
/// Copies each reward row into DataArray; Type and TypeId together name what is granted.
/// </summary>
public class RewardTables : BaseTable
{
    public  RewardTable[] RewardArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RewardArray.Length; i++)
        {
            DataArray.Add(RewardArray[i]);
        }
    }
}
