#region Header
/**
 * 名称：角色实体
 * 日期：2024.8.6
 * 描述：角色实体
**/
#endregion

using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RoleEntity : Entity
{
    /// <summary>
    /// Holds the last state passed to ChangeState. It is set even when m_StateCtrl is null, so it
    /// can differ from m_StateCtrl.CurState.
    /// </summary>
    public GlobalEnum.RoleEntityState curState;
    //状态ctrl
    protected RoleEntityStateCtrl m_StateCtrl;

    //角色的当前角色
    protected RoleActor m_RoleActor;
    //移动组件
    protected MoveComp m_MoveCmp;
    //当前攻击目标实体
    protected RoleEntity m_CurTargetEntity;
    public RoleActor RoleActor => m_RoleActor;

    //暂停中
    protected bool m_SelfPause;
    public bool SelfPause 
    { 
        get => m_SelfPause;
        // Assigning the setter switches state at once (true to Freeze, false to Idle), whereas
        // Pause and ReStart set only the field and change no state.
        set 
        { 
            m_SelfPause = value;
            if (value)
            {
                ChangeState(GlobalEnum.RoleEntityState.Freeze);
            }
            else {
                ChangeState(GlobalEnum.RoleEntityState.Idle);
            }
        } 
    }
    //冰冻状态
    protected bool m_SkillFrost;
    public bool SkillFrost
    {
        get => m_SkillFrost;
        set
        {
            // Works like SelfPause: true enters Freeze and false goes to Idle, so the state that
            // ran before the freeze is not resumed.
            m_SkillFrost = value;
            if (value)
            {
                ChangeState(GlobalEnum.RoleEntityState.Freeze);
            }
            else
            {
                ChangeState(GlobalEnum.RoleEntityState.Idle);
            }
        }
    }
    public RoleEntity CurTargetEntity
    {
        get => m_CurTargetEntity;
        protected set
        {
            // Unity's bool test treats a destroyed entity like null. In both branches the old
            // target's die handlers are removed before the field changes, so a replaced target no
            // longer calls back; only a live new target gets handlers.
            if (value)
            {
                UnRegisterTargetEvents();
                m_CurTargetEntity = value;
                RegisterTargetEvents();
            }
            else
            {
                UnRegisterTargetEvents();
                m_CurTargetEntity = value;
            }
        }
    }
    protected bool m_Draging;
    public bool Draging
    {
        get => m_Draging;
        protected set 
        {
            // Dragging moves the entity to the TopUI sorting layer and the Drag layer and passes
            // the flag to UIManager.ActiveEvent; releasing moves it back to the Cannon sorting
            // layer and the Role layer.
            m_Draging = value;
            Singleton<UIManager>.Instance.ActiveEvent(value);
            SortingLayer= UnityEngine.SortingLayer.NameToID(value?GlobalEnum.EntityLayer.TopUI.ToString(): GlobalEnum.EntityLayer.Cannon.ToString());
            Layer = value ? GlobalEnum.Layer.Drag : GlobalEnum.Layer.Role;
        } 
    }
    protected bool m_WaitState;
    public bool WaitState
    {
        get => m_WaitState;
        set
        {
            m_WaitState = value;
        }
    }
    //攻击目标
    protected virtual void AttackEntity()
    {
    }
    //注册目标的委托
    protected virtual void RegisterTargetEvents()
    {
        // Adds the handlers with +=, so each call adds them again; the CurTargetEntity setter
        // keeps them to one set by unregistering first.
        m_CurTargetEntity.OnEntityDieNotify += OnCurTargetEntityDie;
        m_CurTargetEntity.OnTargetDieNotify += OnCurTargetTargetDie;
    }
    //取消注册目标的委托
    protected virtual void UnRegisterTargetEvents()
    {
        // A null or destroyed target has nothing to detach.
        if (!m_CurTargetEntity)
        {
            return;
        }
        m_CurTargetEntity.OnEntityDieNotify -= OnCurTargetEntityDie;
        m_CurTargetEntity.OnTargetDieNotify -= OnCurTargetTargetDie;
    }
    //取消全部委托
    protected virtual void UnRegisterAllEvents()
    {
        // Skips BattleManager when its instance is null or destroyed.
        if (Singleton<BattleManager>.Instance)
        {
            Singleton<BattleManager>.Instance.OnGameFailNotify -= OnGameFail;
            Singleton<BattleManager>.Instance.OnGameVictoryNotify -= OnGameVictory;
        }
        if (BaseActor != null)
        {
            BaseActor.OnActorChangeNotify -= OnActorChange;
        }
        if (m_RoleActor != null)
        {
            m_RoleActor.OnCurTargetActorChangeNotify -= OnCurTargetActorChange;
        }
        // From here on RoleActor returns null until InitData runs again.
        m_RoleActor = null;
        if (m_MoveCmp!=null)
        {
            m_MoveCmp.OnTransformChangeNotify -= OnTransformChange;
        }
        OnArrivedHomeNotify = null;
        OnTargetDieNotify = null;
        OnEntityDieNotify = null;
        OnTransformChangeNotify = null;
        // Target events are removed last, while m_CurTargetEntity is still set, so the handlers
        // can be found and removed.
        UnRegisterTargetEvents();
    }
    protected override void Init()
    {
        base.Init();
        // Camera.main is cached in m_DragCamera, and the drag and click handlers are attached to
        // this GameObject through UIEvent.
        m_DragCamera = Camera.main;//找到主相机
        UIEvent.AddListener(base.gameObject, EventTriggerType.BeginDrag, OnBeginDrag); 
        UIEvent.AddListener(base.gameObject, EventTriggerType.EndDrag, OnEndDrag);
        UIEvent.AddListener(base.gameObject, EventTriggerType.PointerClick, OnClick);

    }
    protected Vector3 m_StartDragPos;
    public Vector3 StartDragPos => m_StartDragPos;
    //开始拖拽
    protected virtual void OnBeginDrag(PointerEventData pointerEventData)
    {
        // Records where the drag began, available through StartDragPos, and clears
        // BattleManager.CurSceneIsFirstFind.
        m_StartDragPos = Position;
        Singleton<BattleManager>.Instance.CurSceneIsFirstFind = false;
    }
    //结束拖拽
    protected virtual void OnEndDrag(PointerEventData pointerEventData)
    {
    }
    protected virtual void OnClick(PointerEventData pointerEventData)
    {
    }
    //搜索敌人
    public virtual RoleEntity FindEnemy()
    {
        return null;
    }
    protected Camera m_DragCamera;
    protected Action m_FinishedNotify;
    //移动到目标
    public virtual void MoveToTarget(Vector3 pos, bool isMirror = true)
    {
        // Faces the destination unless isMirror is false, stores it as EndPos, and hands MoveComp
        // a MoveData built with the actor's current Speed; later speed changes reach MoveComp
        // through OnActorSpeedChange.
        if (isMirror)
        {
            Tools.SetEntityMirror(this, pos);
        }
        SetEndPos(pos);
        MoveData md = new MoveData(this.RoleActor.Speed, pos, true);
        m_MoveCmp.Move(md);
    }
    //停止移动
    public virtual void StopMove()
    {
        m_MoveCmp.Stop();
    }
    public Vector3 EndPos => m_EndPos;
    protected Vector3 m_EndPos;
    //暂停
    public virtual void Pause()
    {
        m_SelfPause = true;
    }
    //重启
    public virtual void ReStart()
    {
        m_SelfPause = false;
    }
    //释放对象
    protected override void Release()
    {
        // Must run before m_CurTargetEntity and m_MoveCmp are cleared below, because it uses them
        // to remove handlers.
        UnRegisterAllEvents();
        // A Died state is left as it is, so its OnExit does not run here; any other state is
        // exited through StopState before the controller is dropped.
        if (m_StateCtrl!=null&&m_StateCtrl.CurState.State!=GlobalEnum.RoleEntityState.Died)
        {
            m_StateCtrl.StopState();
        }
        //空出委托变量
        OnEntityDieNotify = null;//龙的死亡
        OnTargetDieNotify = null;//TargetEntity的死亡
        OnArrivedHomeNotify = null;//回到原位

        //重置数值
        m_SkillFrost = false;
        //空出变量
        m_CurTargetEntity = null;
        m_MoveCmp = null;
        m_StateCtrl = null;

        base.Release();
    }
    //初始化数据
    public virtual void InitData( Actor actor, Transform parent, Vector3 position, GlobalEnum.RoleEntityState state = GlobalEnum.RoleEntityState.Idle)
    {
        // The subscriptions added here are the ones UnRegisterAllEvents removes, so each InitData
        // call should be paired with a Release.
        base.InitData(actor, parent, position);
        InitSpine();
        // actor must be a RoleActor: the as-cast gives null otherwise, and the next line
        // dereferences it.
        m_RoleActor = actor as RoleActor;
        m_RoleActor.OnCurTargetActorChangeNotify += OnCurTargetActorChange;
        m_MoveCmp = Tools.GetComponent<MoveComp>(base.gameObject);
        m_MoveCmp.OnTransformChangeNotify += OnTransformChange;
        //重置数值
        m_SkillFrost = false;
        SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Cannon.ToString());
        Singleton<BattleManager>.Instance.OnGameFailNotify += OnGameFail;
        Singleton<BattleManager>.Instance.OnGameVictoryNotify += OnGameVictory;
    }
    protected virtual void OnGameFail() 
    {
        
    }
    protected virtual void OnGameVictory()
    {
        
    }
    //伤害
    public virtual void Hurt(int hurt,bool crit = false)
    {
        NumberEntity ne;
        // The number spawns at the TopAnchor bone, or at Vector3.zero when the skeleton has no
        // such bone.
        Bone bone = GetBone(GlobalEnum.SpineBoneName.TopAnchor);
        Vector3 pos = bone == null ? Vector3.zero : new Vector3( bone.WorldX, bone.WorldY, bone.WorldY);
        // crit chooses the crit prefab. Both kinds come from PoolManager and dispose of themselves
        // after showing.
        if (crit)
        {
            ne = Singleton<PoolManager>.Instance.GetEntity<NumberEntityCrit>("Prefabs/Game/NumberEntityCrit");
            ne.InitData(pos,"Prefabs/Game/NumberEntityCrit",this);
        }
        else
        {
            ne = Singleton<PoolManager>.Instance.GetEntity<NumberEntityNormal>("Prefabs/Game/NumberEntityNormal");
            ne.InitData(pos, "Prefabs/Game/NumberEntityNormal", this);

        }
        // The damage is shown negated, so a hurt of 35 displays -35.
        ne?.ShowNumber(-hurt);
    }

    //死亡
    public void Dead()
    {
        //生命值设置为死亡
        this.RoleActor.ChangeParams(-10000,-1, -10000, -10000, -10000); ;
    }

    //触发技能事件
    public virtual void TriggerSkillEvent(int num)
    {
        this.RoleActor.NotifySkillEvent(num);
    }
    //当目标实体被拖拽
    protected virtual void OnCurTargetEntityDrag(DragonEntity obj, bool drag)
    {
    }
    //当目标死亡
    protected virtual void OnCurTargetTargetDie(RoleEntity entity)
    {
    }
    //当目标找到可以攻击的目标
    protected virtual void OnCurTargetFoundEnemy(RoleEntity entity)
    {
    }
    //当目标实体死亡
    protected virtual void OnCurTargetEntityDie(Entity obj)
    {
        // Goes to Idle unless the entity is in Reset, and SelfPause forces Idle even then. The die
        // notice is then passed on, and the dead target's handlers are removed.
        if (m_StateCtrl.CurState.State != GlobalEnum.RoleEntityState.Reset|| SelfPause)
        {
            ChangeState(GlobalEnum.RoleEntityState.Idle);
        }
        //通知状态,状态更改
        Tools.Notify<RoleEntity>(OnTargetDieNotify,this);
        //取消目标实体的注册事件
        UnRegisterTargetEvents();
    }
    //当目标角色数据变化
    protected virtual void OnCurTargetActorChange(Actor actor)
    {
        // A null actor from the RoleActor's target-change event clears the current target, which
        // also detaches its die events; a non-null actor changes nothing here.
        if (actor == null)
        {
            CurTargetEntity = null;
        }
    }
    //判断是否暴击
    public virtual bool IsCrit()
    {
        //暴击逻辑
        int random = UnityEngine.Random.Range(1,101);
        // For ints, Range(1,101) gives 1 to 100, so Crit works as a percent: Crit 25 succeeds on
        // rolls 1 to 25, Crit 0 never does, and Crit 100 or more always does.
        return random <= this.RoleActor.Crit;
    }
    //速度改变
    protected override void OnActorSpeedChange(Actor actor)
    {
        base.OnActorSpeedChange(actor);
        // Only a RoleActor carries Speed, so any other actor type leaves the MoveComp speed
        // unchanged.
        if (actor is RoleActor)
        {
            m_MoveCmp.ChangeSpeed(((RoleActor)actor).Speed);
        }
    }
    //设置当前目标
    public void SetCurTarget(RoleActor actor)
    {
        RoleActor?.SetTarget(actor);
    }
    //改变状态
    public void ChangeState(GlobalEnum.RoleEntityState state)
    {
        // Before a controller exists, this only updates curState.
        m_StateCtrl?.ChangeState(state);
        curState = state;
    }
    //获取状态
    public T GetRoleEntityState<T>(GlobalEnum.RoleEntityState state) where T: RoleEntityStateBase
    {
        // Returns null when there is no controller, no such state, or a state of a different type.
        return m_StateCtrl?.GetRoleEntityState<T>(state);
    }
    //设置回归位置
    public void SetResetPos(Vector3 pos)
    {
        GetRoleEntityState<ResetRoleEntityState>(GlobalEnum.RoleEntityState.Reset)?.SetResetPos(pos);
    }
    //更新
    protected override void Update()
    {
        base.Update();
        // The active state ticks once per frame, after the base Update.
        m_StateCtrl?.UpdateState();
    }
    //攻击
    public virtual void AtkEntity(Action finish)
    {
        // Only turns to face the current target; subclasses add the attack itself.
        if (CurTargetEntity != null)
        {
            Tools.SetEntityMirror(this, CurTargetEntity.Position);
        }
    }
    protected virtual void OnAtkFinished()
    {
    }
    //回家
    public void ArrivedHome()
    {
        // Listeners hear about the arrival before the state switches to Idle.
        Tools.Notify<RoleEntity>(OnArrivedHomeNotify, this);
        ChangeState(GlobalEnum.RoleEntityState.Idle);
    }
    private void OnTransformChange()
    {
        Tools.Notify<Entity>(OnTransformChangeNotify, this);
    }
    private void SetEndPos(Vector3 pos)
    {
        m_EndPos = pos;
    }
    protected bool m_Resetting;
    /// <summary>
    /// Only stores the flag; no state change happens here.
    /// </summary>
    public void SetResetState(bool reset)
    {
        m_Resetting = reset;
    }
    public void OnArrivedAdjustPos()
    {
        Tools.Notify<RoleEntity>(OnArrivedAdjustPosNotify, this);
    }
    public void OnStartFindEnemy()
    {
        Tools.Notify<RoleEntity>(OnStartFindEnemyNotify, this);
    }
    #region 委托通知
    /// <summary>
    /// This and the two notifies below it are set to null in UnRegisterAllEvents and Release, so
    /// listeners have to subscribe again after a Release.
    /// </summary>
    public Action<RoleEntity> OnArrivedHomeNotify;//回家的通知
    public Action<RoleEntity> OnTargetDieNotify;//目标角色死亡
    public Action<RoleEntity> OnArrivedAdjustPosNotify;//到达调整对齐点位
    public Action<RoleEntity> OnStartFindEnemyNotify; //到达边界开始找到敌人通知
    #endregion
}
