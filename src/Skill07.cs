using UnityEngine;

/// <summary>
/// 技能7 抵挡该伤害
/// </summary>
public class Skill07 : BaseSkill
{
    private bool m_isCanReduce;

    public Skill07(SkillData data) : base(data)
    {
    }

    public override bool IsCanReduceHurt()
    {
        // Roll of 1 to 99 against LaunchRate. The level does not affect the chance of blocking.
        var rangeValue = Random.Range(1, 100) ;
        m_isCanReduce =  rangeValue <= m_SkillData.SkillTable.LaunchRate;
        if (m_isCanReduce)
        {
            RegisterEvent();
        }

        return m_isCanReduce;
    }

    /// <summary>
    /// 注册actor的事件
    /// </summary>
    private void RegisterEvent()
    {
        // Removed first, so several successful rolls leave one subscription, which the handled
        // event removes.
        m_SkillData.DragonActor.SkillEventNotify -= OnEntityHurt;
        m_SkillData.DragonActor.SkillEventNotify +=  OnEntityHurt;
    }
    /// <summary>
    /// 取消注册Actor的事件
    /// </summary>
    private void UnRegisterEvent()
    {
        m_SkillData.DragonActor.SkillEventNotify -= OnEntityHurt;
    }

    private void OnEntityHurt(int value)
    {
        if (m_isCanReduce)
        {
            Hurt(value);
        }
    }

    /// <summary>
    /// 龙受伤
    /// </summary>
    private void Hurt(int hurtValue)
    {

        var actor = m_SkillData.DragonActor;
        var table = m_SkillData.SkillTable;

        // The blocked part rounds down. A hit of 100 with BasRate 20, AddRate 2 and Level 5 blocks
        // 30, so 70 is taken.
        var reduceValue = Mathf.FloorToInt(hurtValue * (table.BasRate + table.AddRate * actor.Level) * 0.01f);
        hurtValue -= reduceValue;
        if (hurtValue < 0)
        {
            hurtValue = 0;
        }

        var hp = actor.Hp - hurtValue;
        hp = hp < 0 ? 0 : hp;
        // This skill applies the reduced damage to HP itself, clamped at 0.
        actor.ChangeParams(hp:hp);
        ShowEffect(new System.Collections.Generic.List<RoleEntity>() {m_SkillData.DragonEntity},null);

        UnRegisterEvent();
    }

    /// <summary>
    /// Empty on purpose: this skill acts only through IsCanReduceHurt, and finish is never called.
    /// </summary>
    public override void Cast(System.Action finish)
    {
    }
}
