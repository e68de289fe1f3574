[System.Serializable]
public class MonsterTable : BaseTable
{
    /// <summary>
    ///怪物名字
    /// </summary>
    public  string Name;
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///等级
    /// </summary>
    public  int Level;
    /// <summary>
    ///逻辑攻速
    /// </summary>
    public  int AtkInternal;
    /// <summary>
    ///速度
    /// </summary>
    public  int Speed;
    /// <summary>
    ///hp
    /// </summary>
    public  int Hp;
    /// <summary>
    /// Growth values pair with Hp, Atk and Crit in the same way as in the dragon table.
    /// </summary>
    public  int HpInc;
    public  int Atk;
    public  int AtkInc;
    /// <summary>
    ///暴击率初始
    /// </summary>
    public  int Crit;
    /// <summary>
    ///暴击成长
    /// </summary>
    public  int CritInc;
    /// <summary>
    ///暴击伤害
    /// </summary>
    public  int CritEffect;
    /// <summary>
    ///掉落金币
    /// </summary>
    public  int Gold;
    /// <summary>
    ///路径
    /// </summary>
    public  string Path;
    /// <summary>
    /// HitPath is an int id, unlike the string Path above.
    /// </summary>
    public  int HitPath;
    /// <summary>
    ///死亡声音
    /// </summary>
    public  int DeadAudio;
}
/// <summary>
/// Copies each monster row into DataArray in array order; a null MonsterArray throws.
/// </summary>
public class MonsterTables : BaseTable
{
    public  MonsterTable[] MonsterArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < MonsterArray.Length; i++)
        {
            DataArray.Add(MonsterArray[i]);
        }
    }
}
