/// <summary>
/// Rows give a type, a time and an ads reward ID; TimeTables.Init calls base.Init first, then adds
/// each TimeArray row to DataArray.
/// </summary>
[System.Serializable]
public class TimeTable : BaseTable
{
    /// <summary>
    ///活动类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///时间
    /// </summary>
    public  int Time;
    /// <summary>
    ///广告奖励ID
    /// </summary>
    public  int AdsId;
}
public class TimeTables : BaseTable
{
    public  TimeTable[] TimeArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < TimeArray.Length; i++)
        {
            DataArray.Add(TimeArray[i]);
        }
    }
}
