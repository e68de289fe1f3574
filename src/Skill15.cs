/*
 * Raises the caster's own attack while its Hp is below a table percentage of InitHp, and removes
 * the raise when Hp climbs back. InitSkill hooks OnActorChangeNotify and ReleaseSkill unhooks it;
 * m_HasAdd makes changes fire only when the threshold is crossed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 团队-材料团能力加强 - 自身HP低于一定比例时，自身攻击提升
/// </summary>
public class Skill15 : PassiveSkill
{
    public Skill15(SkillData data) : base(data)
    {
    }

    private bool m_HasAdd;
    private int m_AddValue;

    public bool IsSkillOk()
    {
        if (m_SkillData != null)
        {
            int hp = m_SkillData.DragonActor.Hp;
            int initHp = m_SkillData.DragonActor.InitHp;

            // InitHp 1000 with LaunchRate 30 gives a threshold of 300, so Hp 299 qualifies and Hp
            // 300 does not.
            return hp < Mathf.FloorToInt(initHp * m_SkillData.SkillTable.LaunchRate * 0.01f);
        }

        return false;
    }

    public override void InitSkill()
    {
        base.InitSkill();

        //根据血量触发
        m_HasAdd = false;
        m_AddValue = 0;

        m_SkillData.DragonActor.OnActorChangeNotify += OnActorChange;
    }

    public override void ReleaseSkill()
    {
        base.ReleaseSkill();
        m_SkillData.DragonActor.OnActorChangeNotify -= OnActorChange;
    }

    void OnActorChange(Actor actor, GlobalEnum.ParamsType type)
    {
        if (type == GlobalEnum.ParamsType.Hp)
        {
            if (IsSkillOk())
            {
                if(!m_HasAdd)
                {
                    m_HasAdd = true;
                    UpdateAtkValue();
                }
            }
            else
            {
                if (m_HasAdd)
                {
                    m_HasAdd = false;
                    UpdateAtkValue();
                }
            }
        }
    }

    private void UpdateAtkValue()
    {
        //增加自身攻击力

        DragonActor myDragon = m_SkillData.DragonActor;
        var tableData = m_SkillData.SkillTable;

        int atk = myDragon.Atk;
        // The amount is fixed when the bonus goes on and kept until it comes off, so removal
        // subtracts what was added: Atk 200, BasRate 10, AddRate 1 and Level 10 give 20 percent,
        // which is 40, raising Atk to 240.
        if (m_AddValue == 0)
        {
            m_AddValue = Mathf.FloorToInt(atk * (tableData.BasRate + tableData.AddRate * myDragon.Level) * 0.01f);
        }

        if (m_HasAdd)
        {
            myDragon.ChangeParams(-10000, -10000, -10000, -10000, atk + m_AddValue);
            ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
        }
        else
        {
            myDragon.ChangeParams(-10000, -10000, -10000, -10000, atk - m_AddValue);
            // Reset so the next activation recomputes from the Atk at that time.
            m_AddValue = 0;
            ReleaseSkillEffects();
        }
    }
   
}
