/*
 * Drives the beginner tutorial overlay from GuideDataMgr's current step, choosing what to show by
 * step Id and the step's MaskPath, IsGuideUi and GuideType fields. Story steps show the story
 * image and wait for a full-screen click. Other steps either highlight a target through MaskPanel
 * and place a hand or arrow on it, or just show text when there is no target. Steps advance on
 * full-screen clicks or on dragon drag callbacks, and OnPlayGuide is subscribed to
 * OnChangeGuideNotify so that each step change redraws the panel. PreOpen and PreClose add and
 * remove the same five handlers.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// 新手引导面板
/// </summary>
public class GuidePanel : UIBasePanel
{
    [SerializeField]
    TextMeshProUGUI m_DragonName;//龙蛋名称
    [SerializeField]
    RectTransform m_Story_Image; //开头剧情
    [SerializeField]
    Transform m_GuideMask;//遮罩图
    [SerializeField]
    Transform m_GuideIconAnimParent;//图标动画
    [SerializeField]
    Transform m_StoryTran; //预制体挂点
    [SerializeField]
    Transform m_StoryArrowParent;//剧情剧情图示
    [SerializeField]
    Transform m_GuideBg;//引导背景
    [SerializeField]
    Transform m_GuideArrowParent;//引导图示
    [SerializeField]
    Transform m_GuideHandParent;//引导手
    [SerializeField]
    TextMeshProUGUI showText;//背景文本

    [SerializeField] UIButton m_FullScreenBtn;//点击全屏按钮

    //剧情动画预制体
    DragonActor m_DragonActor; //龙
    GameObject m_AnimPictureObj;//剧情图片动画
    GameObject m_GuideIconAnim;//图标动画
    GameObject m_GuideArrow;//引导箭头
    GameObject m_GuideHand;//引导手
    GameObject m_StoryArrow;//剧情动画剧情箭头

    /// <summary>
    /// Duration of each 1080-unit leftward slide of m_Story_Image on story-step clicks.
    /// </summary>
    float m_StoryAnimTime = 0.5f; //剧情动画播放时间
    float m_HandDragAnimTime = 1.5f; //手拖拽龙的动画时间
    float m_GuidePosMoveTime = 0.25f; //引导位置变化的时间

    Vector3 dragonDragEndPos;//龙拖拽的终点
    /// <summary>
    /// Recorded from the dropped dragon at step 18 and written back onto a dragon when
    /// DragonEntityToItem succeeds. If step 18 never recorded it, it stays Vector3.zero.
    /// </summary>
    Vector3 dragonPos; //龙点击的终点

    /// <summary>
    /// Dragons dropped during the guide. Those dropped outside step 18 get their colliders
    /// disabled, and a failed entity-to-item drag re-enables all of them. Nothing in this class
    /// removes entries.
    /// </summary>
    List<DragonEntity> m_DragonEntityList = new List<DragonEntity>();
    //============================初始化=============================
    public override void InitData(object objet)
    {

    }
    /// <summary>
    /// 初始化面板
    /// </summary>
    protected override void InitPanel()
    {
        // Clears an inherited flag. The guide handles its own masking through SetGuideMaskActive
        // and MaskPanel.
        m_Mask = false;
    }
    /// <summary>
    /// 打开面板之前创建
    /// </summary>
    protected override void PreOpen()
    {
        base.PreOpen();
        // The current step is drawn before any handler is attached, so the first step shown comes
        // from CurGuideStepData rather than from a change notification.
        OnPlayGuide(SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData);
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonItemToEntity += DragonItemToEntity;
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonEntityToItem += DragonEntityToItem;
        SingleDataMgr<GuideDataMgr>.Instance.OnChangeGuideNotify += OnPlayGuide;
        SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify += ClosePanel;
        // The dragon name takes two lookups: the InitConfigTable row keyed by PathConfig.DRAGONBAG
        // supplies Num, which is then used as the DragonsTable id.
        InitConfigTable table = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.DRAGONBAG);
        DragonsTable dragonTable = Singleton<TableManager>.Instance.GetTableById<DragonsTable>(table.Num);
        m_DragonName.text = dragonTable.Name;
        // The click listener stays registered while the panel is open. Whether it can fire is set
        // per step by activating or hiding the button's GameObject.
        UIEvent.AddListener(m_FullScreenBtn.gameObject, EventTriggerType.PointerClick, UpdateGuideStep);
    }
    /// <summary>
    /// 关闭面板之前
    /// </summary>
    protected override void PreClose()
    {
        // Each removal matches an addition in PreOpen. Leaving one out would let a closed panel
        // keep reacting to guide and drag events.
        base.PreClose();
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonItemToEntity -= DragonItemToEntity;
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonEntityToItem -= DragonEntityToItem;
        SingleDataMgr<GuideDataMgr>.Instance.OnChangeGuideNotify -= OnPlayGuide;
        SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify -= ClosePanel;
        UIEvent.RemoveListener(m_FullScreenBtn.gameObject, EventTriggerType.PointerClick, UpdateGuideStep);
    }
    //==============================播放指引功能==============================

    /// <summary>
    /// 播放指引步骤
    /// </summary>
    private void OnPlayGuide(GuideStepData stepData)
    {
        // Every step starts by idling all indicators and hiding their parents, so nothing from the
        // previous step is left on screen.
        PlayArrowAnim(GlobalEnum.UiAniState.Idle);//隐藏引导箭头
        PlayStoryArrowAnim(GlobalEnum.UiAniState.Idle);//隐藏剧情箭头
        PlayHandAnim(GlobalEnum.UiAniState.Idle, 1);//隐藏手指引导

        SetGuideMaskActive(true);//展示遮罩图
        m_Story_Image.gameObject.SetActive(false); //隐藏剧情图片
        m_StoryTran.gameObject.SetActive(false);
        m_StoryArrowParent.gameObject.SetActive(false);//隐藏剧情箭头
        m_FullScreenBtn.gameObject.SetActive(false); //关闭引导截图
        m_GuideHandParent.gameObject.SetActive(false); //关闭手指引导
        m_GuideArrowParent.gameObject.SetActive(false);//关闭箭头指引
        // The literal table text "null" means the step has no text and is shown as empty.
        showText.text = stepData.GuideInfo.Equals("null") ? "" : stepData.GuideInfo;
        // Stops any looping hand-drag tween from the previous step. DOKill(false) leaves the hand
        // where it is instead of jumping to the tween's end.
        m_GuideHandParent.DOKill(false);

        // Ids 1, 2, 28 and 29 are story steps: a looping story arrow, the story image and the
        // full-screen button, with no target highlighting.
        if (stepData.Id == 1 || stepData.Id == 2 || stepData.Id == 28 || stepData.Id == 29)
        {
            m_StoryArrowParent.gameObject.SetActive(true);
            PlayStoryArrowAnim(GlobalEnum.UiAniState.Click, 1);
            m_StoryTran.gameObject.SetActive(true);
            m_Story_Image.gameObject.SetActive(true); //显示剧情图片
            m_FullScreenBtn.gameObject.SetActive(true);//开启引导截图
        }
        else
        {
            PlayGuideAnim(GlobalEnum.UiAniState.Idle, 1);
            // An empty or literal "null" path means a text-only step, which advances on a click
            // anywhere.
            if (string.IsNullOrEmpty(stepData.MaskPath) || stepData.MaskPath.Equals("null"))
            {
                PlayTargetNullGuide(stepData);
                return;
            }
            // IsGuideUi selects the target kind: 1 is a UI element under UIRoot, 2 is an object
            // under BattleManager, and 3 calls an empty handler. Other values leave only the reset
            // state from above.
            switch (stepData.IsGuideUi)
            {
                case 1:
                    PlayUIGuide(stepData);
                    break;
                case 2:
                    Play2DGuide(stepData);
                    break;
                case 3:
                    Play3DGuide(stepData);
                    break;
                default:
                    break;
            }
        }
    }

    //目标为空指引
    void PlayTargetNullGuide(GuideStepData stepData)
    {
        // Hides MaskPanel and shows the panel's own m_GuideMask instead, then plays the arrow's
        // Click animation.
        m_FullScreenBtn.gameObject.SetActive(true);//开启引导截图
        SetGuideMaskActive(false);
        PlayArrowAnim(GlobalEnum.UiAniState.Click, 1);
    }
    /// <summary>
    /// Uguid指引类型
    /// </summary>
    void PlayUIGuide(GuideStepData stepData)
    {
        // The target is looked up 0.05 s later through TimeMgr. The closure keeps the stepData it
        // captured, even if the step changes in the meantime.
        Singleton<TimeMgr>.Instance.AddTask(0.05f, false, () =>
        {
            //遮罩图事件
            Transform targetTran = Singleton<UIManager>.Instance.transform.Find("UIRoot/" + stepData.MaskPath);
            RectTransform targetRectTrans = targetTran as RectTransform;

            // Step 17 waits another 0.5 s before masking, 0.55 s after the step starts in total.
            // The indicator switch below still runs at 0.05 s.
            if (stepData.Id == 17)
            {
                Singleton<TimeMgr>.Instance.AddTask(0.5f, false, () =>
                {
                    // The mask's canvas comes from an Image component on the target, so the target
                    // must carry one. The target rect and MaskType go in alongside it.
                    MaskEvent.GuideData tmp_mask = new MaskEvent.GuideData(Tools.GetComponent<Image>(targetRectTrans.gameObject).canvas, targetRectTrans, stepData.MaskType);
                    Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Mask(tmp_mask);
                });
            }
            else
            {
                MaskEvent.GuideData tmp_mask = new MaskEvent.GuideData(Tools.GetComponent<Image>(targetRectTrans.gameObject).canvas, targetRectTrans, stepData.MaskType);
                Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Mask(tmp_mask);
            }
            //引导指示
            switch (stepData.GuideType)
            {
                case 1:
                    break;
                case 2:
                    m_GuideHandParent.gameObject.SetActive(true);
                    m_GuideHandParent.position = targetTran.position;
                    PlayHandAnim(GlobalEnum.UiAniState.Click, 1);
                    break;
                case 3:
                    if (stepData.Id == 18 || stepData.Id == 19)
                    {
                        // The drag end is 5 world units above the target. For example, a target at
                        // (2, -1, 0) gives an end of (2, 4, 0); the Vector2 cast then drops z.
                        Vector3 dragEndPos = new Vector3(targetTran.position.x, targetTran.position.y + 5, targetTran.position.z);
                        HandDragAnim(targetTran, (Vector2)dragEndPos);
                    }
                    m_GuideHandParent.gameObject.SetActive(true);
                    m_GuideHandParent.position = targetTran.position;
                    PlayHandAnim(GlobalEnum.UiAniState.Idle);
                    break;
                case 4:
                    // Case 4 activates the target object itself before pointing the arrow at it.
                    targetTran.gameObject.SetActive(true);
                    m_GuideArrowParent.gameObject.SetActive(true);
                    m_FullScreenBtn.gameObject.SetActive(true);//开启引导截图
                    PlayArrowAnim(GlobalEnum.UiAniState.Click, 1);
                    break;
                default:
                    break;
            }
        });
    }

    void Play2DGuide(GuideStepData stepData)
    {
        // Battle-scene targets are found under BattleManager by MaskPath after 0.05 s. Step 21
        // masks the path's first child as a Spine skeleton and adds a drag hand to 5 units above
        // it. Other steps mask a SpriteRenderer. The indicator switch matches PlayUIGuide, except
        // that case 3 has no drag and case 4 does not activate the target.
        Singleton<TimeMgr>.Instance.AddTask(0.05f, false, () =>
        {
            Transform targetTran = null;
            MaskEvent.GuideData tmp_mask = null;
            //遮罩图事件
            if (stepData.Id == 21)
            {
                targetTran = Singleton<BattleManager>.Instance.transform.Find(stepData.MaskPath).GetChild(0);
                Vector2 endPos = new Vector2(targetTran.position.x, targetTran.position.y + 5);
                dragonDragEndPos = endPos;
                HandDragAnim(targetTran, endPos);
                tmp_mask = new MaskEvent.GuideData(targetTran.GetComponent<SkeletonAnimation>(), stepData.MaskType);
            }
            else
            {
                targetTran = Singleton<BattleManager>.Instance.transform.Find(stepData.MaskPath);
                tmp_mask = new MaskEvent.GuideData(targetTran.GetComponent<SpriteRenderer>(), stepData.MaskType);
            }

            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Mask(tmp_mask);
            //引导指示
            switch (stepData.GuideType)
            {
                case 1:
                    break;
                case 2:
                    m_GuideHandParent.gameObject.SetActive(true);
                    m_GuideHandParent.position = targetTran.position;
                    PlayHandAnim(GlobalEnum.UiAniState.Click, 1);
                    break;
                case 3:
                    m_GuideHandParent.gameObject.SetActive(true);
                    m_GuideHandParent.position = targetTran.position;
                    PlayHandAnim(GlobalEnum.UiAniState.Idle);
                    break;
                case 4:
                    m_GuideArrowParent.gameObject.SetActive(true);
                    m_FullScreenBtn.gameObject.SetActive(true);//开启引导截图
                    PlayArrowAnim(GlobalEnum.UiAniState.Click, 1);
                    break;
                default:
                    break;
            }
        });
    }

    void Play3DGuide(GuideStepData stepData = null)
    {

    }

    /// <summary>
    /// 引导内容位置变化
    /// </summary>
    /// <param name="endYPos"></param>
    public void GuideContentPos(float endYPos = 0)
    {
        // Slides the guide text background vertically to endYPos over 0.25 s. UpdateGuideStep
        // passes fixed heights (400, 175, -10, -200, -370), and a successful dragon drop returns
        // it to 0.
        m_GuideBg.GetComponent<RectTransform>().DOAnchorPosY(endYPos, m_GuidePosMoveTime).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// 拖拽手指引导
    /// </summary>
    /// <param name="_source"></param>
    /// <param name="_target"></param>
    public void HandDragAnim(Transform _source, Transform _target)
    {
        // Both world positions are projected to the screen with the UI camera, then into the local
        // space of this panel's first child. The hand's localPosition is set in that space, so it
        // lines up only when m_GuideHandParent's parent shares it.
        RectTransform parentRectTrans = transform.GetChild(0).GetComponent<RectTransform>();
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Singleton<UIManager>.Instance.GetCamera(), _source.position);
        Vector2 tempSPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, screenPos, Singleton<UIManager>.Instance.GetCamera(), out tempSPos);
        Vector2 endPos = RectTransformUtility.WorldToScreenPoint(Singleton<UIManager>.Instance.GetCamera(), _target.position);
        Vector2 tempEPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, endPos, Singleton<UIManager>.Instance.GetCamera(), out tempEPos);
        m_GuideHandParent.localPosition = tempSPos;
        // SetLoops(-1) replays the move from start to end indefinitely, until OnPlayGuide's DOKill
        // stops it.
        m_GuideHandParent.DOLocalMove(tempEPos, m_HandDragAnimTime).SetEase(Ease.OutCubic).SetLoops(-1);
    }

    /// <summary>
    /// 拖拽手指引导
    /// </summary>
    /// <param name="_source"></param>
    public void HandDragAnim(Transform _source, Vector2 _targetPos)
    {
        RectTransform parentRectTrans = transform.GetChild(0).GetComponent<RectTransform>();
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Singleton<UIManager>.Instance.GetCamera(), _source.position);
        Vector2 tempSPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, screenPos, Singleton<UIManager>.Instance.GetCamera(), out tempSPos);
        // The Vector2 end point becomes a world position at z = 0 before projection. Otherwise
        // this matches the Transform overload.
        Vector2 endPos = RectTransformUtility.WorldToScreenPoint(Singleton<UIManager>.Instance.GetCamera(), _targetPos);
        Vector2 tempEPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTrans, endPos, Singleton<UIManager>.Instance.GetCamera(), out tempEPos);
        m_GuideHandParent.localPosition = tempSPos;
        m_GuideHandParent.DOLocalMove(tempEPos, m_HandDragAnimTime).SetEase(Ease.OutCubic).SetLoops(-1);
    }

    /// <summary>
    /// 引导下一步
    /// </summary>
    /// <param name="data"></param>
    void UpdateGuideStep(PointerEventData data)
    {
        // m_AnimPictureObj is set only by PlayGuidePictureAnim, so this destroys that story
        // animation if it exists.
        if (m_AnimPictureObj)
        {
            Destroy(m_AnimPictureObj);//关闭剧情动画
        }
        // Steps 1, 2 and 28 report PlayOpeningAnimation and slide the story image 1080 to the left
        // per click, for example from anchored x 0 to -1080.
        if (SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 1 || SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 2 || SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 28)
        {
            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.PlayOpeningAnimation);
            m_Story_Image.DOAnchorPosX(m_Story_Image.anchoredPosition.x - 1080, m_StoryAnimTime).SetEase(Ease.InOutCirc);
        }
        if (SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 29)
        {
            // Step 29 closes this panel and then MaskPanel, opens EggbeaterPanel, and advances the
            // guide only once that panel has opened. The return skips the advance at the end of
            // this method.
            Close(null);
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close(() =>
            {
                Singleton<UIManager>.Instance.GetPanel<EggbeaterPanel>().Open(() =>
                {
                    SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
                });
            });
            return;
        }
        // Step 17 removes MainPanel's button events before advancing, and step 23 adds them back.
        switch (SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id)
        {
            case 17:
                GuideContentPos(400f);
                Singleton<UIManager>.Instance.GetPanel<MainPanel>().RemovePanelBtnEvent();
                break;
            case 20:
                GuideContentPos(400f);
                break;
            case 23:
                Singleton<UIManager>.Instance.GetPanel<MainPanel>().AddPanelBtnEvent();
                GuideContentPos(175f);
                break;
            case 24:
                GuideContentPos(-10f);
                break;
            case 25:
                GuideContentPos(-200f);
                break;
            case 26:
                GuideContentPos(-370f);
                break;
            default:
                break;
        }
        // Advancing here is what moves the guide off the current step. OnPlayGuide handles the
        // redraw through its OnChangeGuideNotify subscription.
        SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
    }

    /// <summary>
    /// 龙拖拽成功
    /// </summary>
    /// <param name="success">成功</param>
    /// <param name="actor">龙的数据</param>
    public void DragonItemToEntity(bool success, DragonActor actor)
    {
        // Only a successful drop from the bag into the scene is handled. A failed drop leaves the
        // step unchanged.
        if (success)
        {
            GuideContentPos();
            DragonEntity dEntity = Singleton<BattleManager>.Instance.GetEntityByGuid<DragonEntity>(actor.Guid) as DragonEntity;
            // At step 18 the drop position is saved so that DragonEntityToItem can put the dragon
            // back there. At any other step, the dropped dragon's BoxCollider2D is disabled so it
            // stops receiving 2D collider hits.
            if (SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 18)
            {
                dragonPos = dEntity.Position;
            }
            else
            {
                dEntity.GetComponent<BoxCollider2D>().enabled = false;
            }
            m_DragonEntityList.Add(dEntity);
            // After 1.25 s, if the player's guide state is still Running, the battle is resumed
            // and immediately paused again. The step itself advances at once, not after the delay.
            Singleton<TimeMgr>.Instance.AddTask(1.25f, false, () =>
            {
                if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
                {
                    Singleton<BattleManager>.Instance.ResumeAll();
                    Singleton<BattleManager>.Instance.PauseAll();
                }
            });
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }

    /// <summary>
    /// 龙从Entity转ItemInfo成功
    /// </summary>
    /// <param name="success"></param>
    /// <param name="actor"></param>
    public void DragonEntityToItem(bool success, DragonActor actor)
    {
        // A failed entity-to-item drag re-enables the colliders on every dragon in
        // m_DragonEntityList, advances the step and leaves the battle running. A success moves the
        // dragon to dragonPos and does the resume-then-pause pair.
        if (!success)
        {
            foreach (DragonEntity dEntity in m_DragonEntityList)
            {
                dEntity.GetComponent<BoxCollider2D>().enabled = true;
            }
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
            Singleton<BattleManager>.Instance.ResumeAll();
        }
        else
        {
            DragonEntity dEntity = Singleton<BattleManager>.Instance.GetEntityByGuid<DragonEntity>(actor.Guid) as DragonEntity;
            dEntity.Position = dragonPos;
            Singleton<BattleManager>.Instance.ResumeAll();
            Singleton<BattleManager>.Instance.PauseAll();
        }
    }

    public void ClosePanel()
    {
        // Handles the guide finishing by closing both this panel and MaskPanel.
        Close();
        Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
    }

    /// <summary>
    /// 播放剧情动画
    /// </summary>
    /// <param name="state"></param>
    void PlayGuidePictureAnim(string PicturePath, GlobalEnum.UiAniState state, int loop = 0, System.Action Callback = null)
    {
        m_AnimPictureObj = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(PicturePath, AssetType.Prefab);
        Tools.SetParent(m_AnimPictureObj.transform, m_StoryTran);
        // Being the first sibling makes the spawned animation draw behind the other children of
        // m_StoryTran. Callback runs when its Spine animation completes.
        m_AnimPictureObj.transform.SetAsFirstSibling();
        SkeletonGraphic skeletonGraphic = m_AnimPictureObj.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, () =>
        {
            Tools.Notify(Callback);
        });
    }

    /// <summary>
    /// 播放图标动画
    /// </summary>
    /// <param name="state"></param>
    void PlayGuideAnim(GlobalEnum.UiAniState state, int loop = 0)
    {
        // The icon prefab is loaded and parented once, on first use. Later calls only switch its
        // animation.
        if (m_GuideIconAnim == null)
        {
            m_GuideIconAnim = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/10100/10100", AssetType.Prefab);
            Tools.SetParent(m_GuideIconAnim.transform, m_GuideIconAnimParent);
            m_GuideIconAnim.transform.localScale = Vector3.one * 0.8f;
        }
        SkeletonGraphic skeletonGraphic = m_GuideIconAnim.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop);
    }

    /// <summary>
    /// 播放手指动画
    /// </summary>
    /// <param name="state"></param>
    void PlayHandAnim(GlobalEnum.UiAniState state, int loop = 0)
    {
        if (m_GuideHand == null)
        {
            // The hand sits under m_GuideHandParent, so moving or tweening that parent moves the
            // hand.
            m_GuideHand = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/Hand/Hand", AssetType.Prefab);
            Tools.SetParent(m_GuideHand.transform, m_GuideHandParent);
            m_GuideHand.transform.localScale = Vector3.one * 0.8f;
        }
        SkeletonGraphic skeletonGraphic = m_GuideHand.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop);
    }

    /// <summary>
    /// 引导箭头动画
    /// </summary>
    /// <param name="state"></param>
    void PlayArrowAnim(GlobalEnum.UiAniState state, int loop = 0)
    {
        if (m_GuideArrow == null)
        {
            m_GuideArrow = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/Arrow/Arrow", AssetType.Prefab);
            Tools.SetParent(m_GuideArrow.transform, m_GuideArrowParent);
            m_GuideArrow.transform.localScale = Vector3.one * 0.3f;
        }
        SkeletonGraphic skeletonGraphic = m_GuideArrow.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop);
    }

    /// <summary>
    /// 播放剧情箭头动画
    /// </summary>
    /// <param name="state"></param>
    void PlayStoryArrowAnim(GlobalEnum.UiAniState state, int loop = 0)
    {
        if (m_StoryArrow == null)
        {
            // Same prefab as the guide arrow, but a separate instance under a separate parent, so
            // the two arrows play states independently.
            m_StoryArrow = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/Arrow/Arrow", AssetType.Prefab);
            Tools.SetParent(m_StoryArrow.transform, m_StoryArrowParent);
            m_StoryArrow.transform.localScale = Vector3.one * 0.3f;
        }
        SkeletonGraphic skeletonGraphic = m_StoryArrow.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    void PlayAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        // Turning off raycastTarget keeps the Spine graphic from catching pointer events meant for
        // the highlighted target or the full-screen button.
        skeletonGraphic.raycastTarget = false;
        // The enum name is used as the Spine animation name on track 0, so the skeleton must
        // contain animations named exactly like the states. A loop value of 1 repeats and any
        // other value plays once. The Complete handler is attached to the new track entry; when
        // looping, it fires at the end of each loop.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1 ? true : false).Complete += (a) =>
        {
            Tools.Notify(callBack);
        };
    }

    private void SetGuideMaskActive(bool isShow)
    {
        // The two masks are exclusive: showing MaskPanel hides this panel's m_GuideMask, and
        // hiding it shows m_GuideMask.
        Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(isShow);
        m_GuideMask.gameObject.SetActive(!isShow);
    }
}
