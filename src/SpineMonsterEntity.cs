/*
 * Spine-animated monster whose attack plays the Attack clip and deals damage when the clip's
 * Other_Hit_Event fires, also spawning a hit effect at the target. Its target entity is resolved
 * from the target actor's Guid through BattleManager.
 */
using System;
public class SpineMonsterEntity : MonsterEntity
{
    protected override void AttackEntity()
    {
        base.AttackEntity();
        // The base AttackEntity runs first, but no attack clip starts while frozen, self-paused or
        // dead.
        if (SkillFrost || m_SelfPause)
        {
            return;
        }

        if (MonsterActor.Hp <= 0)
        {
            return;
        }

        // Plays once (loop 0), calls OnAtkFinished on completion and listens only for
        // Other_Hit_Event.
        PlayAnim(GlobalEnum.AniState.Attack, 0, OnAtkFinished, OnSpineEvent, GlobalEnum.SpineEvent.Other_Hit_Event);
    }

    private void OnSpineEvent(GlobalEnum.SpineEvent spineEvent)
    {
        //不存在目标 ，攻击无效

        if (CurTargetEntity == null)
        {
            return;
        }

        if (spineEvent == GlobalEnum.SpineEvent.Other_Hit_Event)
        {
            var spineEffect = LoadPlaySpineEntity(this.MonsterActor.HitEffectId);

            if (spineEffect != null)
            {
                // The effect takes this monster's x scale, so it is mirrored the same way.
                Tools.SetLocalScaleX(spineEffect, this.LocalScale.x);

                spineEffect.Position = CurTargetEntity.Position;
                spineEffect.PlayAnim(GlobalEnum.AniState.Idle, 0, () =>
                {
                    Singleton<PoolManager>.Instance.DisposeEntity(spineEffect);
                });
            }

            // A target that is being dragged takes no damage, although the hit effect still plays.
            if (!CurTargetEntity.Draging)
            {
                CurTargetEntity.Hurt(this.MonsterActor.Atk, IsCrit());
            }
        }
    }

    protected override void OnCurTargetActorChange(Actor actor)
    {
        base.OnCurTargetActorChange(actor);
        if (actor == null)
        {
            return;
        }

        // A null actor leaves CurTargetEntity as the base call left it.
        CurTargetEntity = Singleton<BattleManager>.Instance.GetEntityByGuid<DragonEntity>(actor.Guid);
    }
}
