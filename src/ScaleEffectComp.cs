#region Header
/**
 * 名称：缩放效果组件
 * 日期：2024.10.23
 * 描述：缩放特效完成
**/
#endregion
using UnityEngine;

public class ScaleEffectComp : MonoBehaviour
{
    private Transform target;
    private bool dirUp;//true为朝上，false为朝下
    private float scaleStandard;//缩放标准
    private float offset;
    //播放动画(目标点，上下)
    public void PlayAnim(Transform target, bool dirUp = true, float offset = 0)
    {
        this.target = target;
        this.dirUp = dirUp;
        // offset only takes effect through scaleStandard: offset 0 gives 0.2 / 2 = 0.1, so a
        // distance of 5 gives a y scale of 0.5.
        scaleStandard = 0.2f / (2 + offset);
        UpdateEffect();
    }
    public void Stop()
    {
        target = null;
    }
    /// <summary>
    /// Runs on the physics tick. After Stop, OnDisable or OnDestroy the target is cleared, and the
    /// scale stays at its last value.
    /// </summary>
    private void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }
        UpdateEffect();
    }
    //修改效果
    private void UpdateEffect()
    {
        float distance = Vector2.Distance(transform.position, target.position);
        int dir = dirUp ? 1 : -1;
        // Keeps x, sets y from the 2D distance to the target with dirUp choosing the sign, and
        // sets z to 0.
        transform.localScale = new Vector3(transform.localScale.x, distance * scaleStandard * dir, 0);
    }

    private void OnDestroy()
    {
        Stop();
    }
    private void OnDisable()
    {
        Stop();
    }
}
