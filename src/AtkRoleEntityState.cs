using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 角色实体攻击状态
/// 在进入的时候播放攻击动画
/// </summary>
public class AtkRoleEntityState : RoleEntityStateBase
{
    /// <summary>
    /// Commands run one at a time from the front of the queue. Finished ones go to the pool to be
    /// reused.
    /// </summary>
    private Queue<AtkCommond> m_WillAtkCommonds;
    private Queue<AtkCommond> m_AtkCommondsPool;
    /// <summary>
    /// Time spent on the current front command, used to subtract from the next attack interval.
    /// </summary>
    private float m_CurCommodPassTime;

    private RoleEntity m_Target;

    public AtkRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Atking;

        m_WillAtkCommonds = new Queue<AtkCommond>();
        m_AtkCommondsPool = new Queue<AtkCommond>();
    }

    public override void OnEnter()
    {
        AtkCommond atkCommond = GetAtkCommond();
        // The first attack fires 0.1 s after entering the state.
        atkCommond.SetCommod(0.1f, new System.Action<System.Action>(Attack));
        m_WillAtkCommonds.Enqueue(atkCommond);
        m_Target = m_RoleEntity.CurTargetEntity;
        if (m_Target)
        {
            // When the target starts looking for an enemy, this state switches to Idle; OnExit
            // removes the handler.
            m_Target.OnStartFindEnemyNotify += OnTargetStartFindEnemy;
        }
    }

    public override void OnExit()
    {
        // Both queues are emptied, so a command still running can never be returned to the pool.
        m_WillAtkCommonds.Clear();
        m_AtkCommondsPool.Clear();
        m_CurCommodPassTime = 0f;
        if (m_Target)
        {
            m_Target.OnStartFindEnemyNotify -= OnTargetStartFindEnemy;
        }
    }

    public override void OnUpdate()
    {
        if(m_WillAtkCommonds.Count == 0) { return; }

        AtkCommond commond = m_WillAtkCommonds.Peek();
        commond.ReleaseTime -= Time.deltaTime;
        m_CurCommodPassTime += Time.deltaTime;
        // A command is executed once (state 0), then waits in state 1 until its callback sets
        // state 2. Only then is it dequeued and the timer reset.
        if (commond.ReleaseTime<=0)
        {
            if (commond.ExcuteState == 2)
            {
                commond.Reset();
                m_AtkCommondsPool.Enqueue(commond);
                m_WillAtkCommonds.Dequeue();
                m_CurCommodPassTime = 0f;
            }
            else if (commond.ExcuteState == 0)
            {
                commond.Excute();
            }

        }

    }

    private void Attack(System.Action finish)
    {
        // Runs finish first, which marks the command done, and then queues the next attack,
        // unless OnExit has dropped the command since.
        AtkCommond commond = m_WillAtkCommonds.Peek();
        m_RoleEntity?.AtkEntity(()=> 
        {
            Tools.Notify(finish);
            if (m_WillAtkCommonds.Contains(commond))
            {
                AttackFinish();
            }
        });
    }

    private void AttackFinish()
    {
        if(m_RoleEntity.RoleActor != null)
        {
            AtkCommond commond = GetAtkCommond();
            // Waits the rest of the interval after the time already spent. For example an
            // AtkInternal of 1 after 0.4 s waits 0.6 s, and an overrun gives 0.
            float time = m_RoleEntity.RoleActor.AtkInternal - m_CurCommodPassTime;
            time=time < 0f ? 0f : time;
            commond.SetCommod(time, new System.Action<System.Action>(Attack));
            m_WillAtkCommonds.Enqueue(commond);
        }
    }

    private AtkCommond GetAtkCommond()
    {
        // Reuses a pooled command when one is there, otherwise allocates a new one.
        if (m_AtkCommondsPool.Count > 0)
        {
            return m_AtkCommondsPool.Dequeue();
        }
        else
        {
            return new AtkCommond();
        }
    }

    private void OnTargetStartFindEnemy(RoleEntity entity)
    {
        //寻找到了新的攻击目标
        m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.Idle);
    }

}

/// <summary>
/// A delayed attack: ReleaseTime counts down, then Excute passes CallBack as the finish action,
/// which sets the state to 2.
/// </summary>
public class AtkCommond
{

    /// <summary>
    /// 时间
    /// </summary>
    private float m_Time;

    /// <summary>
    /// 实际释放需要的时间
    /// </summary>
    private float m_ReleaseTime;

    public float Time { get { return m_Time; } }

    public float ReleaseTime { get { return m_ReleaseTime; } set { m_ReleaseTime = value; } }


    /// <summary>
    /// 执行状态 0 未执行 1 执行中 2 已执行完成
    /// </summary>
    private int m_ExcuteState;

    public int ExcuteState
    {
        get { return m_ExcuteState; }
    }

    private System.Action<System.Action> m_CallBack;

    public AtkCommond()
    {
    }

    public void Excute()
    {
        m_ExcuteState = 1;
        Tools.Notify(m_CallBack,CallBack);
    }

    private void CallBack()
    {
        m_ExcuteState = 2;
    }

    public void SetCommod(float time, System.Action<System.Action> callBack)
    {
        m_Time = time;
        m_ExcuteState = 0;
        m_ReleaseTime = time;
        m_CallBack = callBack;
    }

    /// <summary>
    /// 重置指令
    /// </summary>
    public void Reset()
    {
        // A reset command holds 10 s and no callback until SetCommod sets it up again.
        m_ReleaseTime = m_Time = 10f;
        m_ExcuteState = 0;
        m_CallBack = null;
    }


}
