/*
 * Raises the caster's Crit by BasRate while the number of UR dragons, dead ones included, reaches
 * LaunchRate. Bag, reset and own-revive events call ReFreshSkill, which applies or removes the
 * bonus only when the condition flips.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UR角色数量达到条件时，自己暴击提升
/// </summary>
public class Skill16 : PassiveSkill
{
    private bool m_HasAdd = false;
    public Skill16(SkillData data) : base(data)
    {
    }

    /// <summary>
    /// LaunchRate is a count here: with LaunchRate 3, three UR dragons alive or dead are enough.
    /// </summary>
    public bool IsSkillOK()
    {
        var num = GetEntityNumByType(GlobalEnum.DragonType.UR);
        return num >= m_SkillData.SkillTable.LaunchRate;
    }

    public override void InitSkill()
    {
        base.InitSkill();

        m_HasAdd = false;
    }

    private void UpdateCrit(bool isAdd)
    {
        DragonActor myDragon = m_SkillData.DragonActor;
        var tableData = m_SkillData.SkillTable;

        int crit = myDragon.Crit;
        if (isAdd)
        {
            myDragon.ChangeParams(-10000, -10000, -10000, crit + tableData.BasRate, -10000);
            ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
        }
        else
        {
            myDragon.ChangeParams(-10000, -10000, -10000, crit - tableData.BasRate, -10000);
            ReleaseSkillEffects();
        }
    }

    /// <summary>
    /// Acts only on a change of state, so a repeated true or a repeated false leaves Crit alone.
    /// </summary>
    private void ReFreshSkill()
    {
        bool isAdd = IsSkillOK();
        if (isAdd && !m_HasAdd)
        {
            m_HasAdd = true;
            UpdateCrit(true);
        }
        else if (!isAdd && m_HasAdd)
        {
            m_HasAdd = false;
            UpdateCrit(false);
        }
    }

    protected override void OnDragonOutBag(DragonActor obj)
    {
        base.OnDragonOutBag(obj);
        ReFreshSkill();
    }

    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        ReFreshSkill();
    }

    /// <summary>
    /// Clearing the flag first makes ReFreshSkill treat the bonus as absent, so it is added again
    /// if the condition holds.
    /// </summary>
    protected override void OnDragonReset()
    {
        base.OnDragonReset();
        m_HasAdd = false;
        ReFreshSkill();
    }

    protected override void OnDragonRevive(DragonActor obj)
    {
        base.OnDragonRevive(obj);
        // Only the caster's own revival triggers a recheck.
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ReFreshSkill();
        }
    }
}
