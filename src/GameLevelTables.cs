[System.Serializable]
public class GameLevelTable : BaseTable
{
    /// <summary>
    ///地图路径
    /// </summary>
    public  string MapPath;
    /// <summary>
    ///怪物组别
    /// </summary>
    public  int MonsterGroup;
    /// <summary>
    ///刷新间隔
    /// </summary>
    public  int GroupInternal;
    /// <summary>
    ///怪物等级
    /// </summary>
    public  int MonsterLevel;
    /// <summary>
    ///收益强度,
    /// </summary>
    public  int OfflineRevenue;
    /// <summary>
    ///收益最大额度
    /// </summary>
    public  int MaxRevenue;
    /// <summary>
    ///战斗音乐
    /// </summary>
    public  int BattleBgm;
    /// <summary>
    ///奖励
    /// </summary>
    public  int OfflineRewardId;
    /// <summary>
    ///关卡对话
    /// </summary>
    public  int[] TalkId;
}
/// <summary>
/// Copies each level row into DataArray; MonsterGroup and TalkId hold ids into other tables.
/// </summary>
public class GameLevelTables : BaseTable
{
    public  GameLevelTable[] GameLevelArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < GameLevelArray.Length; i++)
        {
            DataArray.Add(GameLevelArray[i]);
        }
    }
}
