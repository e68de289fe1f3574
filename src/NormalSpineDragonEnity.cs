/*
 * Dragon attack behavior driven by Spine animation events. An attack plays the skill animation
 * when the skill is ready, and otherwise one of two attack animations chosen at random. Hit events
 * show a pooled hit effect at the target, mirrored to the dragon's facing, then deal the dragon's
 * attack damage and play its attack sound. Skill hits may crit; normal hits never do.
 */
using System;
using UnityEngine;


public class NormalSpineDragonEnity : DragonEntity
{
    protected override void AttackEntity()
    {
        base.AttackEntity();
        // A dead dragon starts no attack animation after the base attack step.
        if (DragonActor.Hp <= 0)
            return;
        if (m_CurSkill != null && m_CurSkill.IsCastSkill())
        {
            PlayAnim(GlobalEnum.AniState.Skill_Attack, 0, OnAtkFinished, OnSkillSpineEvent, GlobalEnum.SpineEvent.Skill_Event, GlobalEnum.SpineEvent.Other_Hit_Event);
            Debug.Log("技能释放了");
        }
        else
        {
            // Attack plays when RandomInt(0, 2) returns 0, and Attack2 plays otherwise.
            if (Tools.RandomInt(0, 2) == 0)
            {
                PlayAnim(GlobalEnum.AniState.Attack, 0, OnAtkFinished, OnSpineEvent, GlobalEnum.SpineEvent.Attack_Event, GlobalEnum.SpineEvent.Other_Hit_Event);
            }
            else
            {
                PlayAnim(GlobalEnum.AniState.Attack2, 0, OnAtkFinished, OnSpineEvent, GlobalEnum.SpineEvent.Attack_Event, GlobalEnum.SpineEvent.Other_Hit_Event);
            }
        }
    }

    /// <summary>
    /// 技能Spine动画事件
    /// </summary>
    /// <param name="spineEvent"></param>
    protected void OnSkillSpineEvent(GlobalEnum.SpineEvent spineEvent)
    {
        switch (spineEvent)
        {
            // Skills with SkAffect 1 cast only when a target exists, other skills always cast;
            // either way once per event.
            case GlobalEnum.SpineEvent.Skill_Event:
                var skillTable = Singleton<TableManager>.Instance.GetTableById<SkillTable>(DragonActor.SkillId);
                if (skillTable.SkAffect == 1)
                {
                    if (CurTargetEntity)
                    {
                        m_CurSkill.Cast();
                    }
                }
                else
                {
                    m_CurSkill.Cast();
                }

                Singleton<AudioMgr>.Instance.Play(skillTable.SkAudioPath);
                break;

            //受击特效刷新伤害
            case GlobalEnum.SpineEvent.Other_Hit_Event:
                // With no target, the hit effect, damage and sound are all skipped.
                if (CurTargetEntity == null)
                    return;
                var otherEffect = LoadPlaySpineEntity(DragonActor.SkHitEffectId);
                if (otherEffect != null)
                {
                    // The effect takes the dragon's horizontal scale so that it faces the same
                    // way. It returns itself to the pool when its Idle animation ends.
                    Tools.SetLocalScaleX(otherEffect, LocalScale.x);
                    otherEffect.Position = CurTargetEntity.Position;
                    otherEffect.PlayAnim(GlobalEnum.AniState.Idle, 0, () =>
                    {
                        Singleton<PoolManager>.Instance.DisposeEntity(otherEffect);
                    });
                }
                // Skill hits use the skill hit effect and can crit through IsCrit.
                CurTargetEntity.Hurt(DragonActor.Atk, IsCrit());
                Singleton<AudioMgr>.Instance.Play(DragonActor.AtkAudioId);

                break;
        }
    }

    protected void OnSpineEvent(GlobalEnum.SpineEvent spineEvent)
    {
        // Without a target, every event is ignored, including Attack_Event, which does nothing
        // anyway.
        if (CurTargetEntity == null)
        {
            return;
        }

        switch (spineEvent)
        {
            case GlobalEnum.SpineEvent.Attack_Event:
                break;

            //受击特效刷新伤害
            case GlobalEnum.SpineEvent.Other_Hit_Event:
                var otherEffect = LoadPlaySpineEntity(DragonActor.HitEffectId);
                if (otherEffect != null)
                {
                    Tools.SetLocalScaleX(otherEffect, LocalScale.x);
                    otherEffect.Position = CurTargetEntity.Position;
                    otherEffect.PlayAnim(GlobalEnum.AniState.Idle, 0, () =>
                    {
                        Singleton<PoolManager>.Instance.DisposeEntity(otherEffect);
                    });
                }

                // Normal hits are never critical.
                CurTargetEntity.Hurt(DragonActor.Atk, false);
                Singleton<AudioMgr>.Instance.Play(DragonActor.AtkAudioId);
                break;
        }
    }

    protected override void OnCurTargetActorChange(Actor actor)
    {
        base.OnCurTargetActorChange(actor);
        // A null actor leaves CurTargetEntity as the base handler left it. Otherwise the monster
        // entity with the same Guid becomes the target.
        if (actor == null)
        {
            return;
        }
        CurTargetEntity = Singleton<BattleManager>.Instance.GetEntityByGuid<MonsterEntity>(actor.Guid);
    }
}
