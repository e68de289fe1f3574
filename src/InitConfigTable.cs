/// <summary>
/// Rows hold a type and a count; InitConfigTables.Init runs base.Init, then appends each
/// InitConfigArray entry to DataArray in order.
/// </summary>
[System.Serializable]
public class InitConfigTable : BaseTable
{
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///数量
    /// </summary>
    public  int Num;
}
public class InitConfigTables : BaseTable
{
    public  InitConfigTable[] InitConfigArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < InitConfigArray.Length; i++)
        {
            DataArray.Add(InitConfigArray[i]);
        }
    }
}
