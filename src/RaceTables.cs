/// <summary>
/// Rows hold only a race name; RaceTables.Init calls base.Init, then copies each RaceArray row into
/// DataArray.
/// </summary>
[System.Serializable]
public class RaceTable : BaseTable
{
    /// <summary>
    ///种族名字
    /// </summary>
    public  string Name;
}
public class RaceTables : BaseTable
{
    public  RaceTable[] RaceArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < RaceArray.Length; i++)
        {
            DataArray.Add(RaceArray[i]);
        }
    }
}
