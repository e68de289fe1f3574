/*
 * Monster view built on RoleEntity that adds a pooled blood bar, picks the nearest dragon as its
 * enemy and reacts when its target dragon is dragged. Hurt lowers the actor's Hp. When
 * OnActorHpChange sees Hp at zero or below, it flies coins, plays the death audio, enters Died,
 * raises OnEntityDieNotify and releases. Release returns the effects held in m_EffectEntity to the
 * pool and drops target and actor subscriptions before the base Release runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MonsterEntity : RoleEntity
{
    public MonsterActor MonsterActor => this.BaseActor as MonsterActor;

    public List<EffectEntity> EffectEntity
    {
        get => m_EffectEntity;
        set => m_EffectEntity = value;
    }

    protected override void Init()
    {
        base.Init();
        // Starts the sequence-frame animation with its defaults (speed 30, looping) as soon as
        // components are cached; this does nothing without SequenceFrames.
        PlayAnim();
    }

    protected List<EffectEntity> m_EffectEntity = new List<EffectEntity>();

    public override void InitData(Actor actor, Transform parent, Vector3 position, GlobalEnum.RoleEntityState state = GlobalEnum.RoleEntityState.Idle)
    {
        base.InitData(actor, parent, position, state);

        // The blood bar is bound to this actor at TopAnchor, which stays zero unless InitSpine has
        // computed it.
        var bloodEntity = Singleton<PoolManager>.Instance.GetEntity<RoleBloodEntity>("Prefabs/Game/MonsterBlood");
        if (bloodEntity != null) bloodEntity.InitData(actor, this, "Prefabs/Game/MonsterBlood", this.TopAnchor);
        // Forces the scale back to one after the base call has set it.
        LocalScale = Vector3.one;

        WaitState = false;

        // A new state controller is created for each InitData, so state from an earlier use is not
        // carried over.
        this.m_StateCtrl = new RoleEntityStateCtrl(this);

        ChangeState(state);
    }

    protected override void OnGameFail()
    {
    }

    protected override void OnGameVictory()
    {
    }

    public override RoleEntity FindEnemy()
    {
        RoleEntity targetRoleEntity = null;

        // A linear scan keeps the dragon at the smallest 2D distance, keeping the first one found
        // on ties; the result is null when there are no dragons.
        var minDis = float.MaxValue;

        foreach (var dragon in Singleton<BattleManager>.Instance.Dragons)
        {
            var roleEntity = dragon.Value;
            var dis = Vector2.Distance(roleEntity.Position, this.Position);

            if (dis < minDis)
            {
                minDis = dis;
                targetRoleEntity = roleEntity;
            }
        }

        Debug.Log("==============cur monster id :" + this.RoleActor.Guid + "  targetDragon id:" + Guid);

        return targetRoleEntity;
    }

    protected override void Release()
    {
        Debug.Log(" -------------------------------怪物死亡攻击事件已经移除--->guid :" + Guid);
        // Actor changes and target events are unhooked here before the base Release clears the
        // actor reference.
        BaseActor.OnActorChangeNotify -= this.OnActorChange;
        UnRegisterTargetEvents();
        OnTransformChangeNotify = null;

        if (m_EffectEntity.Count != 0)
        {
            for (int i = 0; i < m_EffectEntity.Count; i++)
            {
                // Each effect goes back to the pool, and the list is then emptied so a reused
                // monster starts with none.
                Singleton<PoolManager>.Instance.DisposeEntity(m_EffectEntity[i], false);
            }
        }

        m_WaitState = false;

        m_EffectEntity.Clear();
        base.Release();
    }

    protected override void OnActorHpChange(Actor actor)
    {
        base.OnActorHpChange(actor);
        if (this.MonsterActor.Hp <= 0)
        {
            Singleton<UIManager>.Instance.GetPanel<FlyPanel>().FlyCoin(this.MonsterActor.Gold, this.Position, Singleton<UIManager>.Instance.GetPanel<MainPanel>().GetGoldEndPos());
            Singleton<AudioMgr>.Instance.Play(this.MonsterActor.DeadAudio);
            ChangeState(GlobalEnum.RoleEntityState.Died);
            // The die notify is raised before Release because Release sets OnEntityDieNotify to
            // null.
            Tools.Notify(OnEntityDieNotify, this);
            Release();
        }
    }

    protected override void OnCurTargetEntityDrag(DragonEntity obj, bool drag)
    {
        base.OnCurTargetEntityDrag(obj, drag);

        // Only drag start is handled. Outside FindEnemy and Died, the monster goes Idle. In
        // FindEnemy or Died, it goes Idle if another dragon is found; otherwise the FindEnemy
        // state is aimed at the dragon's drag start position.
        if (drag)
        {
            if (this.m_StateCtrl.CurState.State != GlobalEnum.RoleEntityState.FindEnemy &&
                this.m_StateCtrl.CurState.State != GlobalEnum.RoleEntityState.Died)
            {
                ChangeState(GlobalEnum.RoleEntityState.Idle);
            }

            else
            {
                if (this.FindEnemy() == null)
                {
                    (this.m_StateCtrl.CurState as FindEnemyRoleEnityState)?.SetNoTargetEndPos(obj.StartDragPos);
                }
                else
                {
                    ChangeState(GlobalEnum.RoleEntityState.Idle);
                }
            }
        }
    }

    protected override void OnCurTargetEntityDie(Entity obj)
    {
        base.OnCurTargetEntityDie(obj);

        if (obj is DragonEntity dragonEntity)
        {
            // Dropping the drag subscription from a dying dragon keeps that dragon from calling
            // this monster later.
            dragonEntity.OnDragonDragNotify -= this.OnCurTargetEntityDrag;
        }
    }

    protected override void RegisterTargetEvents()
    {
        base.RegisterTargetEvents();

        // Drag notifications are subscribed only when the target is a DragonEntity.
        if (CurTargetEntity is DragonEntity dragonEntity)
        {
            dragonEntity.OnDragonDragNotify += this.OnCurTargetEntityDrag;
        }
    }

    protected override void UnRegisterTargetEvents()
    {
        base.UnRegisterTargetEvents();

        if (CurTargetEntity is DragonEntity dragonEntity)
        {
            dragonEntity.OnDragonDragNotify -= this.OnCurTargetEntityDrag;
        }
    }

    protected override void UnRegisterAllEvents()
    {
        base.UnRegisterAllEvents();
    }

    public override void Hurt(int hurt, bool crit = true)
    {
        base.Hurt(hurt, crit);

        // Returns when the bound actor is not a MonsterActor.
        if (MonsterActor == null)
        {
            return;
        }

        // The new Hp is the current Hp minus hurt, with no floor. Hp 50 and hurt 20 give 30; Hp 10
        // and hurt 20 give -10.
        this.MonsterActor.ChangeParams(-10000, MonsterActor.Hp - hurt);
    }
}
