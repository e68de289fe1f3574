#region Header
/**
 * 名称：龙的角色类
 * 日期：2024.9.7
 * 描述：龙的角色类
**/
#endregion

using UnityEngine;

public class DragonActor : RoleActor
{
    protected DragonsTable dragonsTable;//龙的配置表后续需要继续获取
    protected LeveTableData LeveTableData;//龙的额外升级配置表
    public string UiPath => dragonsTable.UIPath; 

    /// <summary>
    /// Adds the same per-level cost once for each level, truncating each pass before it is summed:
    /// Level 3, CostLvUp 100 and CostLvUpRate 50 give 3 × (int)(100 × 0.5) = 150.
    /// </summary>
    public int UpDiamond
    {
        get
        {
            int diamond = 0;
            //level 当前等级循环
            for (int i = 0; i < Level; i++)
            {
                diamond += (int)(dragonsTable.CostLvUp * (dragonsTable.CostLvUpRate * 0.01f));
            }
            return diamond;
        }
        private set { }
    }
    public GlobalEnum.DragonType Type { get => (GlobalEnum.DragonType)(dragonsTable).Type; }
    public int CombatValue { get => dragonsTable.CombatValue; }
    public int AtkEffectId { get => dragonsTable.AtkEffectId; }
    public int HitEffectId { get => dragonsTable.HitEffectId; }
    public int SkHitEffectId { get => dragonsTable.SkHitEffectId; }
    public int AtkAudioId { get => dragonsTable.AtkAudioPath; }
    public int SkillId { get => dragonsTable.SkillId; }
    public string Describe => dragonsTable.Describe;
    public string Name => dragonsTable.Name;
    public string ImgCard => dragonsTable.CardPath;
    public string ImgBox => dragonsTable.PhotoPath;
    public string ImgFoot => dragonsTable.ShadowPath;
    public GlobalEnum.RaceType Race => (GlobalEnum.RaceType)dragonsTable.RaceId;//种族
    public string RaceName => Singleton<TableManager>.Instance.GetTableById<RaceTable>(dragonsTable.RaceId)?.Name;//种族名称
    /// <summary>
    /// Crit damage is the current attack scaled by CritEffect as a percent: m_Atk 200 and
    /// CritEffect 150 give (int)(200 × 1.5) = 300.
    /// </summary>
    public int CritAtk => (int)(m_Atk * dragonsTable.CritEffect * 0.01f);
    /// <summary>
    /// These read the level table built in InitParams, so they return the level's base values, not
    /// the live m_Hp, m_Atk or m_Crit.
    /// </summary>
    public int InitHp => LeveTableData.Hp;
    public int InitAtk => LeveTableData.Atk;
    public int InitCrit => LeveTableData.Crit;
    public new int Level 
    { 
        get => m_Level; 
        // Hides the base Level. Setting it rebuilds all stats for the new level through
        // InitParams, copies the level into m_DragonData so that a save carries it, and then
        // raises OnActorChangeNotify with ParamsType.Level.
        protected set 
        {
            m_Level = value;
            InitParams(roleTable, value);
            m_DragonData.dragonLv = m_Level;
            Tools.Notify<Actor, GlobalEnum.ParamsType>(OnActorChangeNotify, this, GlobalEnum.ParamsType.Level);
        }
    }
    protected bool m_InBag = true;
    public bool InBag
    {
        get => m_InBag;
        protected set
        {
            m_InBag = value;
            // Leaving the bag resets the current stats from the level table before listeners are
            // notified; entering the bag changes only the flag.
            if (!m_InBag)
            {
                ChangeParams(-10000,LeveTableData.Hp,-10000,LeveTableData.Crit,LeveTableData.Atk);

            }
            Tools.Notify<Actor, GlobalEnum.ParamsType>(OnActorChangeNotify, this, GlobalEnum.ParamsType.InBag);
        }
    }

    protected DragonData m_DragonData;
    public DragonData DragonData => m_DragonData;
    /// <summary>
    /// The base init runs first. The dragon table and a new LeveTableData for this level then
    /// overwrite path, level, hp, attack and crit. Speed and attack interval are stored as the
    /// table value × 0.01, so 150 becomes 1.5.
    /// </summary>
    protected override void InitParams(BaseTable roleTable, int level)
    {
        base.InitParams(roleTable, level);
        LeveTableData = new LeveTableData(dragonsTable,level);
        m_Path = dragonsTable.Path;
        m_Level = level;
        m_Hp = LeveTableData.Hp;
        m_Speed = dragonsTable.Speed* 0.01f;
        m_Atk = LeveTableData.Atk;
        m_Crit = LeveTableData.Crit;
        m_AtkInternal = dragonsTable.AtkInternal * 0.01f;

    }
    public virtual void ChangeBagState(bool state)
    {
        InBag = state; 
    }//修改背包状态


    public DragonActor(BaseTable table, int guid, DragonData dragonData) : base(table, guid) 
    {
        // dragonsTable must be set before InitParams, which reads it; a table that is not a
        // DragonsTable leaves it null.
        dragonsTable = table as DragonsTable;
        m_DragonData = dragonData;
        InitParams(table, dragonData.dragonLv);
    }
    /// <summary>
    /// Overwrites the hp kept in the level table, which InitHp, Resurgence and leaving the bag read
    /// back. The value is lost the next time InitParams builds a new LeveTableData, for example
    /// when Level changes.
    /// </summary>
    public  void ChangeInitHp(int changeValue  )
    {
        LeveTableData.Hp = changeValue;
    }
    //复苏
    public override void Resurgence()
    {
        // After the base revival, the current stats are restored from the level table, the same
        // way as when the dragon leaves the bag.
        base.Resurgence();
        ChangeParams(-10000,LeveTableData.Hp,-10000, LeveTableData.Crit, LeveTableData.Atk);
    }
}
