/// <summary>
/// Defines one effect row, a type and a path, plus a container whose Init copies every EffectArray
/// row into DataArray.
/// </summary>
[System.Serializable]
public class EffectTable : BaseTable
{
    /// <summary>
    ///特效类型1,生成2,播放3,销毁
    /// </summary>
    public int Type;
    /// <summary>
    ///路径
    /// </summary>
    public string Path;
    /// <summary>
    ///备注
    /// </summary>
    public string comment;
}
public class EffectTables : BaseTable
{
    public EffectTable[] EffectArray;
    public override void Init()
    {
        base.Init();
        // Rows are added in array order, after base.Init has run.
        for (int i = 0; i < EffectArray.Length; i++)
        {
            DataArray.Add(EffectArray[i]);
        }
    }
}
