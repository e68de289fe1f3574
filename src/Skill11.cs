/*
 * Passes a share of the caster's starting attack to every Meet-race dragon on the field when the
 * skill starts, and takes it back when the caster dies or goes into the bag. InitSkill records the
 * buffed dragons in m_EntityList so ResetPreAtk can reverse the same set with the same amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// “肉”盾，取自己初始攻击的一定比例，叠加到所有自己派系的伙伴获得的攻击力上
/// </summary>
public class Skill11 : PassiveSkill
{
    private bool m_HasAdd = false;
    private List<RoleEntity> m_EntityList;

    public Skill11(SkillData data) : base(data)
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

            m_EntityList = GetEntityByRaceType(GlobalEnum.RaceType.Meet);
            int addValue = GetAddAtkValue();

            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                DragonEntity dragonEntity = m_EntityList[i] as DragonEntity;
                if (dragonEntity != null)
                {
                    int atk = dragonEntity.DragonActor.Atk;
                    atk += addValue;
                    dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk);
                }
            }
            ShowEffect(m_EntityList, null, true);
        }
    }

    private int GetAddAtkValue()
    {
        // Based on InitAtk, not current Atk, so the amount removed later matches the amount added:
        // InitAtk 250 with BasRate 12 gives 30.
        return Mathf.FloorToInt(m_SkillData.DragonEntity.DragonActor.InitAtk * m_SkillData.SkillTable.BasRate * 0.01f);
    }

    /// <summary>
    /// The caster's Atk is lowered here directly, and the loop skips its Guid so it is not lowered
    /// a second time; the others are clamped at 0. m_HasAdd keeps a second call from removing the
    /// bonus again.
    /// </summary>
    private void ResetPreAtk()
    {
        if (m_HasAdd)
        {
            m_HasAdd = false;
            int curAtk = m_SkillData.DragonActor.Atk;
            int addValue = GetAddAtkValue();
            m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, curAtk - addValue);

            //刷新自身阵容下的所有龙的攻击力
            for (int i = 0; i < m_EntityList.Count; ++i)
            {
                RoleEntity entity = m_EntityList[i];
                if (entity.Guid != m_SkillData.DragonEntity.Guid)
                {
                    DragonEntity dragonEntity = entity as DragonEntity;
                    if (dragonEntity != null && dragonEntity != null && dragonEntity.DragonActor != null)
                    {
                        int atk = dragonEntity.DragonActor.Atk;
                        atk = atk - addValue;

                        atk = atk < 0 ? 0 : atk;
                        dragonEntity.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk);
                    }
                }
            }
            m_EntityList.Clear();
            ReleaseSkillEffects();
        }
    }

    /// <summary>
    /// Only the caster's own death undoes the bonus; other dragons dying leave it in place.
    /// </summary>
    protected override void OnDragonDie(DragonActor obj)
    {
        base.OnDragonDie(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreAtk();
        }
    }

    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetPreAtk();
        }
    }
}
