/// <summary>
/// 技能数据类
/// </summary>
public class SkillData
{
    /// <summary>
    /// 技能表格
    /// </summary>
    protected SkillTable m_SkillTable;

    /// <summary>
    /// 技能特效功能表
    /// </summary>
    protected EffectTable m_SkillEffectTable;
    /// <summary>
    /// 技能释放者
    /// </summary>
    protected DragonEntity m_DragonEntity;
    /// <summary>
    /// 技能释放者的Actor
    /// </summary>
    protected DragonActor m_DragonActor;

    /// <summary>
    /// 技能表格
    /// </summary>
    public SkillTable SkillTable
    {
        get { return m_SkillTable; }
    }

    /// <summary>
    /// 技能特效表
    /// </summary>
    public EffectTable SkillEffectTable
    {
        get { return m_SkillEffectTable; }
    }
    /// <summary>
    /// 技能释放者
    /// </summary>

    public DragonEntity DragonEntity
    {
        get{ return m_DragonEntity;}
    }

    /// <summary>
    /// 技能拥有者 Actor
    /// </summary>
    public DragonActor DragonActor
    {
        get {return m_DragonActor;}
    }
    public SkillData(DragonEntity entity)
    {
        m_DragonEntity = entity;
        m_DragonActor = m_DragonEntity.DragonActor;
        // Without a DragonActor, SkillTable and SkillEffectTable stay null, and every reader must
        // allow for that.
        if (m_DragonActor == null)
        {
            return;
        }

        m_SkillTable = TableManager.Instance.GetTableById<SkillTable>(m_DragonActor.SkillId);
        // Requires SkillId to exist in SkillTable, since SkEffectId is read from the row found.
        m_SkillEffectTable = TableManager.Instance.GetTableById<EffectTable>(m_SkillTable.SkEffectId);

    }
}
