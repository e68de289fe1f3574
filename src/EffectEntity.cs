/*
 * Effects attached to an owner entity, a transform or a UI panel. Each InitEffect overload stores
 * the path and loop flag and places the effect either as a child at a vertical offset or under the
 * battle effect root at the holder's world position. Only the entity overload subscribes to a
 * monster holder's transform changes so the effect follows it. ReleaseEffect and Release
 * unsubscribe, and ReleaseEffect returns the effect to the pool after playback.
 */
using UnityEngine;

public class EffectEntity : NoActorEntity
{
    #region 字段

    /// <summary>
    /// 特效路径
    /// </summary>
    public string Path
    {
        get { return m_Path; }
        set { m_Path = value; }
    }

    /// <summary>
    /// 特效持有者
    /// </summary>
    protected Entity target;

    /// <summary>
    /// 特效是否循环播放
    /// </summary>
    protected bool loop;


    #endregion

    #region 生命周期

    protected override void Init()
    {
        base.Init();
        // Effects keep a base scale of 1 and draw in the Effect sorting layer.
        originalScale = 1f;
        SortingLayer = UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.Effect.ToString());
    }

    protected override void Release()
    {
        // A monster holder stops moving this effect, however it was released.
        MonsterEntity monsterEntity = target as MonsterEntity;
        if (monsterEntity != null)
        {
            monsterEntity.OnTransformChangeNotify -= OnOnTransformChange;
        }
        target = null;
        base.Release();
    }

    /// <summary>
    /// Moves the effect to the holder's world position each time the holder reports a transform
    /// change.
    /// </summary>
    protected void OnOnTransformChange(Entity target)
    {
        Position = target.Position;
    }

    #endregion

    #region 特效逻辑

    /// <summary>
    /// 初始化特效
    /// </summary>
    /// <param name="path">特效路径</param>
    /// <param name="target">特效持有者</param>
    /// <param name="isChild">是否为目标的子物体</param>
    public virtual void InitEffect(string path, Entity target, bool isChild = false, float yOffset = 0.0f, int loop = 0)
    {
        this.target = target;
        Path = path;
        // Any positive loop count turns looping on; zero or a negative count plays once.
        this.loop = loop > 0;
        Parent = isChild ? target.transform : Singleton<BattleManager>.Instance.EffectRoot;
        // When the effect is not a child, the holder's world position becomes the local position
        // under the effect root.
        LocalPosition = isChild ? new Vector3(0, yOffset, 0) : this.target.Position;
        LocalRotation = Vector3.zero;

        MonsterEntity monsterEntity = this.target as MonsterEntity;
        if (monsterEntity != null)
        {
            monsterEntity.OnTransformChangeNotify += OnOnTransformChange;
        }
    }

    public virtual void InitEffect(string path, Transform parent, bool isChild = false, float yOffset = 0.0f, int loop = 0, GlobalEnum.EntityLayer sortingLayer = GlobalEnum.EntityLayer.None)
    {
        Path = path;
        this.loop = loop > 0;
        Parent = isChild ? parent : Singleton<BattleManager>.Instance.EffectRoot;
        LocalPosition = isChild ? new Vector3(0, yOffset, 0) : parent.position;
        LocalRotation = Vector3.zero;
    }

    public virtual void InitEffect(string path, UIBasePanel panel, bool isChild = false, float yOffset = 0.0f, int loop = 0, GlobalEnum.EntityLayer sortingLayer = GlobalEnum.EntityLayer.None)
    {
        Path = path;
        this.loop = loop > 0;
        Parent = isChild ? panel.transform : Singleton<BattleManager>.Instance.EffectRoot;
        LocalPosition = isChild ? new Vector3(0, yOffset, 0) : panel.transform.position;
        LocalRotation = Vector3.zero;
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public virtual void PlayAnim(System.Action callBack = null)
    {
        // Without sequence frames, nothing plays and callBack is not invoked.
        if (m_SequenceFrames == null)
        {
            return;
        }
        // The effect releases itself before the caller's callback runs.
        m_SequenceFrames.PlayAnim(30.0f, loop, true,()=> {
            ReleaseEffect();
            Tools.Notify(callBack);
        });
    }
    

    /// <summary>
    /// 释放特效
    /// </summary>
    protected virtual void ReleaseEffect()
    {
        // The target is cleared so that a pooled effect keeps no reference to its holder.
        if (target != null)
        {
            MonsterEntity monsterEntity = target as MonsterEntity;
            if (monsterEntity != null)
            {
                monsterEntity.OnTransformChangeNotify -= OnOnTransformChange;
            }

            target = null;
        }

        Singleton<PoolManager>.Instance.DisposeEntity(this);
    }

    #endregion
}
