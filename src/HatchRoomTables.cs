[System.Serializable]
public class HatchRoomTable : BaseTable
{
    /// <summary>
    ///房间
    /// </summary>
    public  int Room;
    /// <summary>
    ///路径
    /// </summary>
    public  int RoomPath;
    /// <summary>
    ///状态
    /// </summary>
    public  int State;
    /// <summary>
    ///解锁花费
    /// </summary>
    public  int UnlockCost;
    /// <summary>
    ///时间减免
    /// </summary>
    public  int TimeRate;
    /// <summary>
    ///广告奖励ID
    /// </summary>
    public  int AdsId;
}
/// <summary>
/// Copies each hatch room row into DataArray; RoomPath is an int, not a path string.
/// </summary>
public class HatchRoomTables : BaseTable
{
    public  HatchRoomTable[] HatchRoomArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < HatchRoomArray.Length; i++)
        {
            DataArray.Add(HatchRoomArray[i]);
        }
    }
}
