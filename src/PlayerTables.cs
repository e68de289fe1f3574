[System.Serializable]
public class PlayerTable : BaseTable
{
    /// <summary>
    ///经验
    /// </summary>
    public  int Exp;
    /// <summary>
    ///资源图片
    /// </summary>
    public  string Picture;
    /// <summary>
    ///种族名字
    /// </summary>
    public  string SpecialName;
    public  string Describe;
    /// <summary>
    ///升星奖励
    /// </summary>
    public  int Reward;
    /// <summary>
    ///解锁房间,
    /// </summary>
    public  int[] UnlockRoom;
}
/// <summary>
/// Copies each player level row into DataArray; UnlockRoom lists the room ids unlocked.
/// </summary>
public class PlayerTables : BaseTable
{
    public  PlayerTable[] PlayerArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < PlayerArray.Length; i++)
        {
            DataArray.Add(PlayerArray[i]);
        }
    }
}
