/*
 * Adds a share of the caster's starting attack to every Vegetables-race dragon on the field when
 * the skill starts, so more such allies means more total attack, and removes it when the caster
 * dies or goes into the bag. m_EntityList holds the buffed set that ResetPreAtk walks back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 材料团内“伙伴”越多，伤害越高 
/// </summary>
public class Skill12 : PassiveSkill
{
    private bool m_HasAdd;
    private List<RoleEntity> m_EntityList;

    public Skill12(SkillData data) : base(data)
    {
    }

    public override void InitSkill()
    {
        base.InitSkill();

        m_HasAdd = false;
        m_EntityList = new List<RoleEntity>();

        // m_HasAdd was just cleared, so this branch always runs; the flag then marks the bonus as
        // applied for ResetPreAtk.
        if (!m_HasAdd)
        {
            m_HasAdd = true;
            int addValue = GetAddAtkValue();
            m_EntityList = GetEntityByRaceType(GlobalEnum.RaceType.Vegetables);

            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                DragonEntity dragonEntity = m_EntityList[i] as DragonEntity;
                if(dragonEntity != null)
                {
                    int atk = dragonEntity.DragonActor.Atk;
                    atk += addValue;
                    dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk);
                }
            }
            ShowEffect(m_EntityList, null, true);
        }
    }

    /// <summary>
    /// Uses InitAtk so the reversal subtracts exactly what was added: InitAtk 300 with BasRate 10
    /// adds 30 to each listed dragon.
    /// </summary>
    private int GetAddAtkValue()
    {
        return Mathf.FloorToInt(m_SkillData.DragonEntity.DragonActor.InitAtk * m_SkillData.SkillTable.BasRate * 0.01f);
    }

    /// <summary>
    /// The caster is handled before the loop and skipped inside it by Guid, so it loses the bonus
    /// once; m_HasAdd stops a repeat call from subtracting again.
    /// </summary>
    private void ResetPreAtk()
    {
        if (m_HasAdd)
        {
            m_HasAdd = false;
            int curAtk = m_SkillData.DragonActor.Atk;
            int addValue = GetAddAtkValue();
            m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, curAtk - addValue);

            //--刷新自身阵容下的所有龙的攻击力
            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                RoleEntity entity = m_EntityList[i];
                if (entity.Guid != m_SkillData.DragonEntity.Guid)
                {
                    DragonEntity dragonEntity = entity as DragonEntity;
                    if (dragonEntity != null && dragonEntity != null && dragonEntity.DragonActor != null)
                    {
                        int atk = dragonEntity.DragonActor.Atk;
                        atk -= addValue;
                        dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk);
                    }
                }
            }
            ReleaseSkillEffects();
            m_EntityList.Clear();
        }
    }

    protected override void OnDragonDie(DragonActor obj)
    {
        base.OnDragonDie(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreAtk();
        }
    }

    /// <summary>
    /// Going into the bag is treated like death, and the caster's bonus to the others is withdrawn.
    /// </summary>
    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreAtk();
        }
    }
}
