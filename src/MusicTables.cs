[System.Serializable]
public class MusicTable : BaseTable
{
    /// <summary>
    ///音乐名字
    /// </summary>
    public  string Name;
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///是否循环
    /// </summary>
    public  int Loop;
    /// <summary>
    ///音乐路径
    /// </summary>
    public  string AudioPath;
}
/// <summary>
/// Copies each music row into DataArray; Loop is an int flag, not a bool.
/// </summary>
public class MusicTables : BaseTable
{
    public  MusicTable[] MusicArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < MusicArray.Length; i++)
        {
            DataArray.Add(MusicArray[i]);
        }
    }
}
