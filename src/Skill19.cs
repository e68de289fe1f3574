/*
 * Raises the caster's attack by a percentage once its Level reaches LaunchRate, at init or on a
 * later Level change, and takes it back on the caster's death or entry into the bag. m_AddValue
 * holds the added amount so ResetAtkValue subtracts the same figure.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 心情好即攻击高，自己心情等级达到条件时，提升攻击力 
/// </summary>
public class Skill19 : PassiveSkill
{
    private bool m_HasAdd = false;
    private int m_AddValue = 0;

    public Skill19(SkillData data) : base(data)
    {
        m_HasAdd = false;
        m_AddValue = 0;
    }

    public bool IsSkillOK()
    {
        if (m_SkillData == null)
        {
            return false;
        }

        var tableData = m_SkillData.SkillTable;
        return m_SkillData.DragonActor.Level >= tableData.LaunchRate;
    }

    public override void InitSkill()
    {
        base.InitSkill();

        if (IsSkillOK() && !m_HasAdd)
        {
            m_HasAdd = true;
            int atk = m_SkillData.DragonActor.Atk;

            // A percentage of current Atk: Atk 250 with BasRate 20 adds 50, giving 300.
            m_AddValue = Mathf.FloorToInt(atk * m_SkillData.SkillTable.BasRate * 0.01f);
            m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk + m_AddValue);
            ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
        }
        else
        {
            // Listens for Level changes only while the bonus is still pending; ReleaseSkill
            // unhooks whether or not this branch ran.
            m_SkillData.DragonActor.OnActorChangeNotify += OnActorChange;
        }
    }

    void OnActorChange(Actor actor, GlobalEnum.ParamsType paramsType)
    {
        if (m_HasAdd)
        {
            return;
        }

        if (paramsType == GlobalEnum.ParamsType.Level)
        {
            if (IsSkillOK() && !m_HasAdd)
            {
                // Effects already shown are released before the effect for this activation is
                // shown.
                ReleaseSkillEffects();
                m_HasAdd = true;
                int atk = m_SkillData.DragonActor.Atk;

                m_AddValue = Mathf.FloorToInt(atk * m_SkillData.SkillTable.BasRate * 0.01f);
                m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk + m_AddValue);
                ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
            }
        }
    }

    /// <summary>
    /// Guarded by m_HasAdd so a second death or bag event does not subtract again; after the
    /// subtraction, m_AddValue goes back to 0.
    /// </summary>
    private void ResetAtkValue()
    {
        if (m_HasAdd)
        {
            m_HasAdd = false;
            ReleaseSkillEffects();
            int atk = m_SkillData.DragonActor.Atk;
            m_SkillData.DragonActor.ChangeParams(-10000, -10000, -10000, -10000, atk - m_AddValue);
            m_AddValue = 0;
        }
    }

    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetAtkValue();
        }
    }

    /// <summary>
    /// Reacts only to the caster's own death.
    /// </summary>
    protected override void OnDragonDie(DragonActor obj)
    {
        base.OnDragonDie(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetAtkValue();
        }
    }

    public override void ReleaseSkill()
    {
        base.ReleaseSkill();
        m_SkillData.DragonActor.OnActorChangeNotify -= OnActorChange;
    }

}
