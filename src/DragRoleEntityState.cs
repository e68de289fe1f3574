/*
 * Dragging state. It plays the idle animation and clears the current target, then on each update
 * moves the entity to the mouse's world position with z forced to 0.
 */
using UnityEngine;

public class DragRoleEntityState : RoleEntityStateBase
{
    public DragRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Dragging;
    }
    
    public override void OnEnter()
    {
        m_RoleEntity?.PlayAnim(GlobalEnum.AniState.Idle, 1, null);
        m_RoleEntity?.SetCurTarget(null);
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos = new Vector3(pos.x,pos.y, 0);
        m_RoleEntity.Position = pos;
    }
}
