[System.Serializable]
public class DragonEggTable : BaseTable
{
    /// <summary>
    ///品质类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///掉落率
    /// </summary>
    public  int RateId;
    /// <summary>
    ///孵化时间
    /// </summary>
    public  int HatchTime;
    /// <summary>
    ///龙品质数组,
    /// </summary>
    public  int[] DragonId;
    /// <summary>
    ///龙品质概率,
    /// </summary>
    public  int[] DragonRateId;
    /// <summary>
    ///孵化增加经验
    /// </summary>
    public  int Exp;
    /// <summary>
    ///路径
    /// </summary>
    public  string Path;
    /// <summary>
    ///完成页
    /// </summary>
    public  string FinishPath;
    /// <summary>
    ///获得路径
    /// </summary>
    public  string GainDragonPath;
    /// <summary>
    ///孵化颜色代码,
    /// </summary>
    public  int[] Color;
}
/// <summary>
/// Copies each egg row into DataArray in order. DragonId and DragonRateId are parallel arrays read
/// by index.
/// </summary>
public class DragonEggTables : BaseTable
{
    public  DragonEggTable[] DragonEggArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < DragonEggArray.Length; i++)
        {
            DataArray.Add(DragonEggArray[i]);
        }
    }
}
