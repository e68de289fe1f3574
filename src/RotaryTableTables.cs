[System.Serializable]
public class RotaryTableTable : BaseTable
{
    /// <summary>
    ///概率Id
    /// </summary>
    public  int RotaryRateId;
    /// <summary>
    ///奖励Id
    /// </summary>
    public  int RewardId;
    /// <summary>
    ///奖励数量
    /// </summary>
    public  int Reward;
    /// <summary>
    ///轮盘音效
    /// </summary>
    public  int RotaryAudio;
}
/// <summary>
/// Copies each wheel slot row into DataArray; RotaryRateId is an id into the rate table.
/// </summary>
public class RotaryTableTables : BaseTable
{
    public  RotaryTableTable[] RotaryTableArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RotaryTableArray.Length; i++)
        {
            DataArray.Add(RotaryTableArray[i]);
        }
    }
}
