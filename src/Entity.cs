/*
 * Base MonoBehaviour for pooled scene objects that ties a view to an Actor data object and to
 * optional sprite-sequence or Spine rendering. Awake or OnEnable runs Init to cache components.
 * InitData then parents and places the object and subscribes OnActorChange to the actor, which
 * routes each changed parameter to a virtual hook for subclasses. Dipose runs Release and tears
 * down Spine events, which clears the actor link, notify delegates and cached components and sets
 * init to false so the next OnEnable runs Init again. InitSpine must run before the Spine PlayAnim
 * or DressUp can act, because both read the SkeletonAnimation it finds.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

public class Entity : MonoBehaviour, ISpineAnim
{
    #region 事件区域

    /// <summary>
    /// Release sets this to null, so subscribers are dropped each time the entity is released.
    /// </summary>
    public Action<Entity> OnEntityDieNotify;
    /// <summary>
    /// NumberEntity subscribes here to mirror its parent's x scale; Release also clears it.
    /// </summary>
    public Action<Entity> OnTransformChangeNotify;
    /// <summary>
    /// The LocalScale setter invokes this with the new x scale; Release clears it.
    /// </summary>
    public Action<float> OnDirectChangeNotify;
    #endregion

    #region 组件

    protected SequenceFrames m_SequenceFrames;

    protected SpriteRenderer m_SpriteRenderer;

    private Actor m_Actor;

    /// <summary>
    /// Captured at the end of InitData, after the scale has been reset to originalScale.
    /// </summary>
    private Vector3 m_StartLocalScale;
    #endregion

    #region 参数

    /// <summary>
    /// Uniform factor applied to Vector3.one on every OnEnable and InitData; with 1 the scale
    /// resets to (1, 1, 1).
    /// </summary>
    protected float originalScale = 1f;

    private int m_Guid;

    protected string m_Path;

    /// <summary>
    /// InitData sets this from the actor's path; DestroyPath falls back to m_Path when it is null.
    /// </summary>
    protected string m_DestroyPath;

    /// <summary>
    /// Captured by Init. On first creation Awake runs before OnEnable, so it holds the prefab's
    /// scale. After a Release the next OnEnable resets the scale before running Init again, so it
    /// holds Vector3.one * originalScale.
    /// </summary>
    private Vector3 m_OriginalLocalScale;

    protected SortingGroup m_SortingGroup;
    protected Vector3 m_TopAnchor;

    /// <summary>
    /// True once Init has cached components; Release clears it so that OnEnable knows to run Init
    /// again.
    /// </summary>
    private bool init;

    private bool released;

    protected bool initData;

    #endregion

    #region 属性

    protected Actor BaseActor
    {
        set => m_Actor = value;

        get => m_Actor;
    }

    public Vector3 StartLocalScale
    {
        get => m_StartLocalScale;
        private set => m_StartLocalScale = value;
    }

    public int Guid
    {
        get => m_Guid;
        protected set => m_Guid = value;
    }

    public int Id
    {
        // Reads through to the actor, so an actor must already be bound by InitData.
        get => BaseActor.Id;
    }

    public string Path
    {
        get
        {
            // Uses the bound actor's path first and falls back to m_Path only when no actor is
            // set.
            if (BaseActor != null)
            {
                return BaseActor.Path;
            }

            return m_Path;
        }
    }

    public string DestroyPath
    {
        get { return m_DestroyPath ?? m_Path; }
    }

    public Vector3 LocalPosition
    {
        get { return this.transform.localPosition; }
        set { this.transform.localPosition = value; }
    }

    public Vector3 Position
    {
        get { return this.transform.position; }
        // Z is set equal to y, so setting (2, 5, 0) stores (2, 5, 5) and objects lower on screen
        // get a smaller z.
        set { this.transform.position = new Vector3(value.x, value.y, value.y); }
    }

    public Vector3 LocalRotation
    {
        get { return this.transform.localEulerAngles; }
        set { this.transform.localEulerAngles = value; }
    }

    public Vector3 LocalScale
    {
        get { return this.transform.localScale; }
        set
        {
            this.transform.localScale = value;
            // The notify carries the x scale read back from the transform after the assignment.
            Tools.Notify(OnDirectChangeNotify, this.transform.localScale.x);
        }
    }

    public Vector3 OriginalLocalScale
    {
        get { return m_OriginalLocalScale; }
    }

    public bool Active
    {
        set { this.gameObject.SetActive(value); }
        get { return this.gameObject.activeSelf; }
    }

    public Transform Parent
    {
        set { this.transform.SetParent(value); }
    }

    /// <summary>
    /// 渲染层级
    /// </summary>
    public int SortingLayer
    {
        set
        {
            if (m_SpriteRenderer == null)
            {
                Tools.Debug(GlobalEnum.DebugColor.Red, "该资源没有SpriteRenderer 组件:" + Path);
            }
            else
            {
                m_SpriteRenderer.sortingLayerID = value;
            }

            // InitSpine looks up the sorting group only when a Spine MeshRenderer exists, so the
            // same condition guards its use here.
            if (SpineMeshRenderer != null)
            {
                m_SortingGroup.sortingLayerID = value;
            }
        }
    }

    /// <summary>
    /// 层级中的优先级
    /// </summary>
    public int OrderInlayer
    {
        set
        {
            if (m_SpriteRenderer == null)
            {
                Tools.Debug(GlobalEnum.DebugColor.Red, "该资源没有SpriteRenderer 组件:" + Path);
            }
            else
            {
                m_SpriteRenderer.sortingOrder = value;
            }

            if (SpineMeshRenderer != null)
            {
                m_SortingGroup.sortingOrder = value;
            }
        }
    }

    public GlobalEnum.Layer Layer
    {
        set
        {
            // The layer is looked up by the enum's name and applied to this object and its direct
            // children only; grandchildren keep their layer.
            this.gameObject.layer = LayerMask.NameToLayer(value.ToString());
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer(value.ToString());
            }
        }
    }

    public Vector3 TopAnchor => m_TopAnchor;

    //是否已经释放
    public bool Released
    {
        get { return released; }
    }

    #endregion

    #region 生命周期

    protected virtual void Init()
    {
        // Either component may be missing; PlayAnim and the sorting setters check for null before
        // using them.
        m_SequenceFrames = this.GetComponent<SequenceFrames>();
        m_SpriteRenderer = this.GetComponent<SpriteRenderer>();
        Active = true;
        init = true;
        released = false;
        m_OriginalLocalScale = LocalScale;
    }

    protected void Awake()
    {
        Init();
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnEnable()
    {
        // The scale is reset before the init check, so a reused object starts from Vector3.one *
        // originalScale. This also raises OnDirectChangeNotify, which Release has cleared on
        // reuse.
        LocalScale = UnityEngine.Vector3.one * originalScale;
       
        if (!init)
        {
            Init();
        }

        released = false;
    }


  
    #endregion

    #region 对象池接口

    /// <summary>
    /// The released flag makes repeat calls a no-op until OnEnable clears it again.
    /// </summary>
    public void Dipose()
    {
        if (!released)
        {
            Release();
            // Runs after Release. When a SkeletonAnimation was found, it clears tracks, resets the
            // pose and unsubscribes OnTriggerEvent.
            UnRegisterSpineEvents();
        }
    }

    /// <summary>
    /// 被回收
    /// </summary>
    protected virtual void Release()
    {
        // The handler is unsubscribed before the reference is dropped, so the actor no longer
        // calls back into a pooled entity.
        if (BaseActor != null)
        {
            BaseActor.OnActorChangeNotify -= this.OnActorChange;
            BaseActor = null;
        }

        // With init false the next OnEnable runs Init again, which fetches the components cleared
        // below.
        init = false;
        released = true;
        initData = false;
        OnEntityDieNotify = null;
        OnTransformChangeNotify = null;
        OnDirectChangeNotify = null;
        m_SequenceFrames = null;
        m_SpriteRenderer = null;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="actor"></param>
    public virtual void InitData(Actor actor, Transform parent, Vector3 position)
    {
        initData = true;
        // The parent is set before LocalPosition, so the position is taken in the new parent's
        // space.
        Parent = parent;
        LocalPosition = position;
        // An actor that is still bound means InitData ran twice without a Release. It is unhooked
        // first so OnActorChange is not subscribed twice, and an error line is logged.
        if (BaseActor != null)
        {
            BaseActor.OnActorChangeNotify -= this.OnActorChange;
            BaseActor = null;
            Tools.Debug(GlobalEnum.DebugColor.Red, "InitData changed!!!");
        }

        BaseActor = actor;

        if (BaseActor != null)
        {
            BaseActor.OnActorChangeNotify += this.OnActorChange;

            // The path and Guid are copied only when an actor is given; with null the earlier
            // values remain.
            m_DestroyPath = BaseActor.Path;
            Guid = BaseActor.Guid;
        }

        Active = true;
        // The scale is reset and then recorded as StartLocalScale.
        LocalScale = UnityEngine.Vector3.one * originalScale;
        StartLocalScale = LocalScale;
    }

    /// <summary>
    /// 当有某一个属性被修改后回调
    /// </summary>
    /// <param name="paramsType"></param>
    protected void OnActorChange(Actor actor, GlobalEnum.ParamsType paramsType)
    {
        // Parameter types that are not listed are ignored; each listed type goes to an empty
        // virtual hook that subclasses override.
        switch (paramsType)
        {
            case GlobalEnum.ParamsType.Hp:
                OnActorHpChange(actor);
                break;
            case GlobalEnum.ParamsType.Level:
                OnActorLevelChange(actor);
                break;
            case GlobalEnum.ParamsType.GridIndex:
                OnActorGridIndexChange(actor);
                break;
            case GlobalEnum.ParamsType.Atk:
                OnActorAtkChange(actor);
                break;
            case GlobalEnum.ParamsType.Crit:
                OnActorCritChange(actor);
                break;
            case GlobalEnum.ParamsType.Speed:
                OnActorSpeedChange(actor);
                break;
            case GlobalEnum.ParamsType.InBag:
                OnActorInBagChange(actor);
                break;
            case GlobalEnum.ParamsType.MoveToSlot:
                OnActorMoveToSlotChange(actor);
                break;
        }
    }

    protected virtual void OnActorHpChange(Actor actor)
    {
    }

    protected virtual void OnActorLevelChange(Actor actor)
    {
    }

    protected virtual void OnActorGridIndexChange(Actor actor)
    {
    }

    protected virtual void OnActorAtkChange(Actor actor)
    {
    }

    protected virtual void OnActorCritChange(Actor actor)
    {
    }

    protected virtual void OnActorSpeedChange(Actor actor)
    {
    }

    protected virtual void OnActorInBagChange(Actor actor)
    {
    }

    protected virtual void OnActorMoveToSlotChange(Actor actor)
    {
    }

    #endregion

    #region 序列帧动画

    protected virtual void PlayAnim(float speed = 30, bool isCircle = true, Action callBack = null)
    {
        // Does nothing when the object has no SequenceFrames; the third argument is passed as
        // false.
        m_SequenceFrames?.PlayAnim(speed, isCircle, false, callBack);
    }



    protected virtual void StopAnim()
    {
        m_SequenceFrames?.StopAnim();
    }

    #endregion

    #region Spine

    public SkeletonAnimation SpineAnimation { get; protected set; }
    public List<EventData> SpineEventDatas { get; protected set; }
    protected MeshRenderer SpineMeshRenderer;
    public Action<GlobalEnum.SpineEvent> SpineEventCallBack { get; protected set; }
    /// <summary>
    /// When true, every Spine PlayAnim queues a looping Idle after the requested clip, and
    /// InitSpine starts Idle at once.
    /// </summary>
    public bool KeepIdle { get; private set; }

    public void InitSpine(bool keepIdle = false)
    {
        SpineEventDatas = new List<global::Spine.EventData>();
        KeepIdle = keepIdle;

        // Looks for both components on this object first; if either is missing, both are taken
        // from the first child, and an exception is thrown if the pair is still incomplete.
        SpineAnimation = this.GetComponent<SkeletonAnimation>();
        SpineMeshRenderer = this.GetComponent<MeshRenderer>();
        if (this.SpineAnimation == null || this.SpineMeshRenderer == null)
        {
            var child = this.transform.GetChild(0);
            if (child == null)
            {
                throw new Exception("GrassEntity SkeletonAnimation 初始化失败");
            }

            SpineAnimation = child.GetComponent<SkeletonAnimation>();
            SpineMeshRenderer = child.GetComponent<MeshRenderer>();
        }

        if (SpineMeshRenderer != null)
        {
            // This SortingGroup is the one that SortingLayer and OrderInlayer write to.
            m_SortingGroup = Tools.GetComponent<SortingGroup>(this.gameObject);
        }

        if (this.SpineAnimation == null || this.SpineMeshRenderer == null)
        {
            throw new Exception("GrassEntity SkeletonAnimation 初始化失败");
        }

        if (KeepIdle)
        {
            PlayAnim(GlobalEnum.AniState.Idle);
        }

        // The material is kept for DressUp, which clones attachments against it.
        spineMat = SpineMeshRenderer.material;

        Bone topAnchor = GetBone(GlobalEnum.SpineBoneName.TopAnchor);

        // Bone world coordinates with z copied from y, following the Position convention; the
        // value is zero when the skeleton has no such bone.
        m_TopAnchor = topAnchor == null ? Vector3.zero : new Vector3(topAnchor.WorldX, topAnchor.WorldY, topAnchor.WorldY);
    }

    private void RegisterSpineEvents(Action<GlobalEnum.SpineEvent> spineEvent)
    {
        // The Spine event handler and callback are attached only when at least one event name
        // resolved in PlayAnim, so with none the callback is never called.
        if (SpineEventDatas != null && SpineEventDatas.Count > 0)
        {
            SpineAnimation.AnimationState.Event += OnTriggerEvent;
            SpineEventCallBack += spineEvent;
        }
    }

    private void UnRegisterSpineEvents()
    {
        if (SpineAnimation)
        {
            // Clearing tracks and resetting the pose lets the next PlayAnim start from a clean
            // skeleton; the callback is dropped together with the handler.
            SpineAnimation.AnimationState.ClearTracks();
            SpineAnimation.Skeleton.SetToSetupPose();
            SpineEventCallBack = null;
            SpineAnimation.AnimationState.Event -= OnTriggerEvent;
        }
    }

    /// <summary>
    /// 播放spine 动画
    /// </summary>
    /// <param name="state"></param>
    /// <param name="loop">如果小于等于零播放一次 否则循环 循环播放完一次后回调finish</param>
    /// <param name="finish"></param>
    /// <param name="eventCallBack"></param>
    /// <param name="spineEventName"></param>
    public void PlayAnim(GlobalEnum.AniState state, int loop = 0, Action finish = null, Action<GlobalEnum.SpineEvent> eventCallBack = null,
        params GlobalEnum.SpineEvent[] spineEventNames)
    {
        try
        {
            // Handlers from the previous call are removed first, so OnTriggerEvent is attached at
            // most once at a time.
            UnRegisterSpineEvents();

            SpineEventDatas.Clear();

            // Each requested enum name is looked up as an event in the skeleton data; names the
            // skeleton lacks are logged and skipped.
            for (int i = 0; i < spineEventNames.Length; i++)
            {
                var eventData = SpineAnimation.Skeleton.Data.FindEvent(spineEventNames[i].ToString());
                if (eventData != null)
                {
                    SpineEventDatas.Add(eventData);
                }
                else
                {
                    Debug.LogError(SpineAnimation.name + " 找不到spine中的event:" + spineEventNames[i]);
                }
            }

            RegisterSpineEvents(eventCallBack);

            SpineAnimation.Skeleton.SetToSetupPose();

            // KeepIdle takes priority over loop. The clip plays once, finish runs on its
            // completion, and a looping Idle is queued right after with no delay.
            if (KeepIdle)
            {
                TrackEntry entry = SpineAnimation.AnimationState.SetAnimation(0, state.ToString(), false);
                entry.Complete += a => { Tools.Notify(finish); };
                SpineAnimation.AnimationState.AddAnimation(0, GlobalEnum.AniState.Idle.ToString(), true, 0.0f);
                // A TrackTime of 0 starts the clip from its first frame.
                entry.TrackTime = 0;
            }
            else if (loop > 0)
            {
                // With loop above zero the clip loops and finish is called as each loop completes.
                TrackEntry entry = SpineAnimation.AnimationState.SetAnimation(0, state.ToString(), true);
                entry.Complete += a => { Tools.Notify(finish); };
                entry.TrackTime = 0;
            }
            else
            {
                // A loop of zero or less plays the clip once, and finish runs when it completes.
                TrackEntry entry = SpineAnimation.AnimationState.SetAnimation(0, state.ToString(), false);
                entry.Complete += a => { Tools.Notify(finish); };
                entry.TrackTime = 0;
            }
        }
        catch (Exception e)
        {
            // Any exception is logged and not rethrown, for example when InitSpine has not run and
            // SpineEventDatas is null.
            Debug.LogError("spine 动画异常:" + e);
        }
    }

    public void OnTriggerEvent(TrackEntry trackentry, global::Spine.Event e)
    {
        // Matches events by EventData reference and converts the event name back to the enum. An
        // event named twice in PlayAnim appears twice in the list, so it notifies twice.
        for (int i = 0; i < SpineEventDatas.Count; i++)
        {
            var eventData = SpineEventDatas[i];
            if (e.Data == eventData)
            {
                if (Enum.TryParse(eventData.Name, out GlobalEnum.SpineEvent spineEvent))
                {
                    Tools.Notify(SpineEventCallBack, spineEvent);
                }
            }
        }
    }

    public void DressUp(List<Sprite> newSprites)
    {
        Apply(newSprites);
    }

    /// <summary>
    /// 需要传入一个预制体的path，播放特效
    /// </summary>
    /// <returns></returns>
    public SpineEffectEntity LoadPlaySpineEntity(int id, bool isFollow = false)
    {
        // Returns null when no table row has this id. Otherwise a pooled SpineEffectEntity for the
        // row's Path is initialised, with this entity as its follow target only when isFollow is
        // true.
        EffectTable effectTable = Singleton<TableManager>.Instance.GetTableById<EffectTable>(id);
        if (effectTable != null)
        {
            var entity = Singleton<PoolManager>.Instance.GetEntity<SpineEffectEntity>(effectTable.Path);
            if (isFollow)
            {
                entity.InitData(effectTable.Path, this);
            }
            else
            {
                entity.InitData(effectTable.Path, null);
            }

            return entity;
        }

        return null;
    }

    protected Skin newSkin;
    protected Skin collectedSkin;
    protected Material spineMat;
    private Material runtimeMaterial;
    private Texture2D runtimeAtlas;

    /// <summary>
    /// Clears the current skeleton skin and rebuilds it in a repacked atlas, atlas-mapping each attachment as needed.
    /// Also sets and binds <see cref="newSkin"/> with the new remapped attachments.</summary>
    private void Apply(List<Sprite> newSprites)
    {
        var skeleton = SpineAnimation.Skeleton;
        // newSkin is created once and then reused, so attachments replaced by earlier DressUp
        // calls stay in it.
        newSkin ??= new Skin("newSkin");
        var defaultSkin = skeleton.Data.FindSkin("default");

        for (int i = 0; i < newSprites.Count; i++)
        {
            var curSprite = newSprites[i];
            // The sprite's name serves as both the slot name and the attachment name in the
            // default skin; a sprite with no match is logged and skipped.
            var slotIndex = skeleton.FindSlotIndex(curSprite.name);
            var att = defaultSkin.GetAttachment(slotIndex, curSprite.name);
            if (att == null)
            {
                Debug.Log("  Slot  -->curSprite.name not find:" + curSprite.name);
                continue;
            }

            // The clone is remapped onto the sprite using the material saved in InitSpine.
            Attachment newAtt = AttachmentCloneExtensions.GetRemappedClone(att, curSprite, spineMat);
            newSkin.SetAttachment(slotIndex, curSprite.name, newAtt);
        }

        skeleton.SetSkin(newSkin);
        OptimizeSkin();
    }


    private void OptimizeSkin()
    {
        // Mix-and-match Skins add all attachments to the skeleton skin.
        // In most cases you don't need them all. In those cases, you may want to optimize the skin to contain only what's currently needed.
        // Potential benefits for doing this:
        // 1) Faster render speed via less draw calls
        // 2) Smaller size, and re-packed, if your atlas has white space

        // Collect attachments
        collectedSkin ??= new Skin("Collected skin");
        // The shared skin is emptied first. Default attachments are then added, followed by
        // newSkin's, which overwrite entries with the same slot and name.
        collectedSkin.Clear();
        collectedSkin.AddAttachments(SpineAnimation.Skeleton.Data.FindSkin("default"));
        collectedSkin.AddAttachments(newSkin);

        // Re-pack the optimized skin. The last repack's material and texture are made at run time
        // and nothing else holds them, so they are destroyed before new ones replace them.
        if (runtimeMaterial) Destroy(runtimeMaterial);
        if (runtimeAtlas) Destroy(runtimeAtlas);
        var repackedSkin = collectedSkin.GetRepackedSkin("Repacked skin", SpineAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial,
            out runtimeMaterial, out runtimeAtlas);
        // collectedSkin is emptied again once the repacked skin has been built from it.
        collectedSkin.Clear();

        SpineAnimation.Skeleton.Skin = repackedSkin;

        // Update visible Attachments
        RefreshSkeletonAttachments();
    }

    /// <summary>Restores the skeleton slots to Setup Pose, then applies the current animation state.</summary>
    private void RefreshSkeletonAttachments()
    {
        SpineAnimation.Skeleton.SetSlotsToSetupPose();
        // Applying the animation state again after the setup pose restores the attachments that
        // the current animation keys.
        SpineAnimation.AnimationState.Apply(SpineAnimation.Skeleton);
    }


    public Bone GetBone(GlobalEnum.SpineBoneName name)
    {
        // The enum's name is used as the bone name; the result is null without a SpineAnimation or
        // when the bone does not exist.
        return SpineAnimation == null ? null : SpineAnimation.skeleton.FindBone(name.ToString());
    }

    #endregion
}
