/*
 * Controls one dragon on the battlefield. On setup it attaches a pooled health bar, builds its
 * skill by reflection from the skill table and enters a starting state. Dragging changes its
 * state. On drop it is either pulled under the top edge or sent back to the bag when it lands
 * outside the battle area or over the bag panel. Incoming damage goes to the skill first. Health
 * at zero sets the died state, notifies listeners and releases the entity. Bag and drag changes
 * are raised again through its own notifications, which health bars and other listeners use.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.EventSystems;

/// <summary>
/// 龙实体类
/// </summary>
public class DragonEntity : RoleEntity
{
    #region 参数

    /// <summary>
    /// Raised with this entity only when its own dragon actor's bag state changes; RoleBloodEntity
    /// uses it to dispose the health bar.
    /// </summary>
    public Action<DragonEntity> OnDragonEntityBagChangeNotify;

    /// <summary>
    /// Raised with true when a drag passes the freeze check in OnBeginDrag, and with false at the
    /// end of every drag.
    /// </summary>
    public Action<DragonEntity, bool> OnDragonDragNotify;

    protected GlobalEnum.DisappearType m_DisappearType;

    public DragonActor DragonActor => BaseActor as DragonActor;

    public GlobalEnum.DisappearType DisappearType
    {
        get { return m_DisappearType; }
        set { m_DisappearType = value; }
    }

    protected BoxCollider2D m_Box;

    protected List<EffectEntity> m_TipEffects = new List<EffectEntity>();

    /// <summary>
    /// Set in InitData to a phase inside the upper half of the attack interval.
    /// </summary>
    protected float m_BornTime = 0;

    /// <summary>
    /// Built in InitData from the skill table; ResetSkill and the skill branch of Hurt do nothing
    /// while it is null.
    /// </summary>
    protected BaseSkill m_CurSkill;

    /// <summary>
    /// Set to true in Init; while false, OnBeginDrag does not set Draging or change state.
    /// </summary>
    protected bool m_CanDrag;
    public bool CanDrag
    {
        get { return m_CanDrag; }
        set { m_CanDrag = value; }
    }
    #endregion

    #region 生命周期

    protected override void Init()
    {
        base.Init();
        // The dragon's box collider is made a trigger, and the object is moved to the Cannon
        // layer.
        m_Box = Tools.GetComponent<BoxCollider2D>(gameObject);
        m_Box.isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer(GlobalEnum.Layer.Cannon.ToString());
        CanDrag = true;
    }

    public override void InitData(Actor actor, Transform parent, Vector3 position, GlobalEnum.RoleEntityState state = GlobalEnum.RoleEntityState.Idle)
    {
        base.InitData(actor, parent, position, state);
        // The remainder falls in [0, interval), and the lower half is shifted up by half an
        // interval. For example, with interval 2 and time 10.3 the remainder is 0.3, so m_BornTime
        // becomes 1.3; at time 11.5 it stays 1.5.
        m_BornTime = Time.realtimeSinceStartup % DragonActor.AtkInternal;
        if (m_BornTime < DragonActor.AtkInternal * 0.5f)
        {
            m_BornTime += DragonActor.AtkInternal * 0.5f;
        }
        // The bar comes from the pool, and its prefab path is also handed over as its destroy
        // path. It sits at TopAnchor under this entity.
        RoleBloodEntity blood = Singleton<PoolManager>.Instance.GetEntity<RoleBloodEntity>("Prefabs/Game/DragonBlood");
        if (blood != null)
        {
            blood.InitData(actor,this,"Prefabs/Game/DragonBlood", TopAnchor);
        }

        // SkillName must name a loadable type with a constructor that takes SkillData. If
        // Type.GetType returns null, Activator.CreateInstance throws.
        Type skillType = Type.GetType(Singleton<TableManager>.Instance.GetTableById<SkillTable>(DragonActor.SkillId).SkillName);
        m_CurSkill = Activator.CreateInstance(skillType, new SkillData(this)) as BaseSkill;
        m_CurSkill.InitSkill();
        WaitState = true;
        m_StateCtrl = new RoleEntityStateCtrl(this);
        ChangeState(state);
    }

    protected override void OnGameFail()
    {
    }

    protected override void OnGameVictory()
    {
    }

    /// <summary>
    /// Restarts the current skill by releasing it and then initializing it again.
    /// </summary>
    public void ResetSkill()
    {
        if (m_CurSkill != null)
        {
            m_CurSkill.ReleaseSkill();
            m_CurSkill.InitSkill();
        }
    }

    #endregion

    #region 拖拽

    protected override void OnBeginDrag(PointerEventData data)
    {
        base.OnBeginDrag(data);
        // The base handler has already run, so only the dragon-specific steps are skipped here.
        if (DragonActor == null || !CanDrag)
        {
            return;
        }
        Draging = true;
        // The state changes unless the dragon is both skill-frozen and self-paused.
        if (!SkillFrost || !m_SelfPause)
        {
            ChangeState(GlobalEnum.RoleEntityState.Dragging);
            Tools.Notify(OnDragonDragNotify, this, true);
        }
    }

    protected override void OnEndDrag(PointerEventData data)
    {
        base.OnEndDrag(data);
        Draging = false;
        Tools.Notify(OnDragonDragNotify, this, false);

        // A pending reset takes priority over returning to Idle. Idle is skipped under the same
        // frozen-and-paused condition as in OnBeginDrag.
        if (m_Resetting)
        {
            ChangeState(GlobalEnum.RoleEntityState.Reset);
        }
        else
        {
            if (!SkillFrost || !m_SelfPause)
            {
                ChangeState(GlobalEnum.RoleEntityState.Idle);
            }
        }


       
        MainPanel mainPanel = Singleton<UIManager>.Instance.GetPanel<MainPanel>();
        if (mainPanel != null)
        {
            float topLimit = Singleton<BattleManager>.Instance.AreaLimitTopLeftTrans.position.y;
            // The drop is pulled down to the top limit before the bounds test, so a dragon dropped
            // above the field stays on it at the top edge.
            if (Position.y >= topLimit)
            {
                Tools.SetPositionY(this, topLimit);
            }

            float bottomLimit = Singleton<BattleManager>.Instance.AreaLimitBottomRightTrans.position.y;
            float rightLimit = Singleton<BattleManager>.Instance.AreaLimitBottomRightTrans.position.x;
            float leftLimit = Singleton<BattleManager>.Instance.AreaLimitTopLeftTrans.position.x;

            // The bag rect is tested in screen space, so the world position goes through the drag
            // camera.
            Vector2 dragonScreenPos = m_DragCamera.WorldToScreenPoint(Position);
            // The limits are the world positions of the two area corner transforms. Touching any
            // side edge or the bottom edge, or dropping over the bag, counts as leaving the field.
            if (Position.y <= bottomLimit || Position.x >= rightLimit || Position.x <= leftLimit ||
                mainPanel.IsInBagRect(dragonScreenPos))
            {
                // The actor is marked as in the bag, the entity goes back to the pool, and the bag
                // manager is told that the dragon became an item.
                DragonActor.ChangeBagState(true);
                Singleton<PoolManager>.Instance.DisposeEntity(this);
                SingleDataMgr<DragonBagDataMgr>.Instance.OnDragonEntityToItem(true, DragonActor);
                return;
            }
             // The dragon stays on the field, and the bag manager is informed with false.
             SingleDataMgr<DragonBagDataMgr>.Instance.OnDragonEntityToItem(false, DragonActor);

        }


    }

    protected override void OnClick(PointerEventData pointerEventData)
    {
        if (DragonActor == null) {
            return;
        }
        DragonPanel dragonPanel = Singleton<UIManager>.Instance.GetPanel<DragonPanel>();
        dragonPanel.InitData(DragonActor.Id);
        dragonPanel.Open();
    }

    protected override void OnActorInBagChange(Actor actor)
    {
        base.OnActorInBagChange(actor);
        // Only this entity's own actor, matched by Guid, triggers the notification, and only when
        // that actor is a DragonActor.
        if (this.DragonActor != null && actor.Guid == DragonActor.Guid)
        {
            if (actor is DragonActor)
                Tools.Notify(OnDragonEntityBagChangeNotify, this);
        }
    }

    protected override void OnActorHpChange(Actor actor) 
    {
        base.OnActorHpChange(actor);

        // At zero or below, the died state is set and die listeners are notified before Release
        // unregisters events and resets flags.
        if (this.DragonActor.Hp <= 0)
        {
            ChangeState(GlobalEnum.RoleEntityState.Died);
            Tools.Notify(OnEntityDieNotify, this);
            Release();
        }
    }
    #endregion

    #region 


    protected override void OnCurTargetEntityDie(Entity obj)
    {
        base.OnCurTargetEntityDie(obj);
    }


    /// <summary>
    /// When the skill can reduce damage, the full hurt value goes to the skill event and Hp is not
    /// lowered here. Otherwise Hp is set to Hp minus hurt through ChangeParams. When there is no
    /// skill, this override does not change Hp.
    /// </summary>
    public override void Hurt(int hurt, bool crit = true)
    {
        base.Hurt(hurt, crit);
        if (this.DragonActor == null) {
            return;
        }
        if (m_CurSkill != null)
        {
            if (m_CurSkill.IsCanReduceHurt())
            {
                this.TriggerSkillEvent(hurt);
            }
            else
            {
                this.DragonActor.ChangeParams(-10000, this.DragonActor.Hp - hurt);
            }
        }
    }
    #endregion


    protected override void UnRegisterAllEvents()
    {
        base.UnRegisterAllEvents();
        UIEvent.RemoveListener(gameObject, EventTriggerType.BeginDrag, OnBeginDrag);
        UIEvent.RemoveListener(gameObject, EventTriggerType.EndDrag, OnEndDrag);
    }

    /// <summary>
    /// Events are unregistered before the drag state is cleared and the base release runs.
    /// </summary>
    protected override void Release()
    {
        UnRegisterAllEvents();
        m_DragCamera = null;
        m_Draging = false;
        m_WaitState = true;
        base.Release();
    }

    /// <summary>
    /// Only fetches a pooled TestNormalSpineDragonEnity by the actor's path. The caller still has
    /// to call InitData on it.
    /// </summary>
    public static DragonEntity GenerateDragonEntity(Actor actor)
    {
        return Singleton<PoolManager>.Instance.GetEntity<TestNormalSpineDragonEnity> (actor.Path);
    }

    /// <summary>
    /// A linear scan returns the monster nearest in 2D. The strict comparison keeps the first of
    /// equally near monsters, and an empty monster set returns null.
    /// </summary>
    public override  RoleEntity FindEnemy()
    {
        RoleEntity curTargetEntity = null;
        var minDis = float.MaxValue;
        Dictionary<int, RoleEntity>.Enumerator iter = Singleton<BattleManager>.Instance.CurMonsters.GetEnumerator();
        while (iter.MoveNext())
        {
            RoleEntity monster = iter.Current.Value;
            float dis = Vector2.Distance(monster.Position, Position);
            if (dis < minDis)
            {
                minDis = dis;
                curTargetEntity = monster;
            }
        }

        iter.Dispose();
        Debug.Log("==============cur dragon id :"+RoleActor.Guid+"  targetMonster id:"+Guid);
        return curTargetEntity;
    }
    /// <summary>
    /// The sorting layer is dropped to Default at once. After 0.1 s the dissolve starts with the
    /// given color and 2 as its duration argument, and the layer goes back to Cannon right away.
    /// The callback runs only when the dissolve completes.
    /// </summary>
    public void DissolveAnim(Action callback)
    {
        var disEffect = Tools.GetComponent<ShaderDissolveEffect>(gameObject);
        SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Default.ToString());
        Singleton<TimeMgr>.Instance.AddTask(0.1f, false, () =>
        {
            disEffect.StartDissolve(SpineMeshRenderer.material, new Color(4.0f/255.0f,250.0f/255.0f,241.0f/255.0f,255.0f/255.0f), 2,()=> {
                Tools.Notify(callback);
            });
            SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Cannon.ToString());
        });
    }
}
