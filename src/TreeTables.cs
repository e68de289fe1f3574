[System.Serializable]
public class TreeTable : BaseTable
{
    /// <summary>
    ///树类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///树名称
    /// </summary>
    public  string Name;
    /// <summary>
    ///树等级
    /// </summary>
    public  int Level;
    /// <summary>
    ///cd时间
    /// </summary>
    public  int CD;
    /// <summary>
    ///获得果实Id
    /// </summary>
    public  int TakeFruitsId;
    /// <summary>
    ///获得果实数量
    /// </summary>
    public  int TakeFruits;
    /// <summary>
    ///花费竭
    /// </summary>
    public  int Gold;
    public  string DamageInfo;
    public  string AtkInternaInfo;
    public  string RangeInfo;
    /// <summary>
    ///解锁条件
    /// </summary>
    public  string Info;
    public  string FruitPath;
    public  int LockLevel;
}
/// <summary>
/// Copies each tree row into DataArray; the *Info fields are display strings, not numbers.
/// </summary>
public class TreeTables : BaseTable
{
    public  TreeTable[] TreeArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < TreeArray.Length; i++)
        {
            DataArray.Add(TreeArray[i]);
        }
    }
}
