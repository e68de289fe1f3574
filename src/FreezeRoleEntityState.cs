/*
 * Frozen state. On enter the entity idles and stops moving. Updates move it only while its Draging
 * flag is set, following the mouse's world position with z forced to 0.
 */
using UnityEngine;

public class FreezeRoleEntityState : RoleEntityStateBase
{
    public FreezeRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Freeze;
    }

    public override void OnEnter()
    {
        m_RoleEntity.PlayAnim(GlobalEnum.AniState.Idle, 1,null);
        m_RoleEntity.StopMove();
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        if (!m_RoleEntity.Draging)
        {
            return;
        }

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos = new Vector3(pos.x,pos.y, 0);
        m_RoleEntity.Position = pos;
    }
}
