#region Header
	/**
	 * 名称：暴击数值物体
	 
	 * 日期：2024.12.3
	 * 描述：暴击数值物体
	**/
#endregion

using DG.Tweening;

public class NumberEntityCrit : NumberEntity
{
    public override void ShowNumber(int num) {
        base.ShowNumber(num);
		m_TextNumber.SetNumberText(num.ToString());
		// The number floats up 2 units over 0.5 s, and a TimeMgr task then hands the entity back
		// to PoolManager, so each shown number disposes of itself.
		ShortcutExtensions.DOLocalMoveY(base.transform,LocalPosition.y + 2, 0.5f);
		Singleton<TimeMgr>.Instance.AddTask(1,false,delegate () {
            Singleton<PoolManager>.Instance.DisposeEntity(this);
        });

    }
}
