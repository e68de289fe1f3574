/// <summary>
/// Idle state. On enter it clears the target and plays idle; in a first-find scene it also consumes
/// the entity's WaitState flag and switches to Wait. Each update switches to FindEnemy once the
/// battle has started finding enemies, dragons and monsters are both present and the entity has no
/// target.
/// </summary>
public class IdleRoleEntityState : RoleEntityStateBase
{

	bool m_WaitState;
	public IdleRoleEntityState(RoleEntity roleEntity) : base(roleEntity)
	{
		m_State = GlobalEnum.RoleEntityState.Idle;
	}

	public override void OnEnter()
	{
		m_RoleEntity.SetCurTarget(null);
		m_RoleEntity.PlayAnim(GlobalEnum.AniState.Idle, 1,null);
		if (Singleton<BattleManager>.Instance.CurSceneIsFirstFind && m_RoleEntity.WaitState)
		{
			m_RoleEntity.WaitState = false;
			m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.Wait);
		}
	}

	public override void OnExit()
	{
	}

	public override void OnUpdate()
	{
		ToCheckFind();
	}

	private void ToCheckFind()
	{
		if (Singleton<BattleManager>.Instance.IsStartFindEnemy && m_RoleEntity.CurTargetEntity == null 
			&& Singleton<BattleManager>.Instance.HaveDragon && Singleton<BattleManager>.Instance.HaveMonster)
		{
			m_RoleEntity.ChangeState(GlobalEnum.RoleEntityState.FindEnemy);
		}
	}
}
