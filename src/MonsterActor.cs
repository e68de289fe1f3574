/*
 * Monster role whose stats come from two sources: fixed values from its MonsterTable row, and
 * level-scaled hp, atk and crit from LeveTableData built at the current level's MonsterLevel. The
 * constructor casts the row before calling InitParams, which reads it. Resurgence restores the
 * level values after a revive.
 */
using UnityEngine;

public class MonsterActor : RoleActor
{
    protected MonsterTable monsterTable;
    protected LeveTableData LeveTableData;

    public GlobalEnum.MonsterType Type { get { return (GlobalEnum.MonsterType)(monsterTable.Type); } }

    /// <summary>
    /// Scales current attack by CritEffect as a percentage: atk 200 with CritEffect 150 gives 300.
    /// </summary>
    public int CritAtk { get { return (int)(m_Atk * monsterTable.CritEffect * 0.01f); } }

    public int DeadAudio { get { return monsterTable.DeadAudio; } }


    public int Gold { get { return monsterTable.Gold; } }


    public int InitHp
    {
        get { return LeveTableData.Hp; }
    }

    public int InitAtk
    {
        get { return LeveTableData.Atk; }
    }

    public int InitCrit
    {
        get { return LeveTableData.Crit; }
    }

    public int HitEffectId
    {
        get { return monsterTable.HitPath; }
    }

    public MonsterActor(BaseTable table, int guid) : base(table, guid)
    {
        monsterTable = table as MonsterTable;
        InitParams(table, SingleDataMgr<WordManager>.Instance.CurLevelData.MonsterLevel);
    }

    protected override void InitParams(BaseTable roleTable, int level)
    {
        base.InitParams(roleTable, level);
        LeveTableData = new LeveTableData(monsterTable, level);


        Debug.LogWarning(string.Format("---怪物guid：{0}---id:{1}---等级{2}，怪物血量：{3}------------", Guid, Id, level, InitHp));
        m_Path = monsterTable.Path;
        m_Level = level;
        m_Hp = LeveTableData.Hp;
        // Table speed and attack interval are stored in hundredths: 250 becomes 2.5.
        m_Speed = monsterTable.Speed * 0.01f;
        m_Atk = LeveTableData.Atk;
        m_Crit = LeveTableData.Crit;
        m_AtkInternal = monsterTable.AtkInternal * 0.01f;

    }

    public override void Resurgence()
    {
        base.Resurgence();
        // After the base revive, passes the level data's Hp, Crit and Atk back through
        // ChangeParams.
        ChangeParams(-10000, LeveTableData.Hp, -10000, LeveTableData.Crit, LeveTableData.Atk);
    }


}
