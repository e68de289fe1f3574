/*
 * Return-home state. On enter the entity runs toward the position given by SetResetPos, which
 * defaults to Vector3.zero, and flags itself as resetting. Once within 0.01 of that point, it
 * clears the flag and calls ArrivedHome. Leaving the state stops its movement.
 */
using UnityEngine;
public class ResetRoleEntityState : RoleEntityStateBase
{
    public ResetRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Reset;
    }

    private Vector3 m_ResetPos;

    public void SetResetPos(Vector3 pos)
    {
        m_ResetPos = pos;
    }

    public override void OnEnter()
    {
        m_RoleEntity?.MoveToTarget(m_ResetPos, true) ;
        m_RoleEntity?.PlayAnim(GlobalEnum.AniState.Run, 1,null);
        m_RoleEntity?.SetResetState(true);
    }

    public override void OnExit()
    {
        m_RoleEntity?.StopMove();
    }

    public override void OnUpdate()
    {
        
        if (Vector2.Distance(m_ResetPos, m_RoleEntity.Position) <= 0.01f)
        {
            m_RoleEntity?.SetResetState(false);
            m_RoleEntity?.ArrivedHome();
        }
    }
}
