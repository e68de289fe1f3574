/*
 * Adds the table's BasRate to the Crit of every Vegetables-race dragon present when the skill
 * starts, so the team total grows with the number of such allies, and withdraws it when the caster
 * dies or enters the bag. m_EntityList is the record that InitSkill and ResetPreCrit share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 团队-材料团内伙伴越多，暴击越高
/// </summary>
public class Skill14 : PassiveSkill
{
    private bool m_HasAdd;
    private List<RoleEntity> m_EntityList;

    public Skill14(SkillData data) : base(data)
    {
    }

    public override void InitSkill()
    {
        base.InitSkill();

        m_HasAdd = false;
        m_EntityList = new List<RoleEntity>();

        if (!m_HasAdd)
        {
            m_HasAdd = true;
            // A flat amount: with BasRate 6 and three Vegetables dragons, each gets +6 Crit, 18
            // across the team.
            int addValue = GetAddCritValue();
            m_EntityList = GetEntityByRaceType(GlobalEnum.RaceType.Vegetables);

            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                DragonEntity dragonEntity = m_EntityList[i] as DragonEntity;
                if (dragonEntity != null)
                {
                    int crit = dragonEntity.DragonActor.Crit;
                    crit += addValue;
                    dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, crit, -10000);
                }
            }
            ShowEffect(m_EntityList, null, true);
        }
    }

    private int GetAddCritValue()
    {
        return m_SkillData.SkillTable.BasRate;
    }

    /// <summary>
    /// Reverses InitSkill only if the bonus is marked as applied: the caster first, then the other
    /// listed dragons by Guid, so none is reduced twice.
    /// </summary>
    private void ResetPreCrit()
    {
        if (m_HasAdd)
        {
            m_HasAdd = false;
            int curCrit = m_SkillData.DragonActor.Crit;
            int addValue = GetAddCritValue();

            m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, curCrit - addValue, -10000);

            //--刷新自身阵容下的所有龙的暴击
            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                RoleEntity entity = m_EntityList[i];
                if (entity.Guid != m_SkillData.DragonEntity.Guid)
                {
                    DragonEntity dragonEntity = entity as DragonEntity;
                    if (dragonEntity != null && dragonEntity != null && dragonEntity.DragonActor != null)
                    {
                        int crit = dragonEntity.DragonActor.Crit;
                        crit -= addValue;
                        dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, crit, -10000);
                    }
                }
            }
            // Clearing the list after the reversal means a repeated death or in-bag event finds
            // nothing to undo, on top of the m_HasAdd guard.
            ReleaseSkillEffects();
            m_EntityList.Clear();
        }
    }

    protected override void OnDragonDie(DragonActor obj)
    {
        base.OnDragonDie(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreCrit();
        }
    }

    /// <summary>
    /// The caster entering the bag ends the bonus the same way its death does.
    /// </summary>
    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreCrit();
        }
    }
}
