/// <summary>
/// One dragon row. Base values pair with growth values (Hp/HpInc, Atk/AtkInc, Crit/CritInc);
/// AtkEffectId, AtkAudioPath and HitEffectId are int ids despite their comments and names.
/// </summary>
[System.Serializable]
public class DragonsTable : BaseTable
{
    /// <summary>
    ///宝石龙名字
    /// </summary>
    public  string Name;
    /// <summary>
    ///品质
    /// </summary>
    public  int Type;
    /// <summary>
    ///种祖
    /// </summary>
    public  int RaceId;
    /// <summary>
    ///初始等级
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
    ///基础血量
    /// </summary>
    public  int Hp;
    /// <summary>
    ///血量成长
    /// </summary>
    public  int HpInc;
    /// <summary>
    ///基础攻高
    /// </summary>
    public  int Atk;
    /// <summary>
    ///力量成长
    /// </summary>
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
    ///战龙升级花费
    /// </summary>
    public  int CostLvUp;
    /// <summary>
    ///战龙升级倍率
    /// </summary>
    public  int CostLvUpRate;
    /// <summary>
    ///战斗力
    /// </summary>
    public  int CombatValue;
    /// <summary>
    ///被动技能
    /// </summary>
    public  int SkillId;
    /// <summary>
    ///路径
    /// </summary>
    public  string Path;
    /// <summary>
    ///UI路径
    /// </summary>
    public  string UIPath;
    /// <summary>
    ///阴影
    /// </summary>
    public  string ShadowPath;
    /// <summary>
    ///卡牌路径
    /// </summary>
    public  string CardPath;
    /// <summary>
    ///投映照
    /// </summary>
    public  string PhotoPath;
    /// <summary>
    ///宝石娃娃
    /// </summary>
    public  string DollPath;
    /// <summary>
    ///精品照
    /// </summary>
    public  string BestPath;
    /// <summary>
    ///攻击特效路径
    /// </summary>
    public  int AtkEffectId;
    /// <summary>
    ///攻击时音效
    /// </summary>
    public  int AtkAudioPath;
    /// <summary>
    ///击中音效
    /// </summary>
    public  int HitEffectId;
    /// <summary>
    ///技能击中音效
    /// </summary>
    public  int SkHitEffectId;
    /// <summary>
    ///宝石描述
    /// </summary>
    public  string Describe;
    /// <summary>
    ///宝石画介绍
    /// </summary>
    public  string Reveal;
}
/// <summary>
/// Copies each dragon row into DataArray in array order; a null DragonsArray throws.
/// </summary>
public class DragonsTables : BaseTable
{
    public  DragonsTable[] DragonsArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < DragonsArray.Length; i++)
        {
            DataArray.Add(DragonsArray[i]);
        }
    }
}
