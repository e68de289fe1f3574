/// <summary>
/// One cannon row; the fields are filled from serialized table data and read by other systems.
/// </summary>
[System.Serializable]
public class CannonTable : BaseTable
{
    /// <summary>
    ///炮台类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///炮台名称
    /// </summary>
    public  string Name;
    /// <summary>
    ///初始等级
    /// </summary>
    public  int Level;
    /// <summary>
    ///炮台攻速 Entity显示
    /// </summary>
    public  int Atk;
    /// <summary>
    ///逻辑攻速
    /// </summary>
    public  int AtkInternal;
    /// <summary>
    /// Damage has no description; the attack-speed pair above splits the shown value (Atk) from the
    /// logic value (AtkInternal).
    /// </summary>
    public  int Damage;
    /// <summary>
    ///Spine路径
    /// </summary>
    public  string SpinePath;
    /// <summary>
    ///子弹轨迹路径
    /// </summary>
    public  string FirePath;
    /// <summary>
    ///子弹击中特效路径
    /// </summary>
    public  string FireAttackdePath;
    /// <summary>
    ///发射子弹特效
    /// </summary>
    public  string StartFirePath;
    /// <summary>
    ///暴击
    /// </summary>
    public  int Crit;
    /// <summary>
    ///射程
    /// </summary>
    public  int Range;
    /// <summary>
    ///子弹射速
    /// </summary>
    public  int Speed;
    /// <summary>
    ///开火音效
    /// </summary>
    public  string StartAudioPath;
    /// <summary>
    ///击中音效
    /// </summary>
    public  string EndAudioPath;
    /// <summary>
    ///额外攻击机会
    /// </summary>
    public  string RandomLevel;
    /// <summary>
    ///减速程度
    /// </summary>
    public  int Slow;
    /// <summary>
    ///功能路径
    /// </summary>
    public  string Path;
    /// <summary>
    ///UI路径,
    /// </summary>
    public  string InUIPath;
    /// <summary>
    ///合成公式,
    /// </summary>
    public  int[] Formula;
    /// <summary>
    ///工作目标,
    /// </summary>
    public  int[] Target;
    /// <summary>
    ///死亡
    /// </summary>
    public  string DiePath;
    /// <summary>
    ///技能Id
    /// </summary>
    public  int SkillId;
    /// <summary>
    ///技能特效ID
    /// </summary>
    public  int SkillEffectId;
    /// <summary>
    ///技能命中ID,
    /// </summary>
    public  int SkillHitId;
    /// <summary>
    ///技能预览ID,
    /// </summary>
    public  int SkillPreviewId;
    /// <summary>
    ///是否可加成升级,
    /// </summary>
    public  int AttackUp;
}
/// <summary>
/// Registers each row in DataArray after base.Init(), keeping the order of CannonArray; a null
/// CannonArray throws here, and an empty one leaves no rows.
/// </summary>
public class CannonTables : BaseTable
{
    public  CannonTable[] CannonArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < CannonArray.Length; i++)
        {
            DataArray.Add(CannonArray[i]);
        }
    }
}
