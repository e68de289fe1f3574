[System.Serializable]
public class DailyTaskTable : BaseTable
{
    /// <summary>
    ///任务类型
    /// </summary>
    public  int DailyType;
    /// <summary>
    ///任务介绍
    /// </summary>
    public  string Describe;
    /// <summary>
    ///需完成数量
    /// </summary>
    public  int Num;
    /// <summary>
    ///奖励arrange,
    /// </summary>
    public  int RewardId;
    /// <summary>
    ///奖励,
    /// </summary>
    public  int Reward;
}
/// <summary>
/// Copies each daily task row into DataArray in array order; a null DailyTaskArray throws.
/// </summary>
public class DailyTaskTables : BaseTable
{
    public  DailyTaskTable[] DailyTaskArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < DailyTaskArray.Length; i++)
        {
            DataArray.Add(DailyTaskArray[i]);
        }
    }
}
