/*
 * Runs an entity's attack loop as a queue of timed commands. OnEnter queues a first command due
 * after 0.1 s. Each OnUpdate counts down the head command and, once it reaches zero, executes it,
 * which calls Attack and so the entity's AtkEntity. When that attack completes, AttackFinish
 * queues the next command, and the following update recycles the finished head into a pool. The
 * loop ends when OnExit clears the queues, and the target starting to look for an enemy switches
 * the entity to Idle.
 */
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
    private Queue<AtkCommond> m_WillAtkCommands;
    private Queue<AtkCommond> m_AtkCommandsPool;
    /// <summary>
    /// Seconds counted since the current head became head, including the attack itself;
    /// AttackFinish subtracts it from AtkInternal and the head's removal sets it back to 0.
    /// </summary>
    private float m_CurCommandPassTime;

    /// <summary>
    /// Captured on enter, so OnExit unsubscribes from the same entity even if CurTargetEntity has
    /// changed since.
    /// </summary>
    private RoleEntity m_Target;

    public AtkRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Atking;

        m_WillAtkCommands = new Queue<AtkCommond>();
        m_AtkCommandsPool = new Queue<AtkCommond>();
    }

    public override void OnEnter()
    {
        AtkCommond atkCommand = GetAtkCommand();
        atkCommand.SetCommand(0.1f, new System.Action<System.Action>(Attack));
        m_WillAtkCommands.Enqueue(atkCommand);
        m_Target = m_RoleEntity.CurTargetEntity;
        if (m_Target)
        {
            m_Target.OnStartFindEnemyNotify += OnTargetStartFindEnemy;
        }
    }

    public override void OnExit()
    {
        m_WillAtkCommands.Clear();
        m_AtkCommandsPool.Clear();
        m_CurCommandPassTime = 0f;
        if (m_Target)
        {
            m_Target.OnStartFindEnemyNotify -= OnTargetStartFindEnemy;
        }
    }

    public override void OnUpdate()
    {
        // The queue is empty, for instance, after AttackFinish found no RoleActor, and nothing
        // happens until the state is entered again.
        if(m_WillAtkCommands.Count == 0) { return; }

        AtkCommond command = m_WillAtkCommands.Peek();
        command.ReleaseTime -= Time.deltaTime;
        m_CurCommandPassTime += Time.deltaTime;
        if (command.ReleaseTime<=0)
        {
            // State 1, an attack still in progress, matches neither branch, so the head just waits
            // for its finish action.
            if (command.ExecuteState == 2)
            {
                command.Reset();
                m_AtkCommandsPool.Enqueue(command);
                // The next command, queued behind this one by AttackFinish, becomes head and
                // starts counting on the following frame.
                m_WillAtkCommands.Dequeue();
                m_CurCommandPassTime = 0f;
            }
            else if (command.ExecuteState == 0)
            {
                command.Execute();
            }

        }

    }

    private void Attack(System.Action finish)
    {
        // Runs finish first, which marks the command done, and then queues the next attack,
        // unless OnExit has dropped the command since.
        AtkCommond command = m_WillAtkCommands.Peek();
        m_RoleEntity?.AtkEntity(()=> 
        {
            Tools.Notify(finish);
            if (m_WillAtkCommands.Contains(command))
            {
                AttackFinish();
            }
        });
    }

    private void AttackFinish()
    {
        // Without a RoleActor no next command is queued, and the loop stops once this head is
        // recycled.
        if(m_RoleEntity.RoleActor != null)
        {
            AtkCommond command = GetAtkCommand();
            // Example: with AtkInternal 1.0, 0.9 s counted gives a 0.1 s delay; 1.2 s counted
            // gives -0.2, which is clamped to 0 so the command executes as soon as it becomes
            // head.
            float time = m_RoleEntity.RoleActor.AtkInternal - m_CurCommandPassTime;
            time=time < 0f ? 0f : time;
            command.SetCommand(time, new System.Action<System.Action>(Attack));
            m_WillAtkCommands.Enqueue(command);
        }
    }

    private AtkCommond GetAtkCommand()
    {
        // A pooled command still holds its Reset values, so SetCommand must follow before it is
        // queued.
        if (m_AtkCommandsPool.Count > 0)
        {
            return m_AtkCommandsPool.Dequeue();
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
/// A delayed attack: ReleaseTime counts down, then Execute passes CallBack as the finish action,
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
    private int m_ExecuteState;

    public int ExecuteState
    {
        get { return m_ExecuteState; }
    }

    private System.Action<System.Action> m_CallBack;

    public AtkCommond()
    {
    }

    /// <summary>
    /// Moves to state 1 before handing CallBack to the stored action, so OnUpdate cannot execute it
    /// a second time while the attack runs.
    /// </summary>
    public void Execute()
    {
        m_ExecuteState = 1;
        Tools.Notify(m_CallBack,CallBack);
    }

    private void CallBack()
    {
        m_ExecuteState = 2;
    }

    public void SetCommand(float time, System.Action<System.Action> callBack)
    {
        m_Time = time;
        m_ExecuteState = 0;
        m_ReleaseTime = time;
        m_CallBack = callBack;
    }

    /// <summary>
    /// 重置指令
    /// </summary>
    public void Reset()
    {
        // A reset command holds 10 s and no callback until SetCommand sets it up again.
        m_ReleaseTime = m_Time = 10f;
        m_ExecuteState = 0;
        m_CallBack = null;
    }


}
