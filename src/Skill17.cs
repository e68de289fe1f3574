/*
 * Raises the caster's attack by a level-scaled percentage while the count of UR dragons, dead ones
 * included, reaches LaunchRate. Bag, reset and own-revive events call ReFreshSkill, which changes
 * Atk only when the condition flips; m_AddValue remembers the amount added so the same amount is
 * removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UR种族 - UR角色数量达到条件时，自身攻击提升
/// </summary>
public class Skill17 : PassiveSkill
{
    private bool m_HasAdd = false;
    private int m_AddValue = 0;

    public Skill17(SkillData data) : base(data)
    {
    }

    public override void InitSkill()
    {
        base.InitSkill();

        m_HasAdd = false;
        m_AddValue = 0;
    }

    public bool IsSkillOK()
    {
        var num = GetEntityNumByType(GlobalEnum.DragonType.UR);
        return num >= m_SkillData.SkillTable.LaunchRate;
    }

    private void UpdateAtkValue(bool isAdd)
    {
        //增加自身攻击力

        DragonActor myDragon = m_SkillData.DragonActor;
        var tableData = m_SkillData.SkillTable;

        int atk = myDragon.Atk;
        // Computed only when no amount is stored, from the Atk at that moment: Atk 300, BasRate 8,
        // AddRate 1 and Level 2 give 10 percent, so 30 is added and later removed.
        if (m_AddValue == 0)
        {
            m_AddValue = Mathf.FloorToInt(atk * (tableData.BasRate + tableData.AddRate * myDragon.Level) * 0.01f);
        }

        if (isAdd)
        {
            myDragon.ChangeParams(-10000, -10000, -10000, -10000, atk + m_AddValue);
            ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
        }
        else
        {
            myDragon.ChangeParams(-10000, -10000, -10000, -10000, atk - m_AddValue);
            // Cleared after removal so a later activation recomputes from the Atk current then.
            m_AddValue = 0;
            ReleaseSkillEffects();
        }
    }

    private void ReFreshSkill()
    {
        bool isAdd = IsSkillOK();
        if (isAdd && !m_HasAdd)
        {
            m_HasAdd = true;
            UpdateAtkValue(true);
        }
        else if (!isAdd && m_HasAdd)
        {
            m_HasAdd = false;
            UpdateAtkValue(false);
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
    /// The flag is cleared but m_AddValue is not, so if it is still set, the next activation adds
    /// that stored amount instead of recomputing.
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
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ReFreshSkill();
        }
    }
}
