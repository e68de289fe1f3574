/*
 * Abstract base for dragon skills that keeps the skill's data and finish callback and plays and
 * tracks its visual effects. InitSkill subscribes five BattleManager notifications and
 * ReleaseSkill removes them, so the two should be called in pairs. ReleaseSkill also disposes any
 * effect entities still playing. When the owning dragon goes back into the bag, the skill releases
 * itself. ShowEffect chooses targets from the table's SkAffect value, and PlayEffect tracks each
 * effect until its animation ends, when only the last target's effect may run the caller's
 * callback.
 */
using static GlobalEnum;
using System;
using System.Collections.Generic;

/// <summary>
/// 技能基类
/// </summary>
public abstract class BaseSkill
{
    /// <summary>
    /// 技能数据
    /// </summary>
    protected SkillData m_SkillData;
    /// <summary>
    /// 技能释放成功的回到函数
    /// </summary>
    protected Action m_Finish;

    /// <summary>
    /// 施放技能
    /// </summary>
    public abstract void Cast(Action finish = null);

    /// <summary>
    /// 保存当前技能效果实体列表
    /// </summary>
    protected List<EffectEntity> m_CurSkillEffects=new List<EffectEntity>();

    protected BaseSkill(SkillData data)
    {
        m_SkillData = data;
    }
    /// <summary>
    /// 当角色从背包出去时 ，能否释放技能
    /// </summary>
    protected virtual void OnDragonOutBag(DragonActor obj)
    {
        
    }

    /// <summary>
    /// 当角色回到背包时
    /// </summary>
    protected virtual void OnDragonInBag(DragonActor obj)
    {
        // The in-bag notification fires for every dragon, so only the dragon that owns this skill
        // triggers the release.
        if (obj.Guid == m_SkillData.DragonActor.Guid)
        {
            ReleaseSkill();
        }
    }
    protected virtual void OnDragonRevive(DragonActor obj)
    {
        
    }
    protected virtual void OnDragonReset()
    {
        
    }
    protected virtual void OnDragonDie(DragonActor obj)
    {
        
    }
    /// <summary>
    /// 释放service层注册的事件
    /// </summary>
    public virtual void ReleaseSkill()
    {
        // Removing a handler that was never added is a no-op for C# events, so calling this before
        // InitSkill does no harm.
        BattleManager.Instance.OnDragonDiedNotify -= OnDragonDie;
        BattleManager.Instance.OnDragonResetNotify -= OnDragonReset;
        BattleManager.Instance.OnDragonReviveNotify -= OnDragonRevive;
        BattleManager.Instance.OnDragonInBagNotify -= OnDragonInBag;
        BattleManager.Instance.OnDragonOutBagNotify -= OnDragonOutBag;

        ReleaseSkillEffects();
    }

    /// <summary>
    /// 技能特效Dragon
    /// 根据作用类型不用播放
    /// </summary>
    public virtual void ShowEffect(List<RoleEntity> entities,Action callBack,bool isFollow=false)
    {
        // A null list returns even for the Self case, which ignores the list, so callers must pass
        // a non-null list.
        if (entities == null)
        {
            return;
        }
        switch (m_SkillData.SkillTable.SkAffect) 
        {
            // Self plays a single effect on the caster, marked as last, so the callback can fire
            // from it.
            case (int)SkillAffectType.Self:
                PlayEffect(m_SkillData.DragonEntity, true, callBack, isFollow);
                break;
            case (int)SkillAffectType.Enemy:
            case (int)SkillAffectType.Friend:
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    var entity = entities[i];
                    // Only the final target is marked last, so the callback runs at most once;
                    // with 3 targets, i = 2 gives 3 >= 3. An empty list plays nothing and never
                    // calls back.
                    PlayEffect(entity, i+1>=entities.Count,callBack,isFollow);
                }
            } 
                break;
            default:
                break;
        }
    }

    private void PlayEffect(RoleEntity entity,bool isLast,Action callBack,bool isFollow)
    {
        var effectEntity = entity.LoadPlaySpineEntity(m_SkillData.SkillEffectTable.Id, isFollow);

        m_CurSkillEffects.Add(effectEntity);
        // Copying the caster's X scale makes the effect face the same way as the caster.
        effectEntity.SetLocalScaleX(m_SkillData.DragonEntity.LocalScale.x);
        effectEntity.Position = entity.Position;
        effectEntity.PlayAnim(AniState.Idle, m_SkillData.SkillTable.LoopType, () =>
        {
            Singleton<PoolManager>.Instance.DisposeEntity(effectEntity);
            m_CurSkillEffects.Remove(effectEntity);
    
            // If the game state has left ATk before the animation ends, the callback is dropped
            // and never runs.
            if (isLast &&  BattleManager.Instance.CurGameState == GameState.ATk)
            {
                Tools.Notify(callBack);
            }

        });
    }

    /// <summary>
    /// 释放所有技能特效
    /// </summary>
    protected void ReleaseSkillEffects()
    {
        // The loop only disposes, and the list is cleared afterwards, so indices stay valid
        // throughout.
        for (int i = 0; i < m_CurSkillEffects.Count; i++)
        {
            var effectEntity = m_CurSkillEffects[i];
            Singleton<PoolManager>.Instance.DisposeEntity(effectEntity);
        }
        m_CurSkillEffects.Clear();
    }
    /// <summary>
    /// 是否能触发技能
    /// </summary>
    public virtual bool IsCastSkill()
    {
        return false;
    }
    /// <summary>
    /// 是否能减免伤害
    /// </summary>
    public virtual bool IsCanReduceHurt()
    {
        return false;
    }
    /// <summary>
    /// 初始化技能
    /// </summary>
    public virtual void InitSkill()
    {
        // Calling this twice without ReleaseSkill in between subscribes every handler twice.
        BattleManager.Instance.OnDragonDiedNotify += OnDragonDie;
        BattleManager.Instance.OnDragonResetNotify += OnDragonReset;
        BattleManager.Instance.OnDragonReviveNotify += OnDragonRevive;
        BattleManager.Instance.OnDragonInBagNotify += OnDragonInBag;
        BattleManager.Instance.OnDragonOutBagNotify += OnDragonOutBag;
    }
}
