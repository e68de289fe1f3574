/// <summary>
/// Each row lists monster IDs; MonsterGroupTables.Init runs base.Init, then adds every
/// MonsterGroupArray row to DataArray in array order.
/// </summary>
[System.Serializable]
public class MonsterGroupTable : BaseTable
{
    /// <summary>
    ///怪物ID组
    /// </summary>
    public  int[] MonsterGroup;
}
public class MonsterGroupTables : BaseTable
{
    public  MonsterGroupTable[] MonsterGroupArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < MonsterGroupArray.Length; i++)
        {
            DataArray.Add(MonsterGroupArray[i]);
        }
    }
}
