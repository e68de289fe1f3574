/*
 * Raises the caster's Crit by BasRate while the dragon whose Id equals LaunchRate is part of the
 * battle. IsSkillOk scans live and dead dragons for that Id on reset or on the caster's revival,
 * while bag events for that dragon switch the bonus directly; ReFreshSkill acts only when the
 * wanted state differs from m_HasAdd.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 徽记-友好值-指定伙伴在场，自己暴击提升 
/// </summary>
public class Skill20 : PassiveSkill
{
    private bool m_HasAdd = false;
    public Skill20(SkillData data) : base(data)
    {

    }

    public override void InitSkill()
    {
        base.InitSkill();

        m_HasAdd = false;
    }

    /// <summary>
    /// LaunchRate is compared with dragon Ids here, not used as a chance, and a dead match still
    /// counts.
    /// </summary>
    public bool IsSkillOk()
    {
        var dragonDic = Singleton<BattleManager>.Instance.Dragons;

        var itor = dragonDic.GetEnumerator();
        while (itor.MoveNext())
        {
            RoleEntity entity = itor.Current.Value;
            if(entity.Id == m_SkillData.SkillTable.LaunchRate)
            {
                return true;
            }
        }
        itor.Dispose();

        var dieList = Singleton<BattleManager>.Instance.DieDragons;
        
        for(int i = 0; i < dieList.Count; ++i)
        {
            if(dieList[i].Id == m_SkillData.SkillTable.LaunchRate)
            {
                return true;
            }
        }

        return false;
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

    private void ReFreshSkill(bool isCanAdd)
    {
        if (isCanAdd && !m_HasAdd)
        {
            m_HasAdd = true;
            UpdateCrit(true);
        }
        else if (!isCanAdd && m_HasAdd)
        {
            m_HasAdd = false;
            UpdateCrit(false);
        }
    }

    protected override void OnDragonOutBag(DragonActor obj)
    {
        base.OnDragonOutBag(obj);
        // Only the listed partner leaving the bag turns the bonus on; any other dragon is ignored.
        if (obj.Id == m_SkillData.SkillTable.LaunchRate)
        {
            ReFreshSkill(true);
        }
    }

    protected override void OnDragonInBag(DragonActor obj)
    {
        base.OnDragonInBag(obj);
        // The listed partner going into the bag removes the bonus.
        if (obj.Id == m_SkillData.SkillTable.LaunchRate)
        {
            ReFreshSkill(false);
        }
    }

    protected override void OnDragonRevive(DragonActor obj)
    {
        base.OnDragonRevive(obj);
        if(obj.Guid == m_SkillData.DragonActor.Guid)
        {
            // The flag is cleared before the check so the bonus is added again if the partner is
            // present.
            m_HasAdd = false;
            bool isCanAdd = IsSkillOk();
            ReFreshSkill(isCanAdd);
        }
    }

    protected override void OnDragonReset()
    {
        base.OnDragonReset();
        // Same as revival but with no Guid check, so every reset rechecks the partner's presence.
        m_HasAdd = false;
        bool isCanAdd = IsSkillOk();
        ReFreshSkill(isCanAdd);
    }
}
