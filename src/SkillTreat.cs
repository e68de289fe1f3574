/*
 * Heals one ally: IsCastSkill rolls against LaunchRate, then Cast picks the dragon with the lowest
 * ratio of Hp to InitHp, adds a level-scaled share of the caster's current Hp, caps the result and
 * shows the effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

//治疗技能
public class SkillTreat : BaseSkill
{
    public SkillTreat(SkillData data) : base(data)
    {
    }
    public override bool IsCastSkill()
    {
        SkillTable tableData = m_SkillData.SkillTable;
        // num is 1 to 99, and a missing table never casts.
        int num = UnityEngine.Random.Range(1, 100);

        if(tableData != null && num <= tableData.LaunchRate)
        {
            return true;
        }
        return false;
    }

    public override void Cast(Action finish = null)
    {
        //回复生命比例最低的龙
        RoleEntity entity = GetTargetEntity();

        if (entity != null)
        {
            SkillTable tableData = m_SkillData.SkillTable;
            DragonActor myDragon = m_SkillData.DragonActor;
            // The heal comes from the caster's Hp, rounded up: caster Hp 500, BasRate 8, AddRate 1
            // and Level 2 give 10 percent, which is 50 hp.
            int treatNum = Mathf.CeilToInt(myDragon.Hp * ((tableData.BasRate + tableData.AddRate * myDragon.Level) * 0.01f));
            int hp = entity.RoleActor.Hp + treatNum;
            
            //先只刷新血量
            // Capped at the healed dragon's own maximum, not the caster's.
            int initHp = ((DragonEntity)entity).DragonActor.InitHp;
            hp = hp > initHp ? initHp : hp;
            
            entity.RoleActor.ChangeParams(-10000, hp, -10000, -10000, -10000);
            //展示效果
            ShowEffect(new List<RoleEntity>() { entity }, () =>
            {
            }, false);
        }
        // finish is notified even when no target was found.
        Tools.Notify(finish);
    }

    public RoleEntity GetTargetEntity()
    {
        var dragonDic = Singleton<BattleManager>.Instance.Dragons;

        float minHpRate = float.MaxValue;
        RoleEntity targetEntity = null;

        var itor = dragonDic.GetEnumerator();
        while (itor.MoveNext())
        {
            DragonEntity entity = itor.Current.Value as DragonEntity;
            float rate = entity.DragonActor.Hp * 1.0f / entity.DragonActor.InitHp * 1.0f;
            // Strict less-than keeps the first of equal ratios; with no dragons, the result is
            // null.
            if (rate < minHpRate)
            {
                minHpRate = rate;
                targetEntity = entity;
            }
        }
        itor.Dispose();
        return targetEntity;
    }

}
