/*
 * Shows the dragon just hatched from an egg, reading its name, levels, ownership and spine prefab
 * paths from the EggToDragonDataMgr singleton, and offers close, level-up and ad re-roll buttons.
 * PreOpen refreshes the view and registers the three click handlers, and PreClose removes them.
 * RefreshPanel loads and plays the dragon spine and an optional highlight spine, then picks which
 * buttons show, using a fixed layout while the player's guide state is Running. Closing adds the
 * dragon to the bag, destroys the loaded spines, closes this panel and EggToDragonPanel, and opens
 * the experience panel. A successful ad re-roll destroys the spines and closes only this panel.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 获得杆子龙
/// </summary>
public class GetPoleDragonPanel : CenterScaleOpenPanel, INoviceGuide
{
    [SerializeField]
    private TextMeshProUGUI m_DragonName;

    [SerializeField]
    private Transform m_BestSpineParent;

    [SerializeField]
    private Transform m_UpLevelSpineParent;

    [SerializeField]
    private Transform m_DragonSpineParent;

    /// <summary>
    /// Scaled up and back by UpDragonLevel to pulse the level display; its scale is reset to one
    /// before each run.
    /// </summary>
    [SerializeField]
    private Transform m_TitleIcon;

    /// <summary>
    /// Slid from y 270 down to y 37 as the last step of the level-up sequence.
    /// </summary>
    [SerializeField]
    private Transform m_TitleIconChild;

    [SerializeField]
    private TextMeshProUGUI m_HasText;

    [SerializeField]
    private TextMeshProUGUI m_LevelText;

    [SerializeField]
    private TextMeshProUGUI m_LevelUpText;//升级文本

    [SerializeField]
    private UIButton m_OkBtn;

    [SerializeField]
    private UIButton m_UpBtn;

    [SerializeField]
    private UIButton m_AdAgainBtn;

    /// <summary>
    /// Loaded lazily by PlayDragonAnim from DollPath and destroyed on close or ad re-roll, so the
    /// next open loads the current dragon's prefab.
    /// </summary>
    private GameObject m_DragonSpine;//龙皮肤

    private GameObject m_DragonBestSpine;//龙好看的特效

    /// <summary>
    /// Loaded once from a fixed path and never destroyed here, so later level-ups reuse the same
    /// instance.
    /// </summary>
    private GameObject m_DragonUpLevelSpine;//升级特效

    protected override void InitPanel()
    {
        base.InitPanel();
        m_Mask = false;

    }

    protected override void PreOpen()
    {
        base.PreOpen();
        // The tutorial-only ActiveEvent(true) here is paired with ActiveEvent(false) in PreClose,
        // under the same guide-state check.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {//引导
            Singleton<UIManager>.Instance.ActiveEvent(true);
        }
        //刷新界面
        RefreshPanel();
        // Handlers are added on every open and removed in PreClose with the same method groups, so
        // reopening does not stack them.
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_UpBtn.gameObject, EventTriggerType.PointerClick, UpDragonLevel);
        UIEvent.AddListener(m_AdAgainBtn.gameObject, EventTriggerType.PointerClick, AdChangeDragon);

    }
    protected override void PreClose()
    {
        base.PreClose();
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {//引导
            Singleton<UIManager>.Instance.ActiveEvent(false);
        }
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_UpBtn.gameObject, EventTriggerType.PointerClick, UpDragonLevel);
        UIEvent.RemoveListener(m_AdAgainBtn.gameObject, EventTriggerType.PointerClick, AdChangeDragon);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>

    private void RefreshPanel()
    {
        //是否引导
        PlayGuidePanel();
        // Moves the guide content; it has an effect only while the guide is running.
        ChangeGuideContentPos(-650);
        // An empty string hides the owned label when the bag does not hold this dragon yet.
        m_HasText.text = SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon ? "已拥有" : "";
        // The current level is shown now; the next level is kept in the hidden text until
        // UpDragonLevel copies it over.
        m_LevelText.text = SingleDataMgr<EggToDragonDataMgr>.Instance.DragonCurLevel.ToString();
        m_LevelUpText.text= SingleDataMgr<EggToDragonDataMgr>.Instance.DragonNextLevel.ToString();
        // A name ending in "(极)" has that suffix stacked on its own lines, so "X(极)" becomes "X",
        // "·", "极" on three lines; other names show unchanged.
        m_DragonName.text = SingleDataMgr<EggToDragonDataMgr>.Instance.DragonName.EndsWith("(极)") ? SingleDataMgr<EggToDragonDataMgr>.Instance.DragonName.Replace("(极)", "\n·\n极") : SingleDataMgr<EggToDragonDataMgr>.Instance.DragonName;
        // Paths are compared with the text "null", not a null reference; that text means there is
        // no asset, so no spine is loaded.
        if (!SingleDataMgr<EggToDragonDataMgr>.Instance.DollPath.Equals("null"))
        {
            PlayDragonAnim(GlobalEnum.UiAniState.Idle, 1);
            // The highlight effect is tried only when the dragon itself has a spine.
            if (!SingleDataMgr<EggToDragonDataMgr>.Instance.BestPath.Equals("null"))
            {//播放一次最好的特效
                // Open plays once (loop 0), and its Complete callback switches the effect to a
                // looping Idle.
                PlayDragonBestSpineAnim(GlobalEnum.UiAniState.Open, 0, () =>
                {
                    PlayDragonBestSpineAnim(GlobalEnum.UiAniState.Idle, 1);
                });
            }
        }
        m_LevelText.gameObject.SetActive(true);
        m_LevelUpText.gameObject.SetActive(false);

        // Button layout is chosen last, after the texts and spines are set.
        GuideDragon();
    }

    /// <summary>
    /// 重生或 升级
    /// </summary>
    private void DragonRepeat()
    {
        // When IsAgain is true the buttons sit at x 0 and the ad button is hidden; otherwise they
        // move to x -188, leaving room for the ad button.
        var upRect = m_UpBtn.GetComponent<RectTransform>();
        var okRect = m_OkBtn.GetComponent<RectTransform>();
        float x = SingleDataMgr<EggToDragonDataMgr>.Instance.IsAgain ? 0 : -188;
        upRect.anchoredPosition = new Vector2(x, upRect.anchoredPosition.y);
        okRect.anchoredPosition = new Vector2(x, okRect.anchoredPosition.y);
        m_AdAgainBtn.gameObject.SetActive(!SingleDataMgr<EggToDragonDataMgr>.Instance.IsAgain);
        // Exactly one of OK and level-up is shown: level-up when the dragon is already in the bag,
        // OK otherwise. Both share the same x, so whichever shows sits in the same place.
        m_OkBtn.gameObject.SetActive(!SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon);
        m_UpBtn.gameObject.SetActive(SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon);
    }

    /// <summary>
    /// 引导龙界面
    /// </summary>
    private void GuideDragon()
    {
        // During the guide the layout ignores ownership and IsAgain: OK at x -188 plus the ad
        // button, and no level-up button.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            var okRect = m_OkBtn.GetComponent<RectTransform>();
            okRect.anchoredPosition = new Vector2(-188, okRect.anchoredPosition.y);
            m_OkBtn.gameObject.SetActive(true);
            m_UpBtn.gameObject.SetActive(false);
            m_AdAgainBtn.gameObject.SetActive(true);
            return;
        }
        DragonRepeat();
    }
    /// <summary>
    /// 升级
    /// </summary>

    private void UpDragonLevel(PointerEventData data)
    {
        Singleton<AudioMgr>.Instance.Play(PathConfig.UPDRAGONLEVEL);
        // All buttons are hidden so no second click can start during the animation, which closes
        // the panel itself.
        m_OkBtn.gameObject.SetActive(false); 
        m_UpBtn.gameObject.SetActive(false); 
        m_AdAgainBtn.gameObject.SetActive(false);
        m_LevelText.gameObject.SetActive(true);
        PlayDragonUpLevelAnim(GlobalEnum.UiAniState.Idle);
        // Scale and position are reset first so every run starts from the same state.
        m_TitleIcon.localScale = Vector3.one;
        var rect = m_TitleIconChild.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, 270);
        float t = 0.5f;
        // Timeline: scale 1 to 2 over 0.5 s, with the level text swapped to the next level at the
        // peak, then back to 1 over 0.5 s, then the child drops with an elastic ease over 0.5 s.
        // That is 1.5 s in all, plus a 0.5 s delay before closing.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(m_TitleIcon.DOScale(Vector3.one * 2, t).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_LevelText.text = m_LevelUpText.text;
        }));
        sequence.Append(m_TitleIcon.DOScale(Vector3.one, t).SetEase(Ease.Linear));
        sequence.Append(rect.DOAnchorPos(new Vector2(0, 37), t).SetEase(Ease.OutElastic, 1f, 0.5f));
        sequence.OnComplete(delegate ()
        {
            Singleton<TimeMgr>.Instance.AddTask(0.5f, false, () =>
            {
                // Goes through the same path as the OK button, so the dragon is added to the bag
                // here too.
                ClosePanel(data);
            });
        });
    }

    /// <summary>
    /// 领取奖励关闭界面
    /// </summary>
    /// <param name="data"></param>
    private void ClosePanel(PointerEventData data)
    {
        //add 龙和页面关闭掉
        //重生和 升级都关闭页面同时把宠物随机进龙背包
        SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(SingleDataMgr<EggToDragonDataMgr>.Instance.CurDragonId);

        // During the guide a second dragon is added, its id being the Num of the InitConfigTable
        // row PathConfig.DRAGONBAG.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {//引导
            var guideTable = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.DRAGONBAG);
            SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(guideTable.Num);
        }
        // Unity's overloaded null check treats destroyed objects as null, so after these calls the
        // Play methods load fresh prefabs on the next open.
        if (m_DragonBestSpine != null)
        {
            UnityEngine.Object.Destroy(m_DragonBestSpine);
        }
        if (m_DragonSpine != null)
        {
            UnityEngine.Object.Destroy(m_DragonSpine);
        }
        // Advances the guide step and closes the guide and mask panels before this panel closes.
        CloseGuidePanel();
        Close();
        // The egg panel underneath is closed as well, so both screens go away together.
        Singleton<UIManager>.Instance.GetPanel<EggToDragonPanel>().Close();

        //提示增加经验
        var changePlayerExpPanel = Singleton<UIManager>.Instance.GetPanel<ChangePlayerExpPanel>();
        // The experience panel gets the egg's EggAddExp first, and AddExp runs only once it has
        // opened.
        changePlayerExpPanel.InitData(SingleDataMgr<EggToDragonDataMgr>.Instance.EggAddExp);
        changePlayerExpPanel.Open(() =>
        {
            changePlayerExpPanel.AddExp();
        });
    }

    /// <summary>
    /// 广告改变龙
    /// </summary>

    private void AdChangeDragon(PointerEventData data)
    {
        // Input stays blocked until the ad callback returns; in the tutorial a failed or skipped ad
        // leaves it blocked, as the still open panel set it.
        Singleton<UIManager>.Instance.ActiveEvent(true);

        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (b) =>
        {
            if (b)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                // The dragon is swapped without being added to the bag; the panel closes so it can
                // be shown again with the new dragon.
                SingleDataMgr<EggToDragonDataMgr>.Instance.ChangeDragon();//切换
                if (m_DragonBestSpine != null)
                {
                    UnityEngine.Object.Destroy(m_DragonBestSpine);
                }
                if (m_DragonSpine != null)
                {
                    UnityEngine.Object.Destroy(m_DragonSpine);
                }
                Close();
            }
            Singleton<UIManager>.Instance.ActiveEvent(!b && SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running);
        });
    }

    /// <summary>
    /// 播放龙升级特效动画
    /// </summary>
    /// <param name="state"></param>
    /// <param name="loop"></param>
    /// <param name="callBack"></param>
    private void PlayDragonUpLevelAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // The level-up effect uses one fixed prefab path, loaded and parented on first use.
        if (m_DragonUpLevelSpine == null)
        {
            m_DragonUpLevelSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/44002/44002", AssetType.Prefab);
            Tools.SetParent(m_DragonUpLevelSpine.transform, m_UpLevelSpineParent);
        }
        var skeletonGraphic = m_DragonUpLevelSpine.GetComponent<Spine.Unity.SkeletonGraphic>();
        this.PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    /// <summary>
    /// 播放龙的动画
    /// </summary>
    /// <param name="state"></param>
    /// <param name="loop"></param>
    /// <param name="callBack"></param>

    private void PlayDragonAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // Prefab path comes from DollPath; RefreshPanel calls this only when that path is not
        // "null".
        if (m_DragonSpine == null)
        {
            m_DragonSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(SingleDataMgr<EggToDragonDataMgr>.Instance.DollPath, AssetType.Prefab);
            Tools.SetParent(m_DragonSpine.transform, m_DragonSpineParent);
        }
        var skeletonGraphic = m_DragonSpine.GetComponent<Spine.Unity.SkeletonGraphic>();
        this.PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    /// <summary>
    /// 播放龙最好的动画
    /// </summary>
    /// <param name="state"></param>
    /// <param name="loop"></param>
    /// <param name="callBack"></param>

    private void PlayDragonBestSpineAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // Same lazy load as the dragon spine, from BestPath under its own parent.
        if (m_DragonBestSpine == null)
        {
            m_DragonBestSpine = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(SingleDataMgr<EggToDragonDataMgr>.Instance.BestPath, AssetType.Prefab);
            Tools.SetParent(m_DragonBestSpine.transform, m_BestSpineParent);
        }
        var skeletonGraphic = m_DragonBestSpine.GetComponent<Spine.Unity.SkeletonGraphic>();
        this.PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="skeletonGraphic"></param>
    /// <param name="state"></param>
    /// <param name="callBack"></param>
    private void PlayAnim(Spine.Unity.SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // Raycasts are turned off so the spine does not take clicks meant for the buttons behind
        // it.
        skeletonGraphic.raycastTarget = false;
        // The animation name is the enum member's name, so Idle plays "Idle" and the spine must
        // define it. Only loop 1 loops. Spine raises Complete at the end of each loop, so a
        // looping animation's callback runs repeatedly.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += delegate (Spine.TrackEntry a)
        {
            Tools.Notify(callBack);
        };
    }
    /// <summary>
    /// 引导
    /// </summary>
    #region 引导
    public void PlayGuidePanel()
    {
        // Opens the mask with empty text, then opens the guide panel from the mask's open
        // callback, bound to that mask.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {//引导
            var maskPanel = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
            maskPanel.InitData("");
            maskPanel.Open(() =>
            {
                var guidePanel = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                guidePanel.InitData(maskPanel);
                guidePanel.Open(null);
            });
        }
    }

    /// <summary>
    /// Shows or hides the guide and mask objects without closing them or changing the guide step.
    /// </summary>
    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {//引导
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(true);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(true);
        }
    }

    public void HideGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(false);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances the guide step, but only while the guide is running.
    /// </summary>
    public void UpdateGuideStep()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }

    public void ChangeGuideContentPos(float anchoredPosY = 0)
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().GuideContentPos(anchoredPosY);
        }
    }

    /// <summary>
    /// Advances the step, then closes the guide and the mask.
    /// </summary>
    public void CloseGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close();
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
        }
    }

    #endregion
}
