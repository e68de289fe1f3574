/*
 * Particle effect whose ParticleSystem, on this object or its first child, is played only through
 * PlayAnim. A non-looping play schedules a timer task for the system's duration that releases the
 * effect and then runs the callback. The task is kept so that a replay or Release can cancel it.
 * The transform and panel overloads set the render layer, and the panel overload can also set a
 * sorting layer and draws one order above the panel.
 */
using UnityEngine;

/// <summary>
/// 粒子特效实体类
/// </summary>
public class ParticleEffectEntity : EffectEntity
{
    #region 字段

    /// <summary>
    /// 粒子特效组件
    /// </summary>
    protected ParticleSystem m_ParticleSystem;

    protected Renderer m_Renderer;
    /// <summary>
    /// Hides the base sorting layer with a setter that writes the renderer's layer by enum name;
    /// with no renderer it does nothing.
    /// </summary>
    public GlobalEnum.EntityLayer SortingLayer
    {
        set
        {
            if (m_Renderer != null)
            {
                m_Renderer.sortingLayerID = UnityEngine.SortingLayer.NameToID(value.ToString());
            }
        }
    }
    /// <summary>
    /// 粒子特效Main模块
    /// </summary>
    protected ParticleSystem.MainModule m_MainModule;

    /// <summary>
    /// The pending release task of the last non-looping play, kept so it can be removed again.
    /// </summary>
    private System.Action m_ReleaseTask;

    #endregion

    #region 生命周期

    /// <summary>
    /// The base Init is not called, so the Effect sorting layer from EffectEntity.Init is not
    /// applied here.
    /// </summary>
    protected override void Init()
    {
        originalScale = 1f;
        m_ParticleSystem = GetComponent<ParticleSystem>();
        if (m_ParticleSystem == null)
        {
            m_ParticleSystem = transform.GetChild(0).GetComponent<ParticleSystem>();
        }

        if (m_ParticleSystem == null)
        {
            // Initialization fails loudly when neither this object nor its first child has a
            // particle system.
            throw new System.Exception("例子特效初始化失败！！！");
        }
        m_Renderer= m_ParticleSystem.GetComponent<Renderer>();
        m_MainModule = m_ParticleSystem.main;
        // Play-on-awake is turned off so that the system plays only through PlayAnim.
        m_MainModule.playOnAwake = false;
    }

    public override void InitEffect(string path, Transform parent, bool isChild = false, float yOffset = 0, int loop = 0,GlobalEnum.EntityLayer sortingLayer= GlobalEnum.EntityLayer.None)
    {
        base.InitEffect(path, parent, isChild, yOffset, loop,sortingLayer);
        Layer = GlobalEnum.Layer.Default;
    }

    public override void InitEffect(string path, UIBasePanel panel, bool isChild = false, float yOffset = 0, int loop = 0,GlobalEnum.EntityLayer sortingLayer = GlobalEnum.EntityLayer.None)
    {
        // The base ignores its sorting argument, so this override applies sortingLayer itself, and
        // only when it is not None.
        base.InitEffect(path, panel, isChild, yOffset, loop, GlobalEnum.EntityLayer.None);
        if (sortingLayer!= GlobalEnum.EntityLayer.None)
        {
            SortingLayer = sortingLayer;
        }
        Layer = GlobalEnum.Layer.UI2D;
        // One order above the panel makes the particles draw in front of it.
        m_Renderer.sortingOrder = panel.SortingOrder + 1;
    }

    protected override void Release()
    {
        base.Release();
        // Removing the pending task keeps an old timer from releasing this pooled effect after it
        // is reused.
        Singleton<TimeMgr>.Instance.RemoveTask(m_ReleaseTask);
    }
    #endregion

    #region 特效逻辑
    /// <summary>
    /// 播放动画
    /// </summary>
    public override void PlayAnim(System.Action callBack = null)
    {
        m_MainModule.loop = loop;
        // A replay cancels the previous release timer before scheduling a new one.
        Singleton<TimeMgr>.Instance.RemoveTask(m_ReleaseTask);
        m_ParticleSystem.Play();
        // Looping plays schedule no release, so callBack is not invoked for them.
        if (!m_MainModule.loop)
        {
            m_ReleaseTask = () =>
            {
                ReleaseEffect();
                Tools.Notify(callBack);
                
            };
            Singleton<TimeMgr>.Instance.AddTask(m_MainModule.duration, false, m_ReleaseTask);
        }
    }


    #endregion
}
