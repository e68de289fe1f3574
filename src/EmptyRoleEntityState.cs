/*
 * State tagged Empty whose enter, exit and update do nothing, so an entity in it stays as it is
 * until its state is changed.
 */
using UnityEngine;

public class EmptyRoleEntityState : RoleEntityStateBase
{
    public EmptyRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Empty;
    }

    public override void OnEnter()
    {
        
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        
    }
}
