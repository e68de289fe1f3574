#region Header
	/**
	 * 名称：一般数值物体
	 
	 * 日期：2024.12.3
	 * 描述：一般数值物体
	**/
#endregion

using DG.Tweening;

public class NumberEntityNormal : NumberEntity
{
	public override void ShowNumber(int num)
	{
		base.ShowNumber(num);
		// Runs the same steps as NumberEntityCrit, so the two differ only in type, which
		// RoleEntity.Hurt uses to pick a pool prefab.
		m_TextNumber.SetNumberText(num.ToString());
		ShortcutExtensions.DOLocalMoveY(base.transform, LocalPosition.y + 2, 0.5f);
		Singleton<TimeMgr>.Instance.AddTask(1,false, delegate () {
			Singleton<PoolManager>.Instance.DisposeEntity(this);
        });
    }
}
