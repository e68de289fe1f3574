/// <summary>
/// Each row pairs a reward ID with a count; SignTables.Init runs base.Init, then appends every
/// SignArray row to DataArray in order.
/// </summary>
[System.Serializable]
public class SignTable : BaseTable
{
    /// <summary>
    ///奖励Id
    /// </summary>
    public  int RewardId;
    /// <summary>
    ///奖励数量
    /// </summary>
    public  int RewardNum;
}
public class SignTables : BaseTable
{
    public  SignTable[] SignArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < SignArray.Length; i++)
        {
            DataArray.Add(SignArray[i]);
        }
    }
}
