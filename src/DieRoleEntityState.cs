/*
 * Death state. On enter it plays the Die animation, and when that animation's completion callback
 * runs, the entity is handed to PoolManager.DisposeEntity with false.
 */
using UnityEngine;

public class DieRoleEntityState : RoleEntityStateBase
{
    public DieRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
    {
        m_State = GlobalEnum.RoleEntityState.Died ;
    }

    public override void OnEnter()
    {
        m_RoleEntity?.PlayAnim(GlobalEnum.AniState.Die, 0, DieFinish);
    }

    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
        
    }

    private void DieFinish()
    {
        Singleton<PoolManager>.Instance.DisposeEntity(m_RoleEntity,false);
    }
}
