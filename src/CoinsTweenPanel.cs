/*
 * Plays a coin-flight effect. InitData stores a TweenData with a start, a target and a duration,
 * and Open then starts one staggered move per image in Tweens from the start to the target. Awake
 * hides every image. Each image is shown when its timed task fires, is hidden again with a coin
 * sound when its move ends, and the panel closes itself when the last image arrives. InitData must
 * run before Open, otherwise no animation plays.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsTweenPanel : UIBasePanel
{
    [SerializeField]
    private List<Image> Tweens;
    private TweenData m_TweenData;

    public override void InitData(object objet)
    {
        // An argument that is not a TweenData gives null here, and Open then skips the animation.
        m_TweenData = objet as TweenData;
    }

    protected override void InitPanel()
    {
        m_Mask = false;
    }

    public override void Open(System.Action callBack = null)
    {
        base.Open(callBack);

        if (m_TweenData != null)
        {
            PlayAnim(m_TweenData.FromPos, m_TweenData.TargetPos, m_TweenData.Time);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < Tweens.Count; i++)
        {
            Tweens[i].gameObject.SetActive(false);
        }
    }

    #region 播放动画

    /// <summary>
    /// 播放动画,启动
    /// </summary>
    private void PlayAnim(Vector3 fromPos, Vector3 targetPos, float time = 2)
    {
        // Splitting the time keeps the whole effect within it. With time 2 and 4 images, interval
        // is 0.5, so image i starts at 0.5*i and moves for 0.5, and the last one lands at 2.
        float interval = time / Tweens.Count;
        for (int i = 0; i < Tweens.Count; i++)
        {
            Image cur = Tweens[i];
            // All closures share the for variable, so each iteration needs its own copy for the
            // last-image check to see that image's index.
            int index = i;
            // Each image is placed at the start while it is still hidden, so it appears there when
            // its task activates it.
            cur.transform.position = fromPos;

            Singleton<TimeMgr>.Instance.AddTask(interval * i, false, () =>
            {
                cur.gameObject.SetActive(true);
                cur.transform.DOMove(targetPos, interval).OnComplete(() =>
                {
                    cur.gameObject.SetActive(false);
                    Singleton<AudioMgr>.Instance.Play("Audios/gold4");
                    // Only the last-started image closes the panel. Starts are spaced by interval
                    // and each move lasts the same interval, so this image is also the last to
                    // finish.
                    if (index == Tweens.Count - 1)
                    {
                        Close();
                    }
                });
            }, false);
        }
    }

    private void PlayAnimSign(Vector3 fromPos, Vector3 targetPos, float time)
    {
    }

    #endregion

    /// <summary>
    /// 供开启CoinsTween界面使用的数据类
    /// </summary>
    public class TweenData
    {
        private Vector3 fromPos;
        private Vector3 targetPos;
        private float time;

        public Vector3 FromPos
        {
            get { return fromPos; }
        }

        public Vector3 TargetPos
        {
            get { return targetPos; }
        }

        public float Time
        {
            get { return time; }
        }

        public TweenData()
        {

        }

        /// <summary>
        /// All three values are fixed at construction. The parameterless constructor leaves both
        /// positions at zero and time at 0, which makes every interval 0.
        /// </summary>
        public TweenData(Vector3 fromPos, Vector3 targetPos, float time)
        {
            this.fromPos = fromPos;
            this.targetPos = targetPos;
            this.time = time;
        }
    }
}
