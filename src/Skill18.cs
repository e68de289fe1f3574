/*
 * Raises the caster's maximum hp once its Level reaches LaunchRate, either at init or on a later
 * Level change, and takes the raise back when the caster dies or enters the bag. m_AddValue
 * carries the amount from the raise to ResetHpValue, and m_HasAdd stops the raise from happening
 * twice.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 心情好即生命高，自己心情等级达到条件时，提升生命上限
/// </summary>
public class Skill18 : PassiveSkill
{
    private bool m_HasAdd = false;
    private int m_AddValue;
    public Skill18(SkillData data) : base(data)
    {
        m_HasAdd = false;
        m_AddValue = 0;
    }

    public bool IsSkillOK()
    {
        if(m_SkillData == null)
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
            int hp = m_SkillData.DragonActor.Hp;
            int initHp = m_SkillData.DragonActor.InitHp;

            // The bonus is a percentage of current Hp, not InitHp: Hp 800 with BasRate 25 adds
            // 200, so an InitHp of 1000 becomes 1200.
            m_AddValue = Mathf.FloorToInt(hp * m_SkillData.SkillTable.BasRate * 0.01f);
            m_SkillData.DragonActor.ChangeInitHp(initHp + m_AddValue);

            ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
        }
        else
        {
            // The listener is attached only when the condition is not yet met; ReleaseSkill
            // removes it either way, and removing a handler that was never added does nothing in
            // C#.
            m_SkillData.DragonActor.OnActorChangeNotify += OnActorChange;
        }
    }

    void OnActorChange(Actor actor, GlobalEnum.ParamsType paramsType)
    {
        // Once the bonus is in place, further changes are ignored.
        if (m_HasAdd)
        {
            return;
        }

        if(paramsType == GlobalEnum.ParamsType.Level)
        {
            if (IsSkillOK() && !m_HasAdd)
            {
                m_HasAdd = true;
                int hp = m_SkillData.DragonActor.Hp;
                int initHp = m_SkillData.DragonActor.InitHp;

                m_AddValue = Mathf.FloorToInt(hp * m_SkillData.SkillTable.BasRate * 0.01f);
                m_SkillData.DragonActor.ChangeInitHp(initHp + m_AddValue);

                ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, true);
            }
        }
    }

    private void ResetHpValue()
    {
        if (m_HasAdd)
        {
            m_HasAdd = false;
            int initHp = m_SkillData.DragonActor.InitHp;
            m_SkillData.DragonActor.ChangeInitHp(initHp - m_AddValue);
            // Current hp is set to the lowered maximum, using the value read before the change:
            // with InitHp 1200 and m_AddValue 200, both InitHp and hp become 1000.
            m_SkillData.DragonActor.ChangeParams(-10000, initHp - m_AddValue, -10000, -10000, -10000);
            m_AddValue = 0;
            ReleaseSkillEffects();
        }
    }

    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ResetHpValue();
        }
    }

    protected override void OnDragonDie(DragonActor obj)
    {
        base.OnDragonDie(obj);
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            Debug.Log("====== die == has add ==="+ m_HasAdd);
            ResetHpValue();
        }
    }

    public override void ReleaseSkill()
    {
        base.ReleaseSkill();
        m_SkillData.DragonActor.OnActorChangeNotify -= OnActorChange;
    }
}
