[System.Serializable]
public class PassTable : BaseTable
{
    /// <summary>
    ///段数
    /// </summary>
    public  int Stage;
    /// <summary>
    ///刷新间隔
    /// </summary>
    public  int Interval;
    /// <summary>
    ///怪物ID
    /// </summary>
    public  int MonsterId;
    /// <summary>
    ///怪物等级
    /// </summary>
    public  int MonsterLevel;
    /// <summary>
    ///BOSSID
    /// </summary>
    public  int BossId;
    public  int BossLevel;
}
/// <summary>
/// Copies each pass stage row into DataArray; each row holds one monster id and one boss id, each
/// with a level.
/// </summary>
public class PassTables : BaseTable
{
    public  PassTable[] PassArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < PassArray.Length; i++)
        {
            DataArray.Add(PassArray[i]);
        }
    }
}
