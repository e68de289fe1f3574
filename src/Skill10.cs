/*
 * Gives a dragon a chance to cut incoming damage: a successful roll hooks its hurt event for one
 * hit, scales the damage down by a level-based percentage, writes the new hp and then unhooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 受到伤害时按概率减免伤害
/// </summary>
public class Skill10 : BaseSkill
{
    private bool m_isCanReduce = false;

    public Skill10(SkillData data) : base(data)
    {
    }

    public override bool IsCanReduceHurt()
    {
        var tableData = m_SkillData.SkillTable;

        // Unity's integer Random.Range excludes the upper bound, so num is 1 to 99; a LaunchRate
        // of 30 succeeds on 30 of those 99 values.
        int num = UnityEngine.Random.Range(1, 100);
        m_isCanReduce = num <= tableData.LaunchRate;

        if(m_isCanReduce)
        {
            RegisterEvent();
        }
        return m_isCanReduce;
    }

    private void RegisterEvent()
    {
        // Removed first, so several successful rolls leave one handler, taken off after one hurt.
        m_SkillData.DragonActor.SkillEventNotify -= OnEntityHurt;
        m_SkillData.DragonActor.SkillEventNotify += OnEntityHurt;
    }

    private void UnRegisterEvent()
    {
        m_SkillData.DragonActor.SkillEventNotify -= OnEntityHurt;
    }

    private void OnEntityHurt(int value)
    {
        if(m_isCanReduce)
        {
            Hurt(value);
        }
    }

    private void Hurt(int hurtValue)
    {
        DragonActor actor = m_SkillData.DragonActor;

        var tableData = m_SkillData.SkillTable;

        // The percentage grows with level: hurt 200, BasRate 10, AddRate 2 and Level 5 give 20
        // percent, so 40 is removed and 160 is taken from Hp, floored at 0.
        int reduceNum = Mathf.FloorToInt(hurtValue * (tableData.BasRate + tableData.AddRate * actor.Level) * 0.01f);
        hurtValue -= reduceNum;

        if(hurtValue < 0)
        {
            hurtValue = 0;
        }

        int hp = actor.Hp - hurtValue;

        hp = hp < 0 ? 0 : hp;
        actor.ChangeParams(-10000, hp, -10000, -10000, -10000);

        ShowEffect(new List<RoleEntity>() { m_SkillData.DragonEntity }, null, false);

        //取消本次订阅
        UnRegisterEvent();
    }

    public override void Cast(Action finish = null)
    {
        
    }
}
