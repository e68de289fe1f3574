/*
 * Bonus-damage skill shared by Skill01 to Skill05. IsCastSkill rolls against the table's
 * LaunchRate. Cast works out the damage from the caster's attack at that moment and plays the
 * effect on the current target, but only if that target is a MonsterEntity. The damage is applied
 * in the effect's completion callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能1
/// </summary>
public class SkillHurtAdd : BaseSkill
{
    public SkillHurtAdd(SkillData data) : base(data)
    {
    }


    public override bool IsCastSkill()
    {
        var table = m_SkillData.SkillTable;
        // The roll is 1 to 99, so a LaunchRate of 99 or more always passes and 0 never does.
        if (table != null && Random.Range(1, 100) <= table.LaunchRate)
        {
            return true;
        }
        return false;
    }

    public override void Cast(System.Action finish)
    {
        m_Finish = finish;
        // This uses the entity's implicit bool conversion to test that the caster exists.
        if (m_SkillData.DragonEntity)
        {
            //访问相同的type对象转换是高效的
            var targetEntity = m_SkillData.DragonEntity.CurTargetEntity as MonsterEntity;
            if (targetEntity != null)
            {
                // The damage is fixed here, so attack changes while the effect plays do not alter
                // it.
                int hurtValue = GetHurtValue();
                ShowEffect(new List<RoleEntity>() {targetEntity}, () =>
                {
                    targetEntity.Hurt(Mathf.CeilToInt(hurtValue));
                    
                });
            }
        }
        // finish is notified at once. The bonus damage lands later, when the effect ends, and only
        // in ATk.
        Tools.Notify(m_Finish);
    }

    protected int GetHurtValue()
    {
        if (null == m_SkillData.DragonEntity)
        {
            return 0;
        }
        // With no skill table the skill deals the caster's full Atk.
        var atk = m_SkillData.DragonActor.Atk;
        var skillTable = m_SkillData.SkillTable;
        if (skillTable != null)
        {
            // With Atk 200, BasRate 50, AddRate 5 and Level 4 the rate is 70%, so the result is
            // ceil(200 * 0.7) = 140.
            atk = Mathf.CeilToInt(m_SkillData.DragonActor.Atk * ((skillTable.BasRate + skillTable.AddRate * m_SkillData.DragonActor.Level) * 0.01f));
        }

        return atk;
    }
}
