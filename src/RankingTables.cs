[System.Serializable]
public class RankingTable : BaseTable
{
    /// <summary>
    ///榜单排名区
    /// </summary>
    public  int[] CombatRanking;
    /// <summary>
    ///榜单排名区2
    /// </summary>
    public  int[] CombatReward;
    /// <summary>
    ///榜单排名区2
    /// </summary>
    public  int[] CombatRewardNum;
    /// <summary>
    ///玩家形象
    /// </summary>
    public  string PlayPortrait;
}
/// <summary>
/// Copies each ranking row into DataArray; CombatReward and CombatRewardNum are parallel arrays
/// read by index.
/// </summary>
public class RankingTables : BaseTable
{
    public  RankingTable[] RankingArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RankingArray.Length; i++)
        {
            DataArray.Add(RankingArray[i]);
        }
    }
}
