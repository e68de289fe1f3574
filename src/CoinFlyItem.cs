/*
 * Moves a coin sprite in two DOTween legs: first to StartPos in a fixed half second, then to
 * EndPos over a speed-scaled time that is staggered by Index. On arrival it hides the sprite,
 * triggers the main panel's coin-add effect, plays a sound and hands the index back to the caller.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class CoinFlyItem : MonoBehaviour
{
    private float ToEndTime;
    /// <summary>
    /// Per-index stagger: item N starts its second leg N × 0.02 s after the first leg ends.
    /// </summary>
    private float waitTime = 0.02f;//飞向目的的最大等待时间
    private const float BaseSpeed = 3.5f;
    private const float ToStartTime = 0.5f;

    public void Fly([CanBeNull] FlyItemData data, System.Action<int> callback)
    {
        // Flight time is distance / (Speed + 3.5); for example, points 7 units apart at Speed 0
        // give 2 s.
        ToEndTime = Vector2.Distance(data.StartPos, data.EndPos) / (data.Speed + BaseSpeed);
        gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(data.StartPos, ToStartTime));
        // Inserted at an absolute time rather than appended, so with Index 10 the second leg
        // starts at 0.5 + 10 × 0.02 = 0.7 s.
        sequence.Insert(ToStartTime + data.Index * waitTime, transform.DOMove(data.EndPos, ToEndTime).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Singleton<UIManager>.Instance.GetPanel<MainPanel>().PlayCoinAdd();
            callback?.Invoke(data.Index);
            Singleton<AudioMgr>.Instance.Play(PathConfig.FLYPROP, 0.5f);
        }));
    }

    /// <summary>
    /// Quadratic curve built by repeated linear interpolation: t = 0 yields p0, t = 1 yields p2,
    /// and p1 only pulls the path.
    /// </summary>
    private Vector3 Bezier(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {//二阶贝塞尔
        Vector3 p0p1 = (1 - t) * p0 + t * p1;
        Vector3 p1p2 = (1 - t) * p1 + t * p2;
        return (1 - t) * p0p1 + t * p1p2;
    }
}

public class FlyItemData
{
    public Vector3 StartPos;
    public Vector3 EndPos;
    public float Speed;
    public int Index;
    public FlyItemData(Vector3 startPos, Vector3 endPos, float speed, int index)
    {
        StartPos = startPos;
        EndPos = endPos;
        Speed = speed;
        Index = index;
    }
}
