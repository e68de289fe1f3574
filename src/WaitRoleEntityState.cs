/*
 * Waiting state. It plays idle, then after m_WaitTime seconds (1 by default, changeable through
 * SetWaitTime) switches the entity to Idle.
 */
using UnityEngine;

public class WaitRoleEntityState : RoleEntityStateBase
{
    float m_PassedTime = 0;
    float m_WaitTime = 1.0f;
    public WaitRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Wait;
    }

    public override void OnEnter()
    {
        m_RoleEntity.PlayAnim(GlobalEnum.AniState.Idle, 1,null);
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        // The counter resets only when the wait completes, so time built up before an early exit
        // carries into the next entry.
        m_PassedTime += Time.deltaTime;
        if (m_PassedTime >= m_WaitTime)
        {
            m_PassedTime = 0;
            m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.Idle);
            
        }
    }

    public void SetWaitTime(float time)
    {
        m_WaitTime = time;
    }
}
