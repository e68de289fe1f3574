#region Header
/**
 * 名称：角色实体状态控制类
 * 日期：2024.10.24
 * 描述：角色实体状态控制类
**/
#endregion
using System.Collections.Generic;

public class RoleEntityStateCtrl
{
    /// <summary>
    /// One instance per state is created up front for the entity and reused on every entry, so
    /// fields inside a state persist between visits.
    /// </summary>
    private Dictionary<GlobalEnum.RoleEntityState, RoleEntityStateBase> m_States;
    private RoleEntityStateBase m_CurState;
    public RoleEntityStateBase CurState => m_CurState;

    public RoleEntityStateCtrl(RoleEntity entity)
    {
        m_States = new Dictionary<GlobalEnum.RoleEntityState, RoleEntityStateBase>()
        {
            {GlobalEnum.RoleEntityState.Idle, new IdleRoleEntityState(entity) },
            {GlobalEnum.RoleEntityState.FindEnemy, new FindEnemyRoleEnityState(entity) },
            {GlobalEnum.RoleEntityState.Atking, new AtkRoleEntityState(entity) },
            {GlobalEnum.RoleEntityState.Dragging, new DragRoleEntityState(entity) },
            {GlobalEnum.RoleEntityState.Died, new DieRoleEntityState(entity)},
            {GlobalEnum.RoleEntityState.Reset, new ResetRoleEntityState(entity) },
            {GlobalEnum.RoleEntityState.Freeze, new FreezeRoleEntityState(entity) },            
            {GlobalEnum.RoleEntityState.Wait, new WaitRoleEntityState(entity) },
            {GlobalEnum.RoleEntityState.Empty, new EmptyRoleEntityState(entity) }
        };
        // No state is active until the first ChangeState call, so UpdateState does nothing until
        // then.
        m_CurState = null;
    }
    public void ChangeState(GlobalEnum.RoleEntityState state)
    {
        // Exit runs before the swap and enter after it, even when the same state is entered again.
        // An unknown key throws KeyNotFoundException after the old state has already exited.
        m_CurState?.OnExit();
        m_CurState = m_States[state];
        m_CurState.OnEnter();
    }
    public void StopState()
    {
        m_CurState?.OnExit();
        // After this, CurState is null and UpdateState does nothing until the next ChangeState.
        m_CurState = null;
    }

    public void UpdateState()
    {
        m_CurState?.OnUpdate();
    }
    public T GetRoleEntityState<T>(GlobalEnum.RoleEntityState state) where T : RoleEntityStateBase
    {
        if (m_States.ContainsKey(state))
        {
            // The as-cast gives null when T does not match the stored state's type.
            return m_States[state] as T;
        }
        return default(T);
    }
}
