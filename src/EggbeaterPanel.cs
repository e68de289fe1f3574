/*
 * Drives the capsule-machine screen and threads a tutorial through it. Opening shows per-button
 * costs, wires every button and the result event and, while the player's guide state is Running,
 * opens a mask and guide overlay. Each draw hides the main buttons, plays the machine's reward
 * animation and, on completion or skip, asks EggbeaterDataMgr for rewards. ShowReward fills the
 * egg slots and remembers their ids. OK restores the buttons and commits the ids, while Again
 * plays a rewarded ad for one more draw. The guide helpers do nothing unless the tutorial is
 * running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;

/// <summary>
/// Capsule-machine screen. A draw plays the machine animation, or it is skipped, and the result
/// arrives through OnLotteryResultsNotify into ShowReward. Drawn eggs go to the hatch bag only when
/// the reward panel is dismissed.
/// </summary>
public class EggbeaterPanel : CommUIPanel, INoviceGuide
{
    //货币扭蛋
    [SerializeField] UIButton m_CoinBtn;
    [SerializeField] TextMeshProUGUI m_SubCoinText;
    [SerializeField] TextMeshProUGUI m_CoinNumText;
    //钻石扭蛋
    [SerializeField] UIButton m_DiamondBtn;
    [SerializeField] TextMeshProUGUI m_SubDiamondText;
    [SerializeField] TextMeshProUGUI m_DiamondNumText;
    [SerializeField] Transform m_RewardPanel;
    [SerializeField] Transform m_RewardEggParent;
    [SerializeField] UIButton m_OkBtn, m_AgainBtn, m_HatchBtn, m_FightBtn, m_SkipBtn;
    [SerializeField] Transform m_BeaterSpineParent;
    [SerializeField] Transform m_LightSpineParent;

    /// <summary>
    /// Ids of the batch on the reward panel, refilled by ShowReward and handed to the hatch bag
    /// only in HideRewardPanel.
    /// </summary>
    private List<int> m_RewardEggIdList = new List<int>();

    //spine动画对象
    private GameObject m_Eggbeater;
    /// <summary>
    /// Both spine objects are loaded on first use and then reused while this panel exists.
    /// </summary>
    private GameObject m_EggbeaterLight;
    /// <summary>
    /// True once the extra Again draw is used, or after HideGuidePanel in the tutorial; ShowReward
    /// then hides Again and centres OK. Reset by OK and on close.
    /// </summary>
    private bool m_IsAgain;
    /// <summary>
    /// Records which cost path the current draw took; later read to pick the reward count and guide
    /// position.
    /// </summary>
    private bool m_IsCoinReward;

    public override void InitData(object objet)
    {
    }
    protected override void InitPanel()
    {
    }

    public override void ShowHead()
    {
        m_ShowPlayerHead = false;
    }
    protected override void PreOpen()
    {
        base.PreOpen();
        // Skip only appears while a reward animation runs.
        m_SkipBtn.gameObject.SetActive(false);
        // Drops ids left from an earlier opening.
        m_RewardEggIdList.Clear();
        // Loop flag 1 keeps the idle animation repeating.
        PlayEggbeaterAnim(GlobalEnum.UiAniState.Idle, 1);
        //坑内容
        m_SubCoinText.text = (SingleDataMgr<EggbeaterDataMgr>.Instance.ExpendCoinOneTime * SingleDataMgr<EggbeaterDataMgr>.Instance.CoinLotteryNumber).ToString();
        // Reads as "spin N times", with N taken from the data manager.
        m_CoinNumText.text = "扭" + SingleDataMgr<EggbeaterDataMgr>.Instance.CoinLotteryNumber + "次";
        m_SubDiamondText.text = (SingleDataMgr<EggbeaterDataMgr>.Instance.ExpendDiamondOneTime * SingleDataMgr<EggbeaterDataMgr>.Instance.DiamondLotteryNumber).ToString();
        m_DiamondNumText.text = "扭" + SingleDataMgr<EggbeaterDataMgr>.Instance.DiamondLotteryNumber + "次";
        // Added here and removed in PreClose, so each open holds one set of handlers.
        RegisterEvents();

        PlayGuidePanel();
    }

    protected override void PreClose()
    {
        base.PreClose();
        m_IsAgain = false;
        UnRegisterEvents();
    }
    private void RegisterEvents()
    {
        UIEvent.AddListener(m_CoinBtn.gameObject, EventTriggerType.PointerClick, GoldDraw);
        UIEvent.AddListener(m_DiamondBtn.gameObject, EventTriggerType.PointerClick, DiamondDraw);
        UIEvent.AddListener(m_HatchBtn.gameObject, EventTriggerType.PointerClick, OpenHatchPanel);
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, HideRewardPanel);
        UIEvent.AddListener(m_AgainBtn.gameObject, EventTriggerType.PointerClick, AgainBeater);
        UIEvent.AddListener(m_FightBtn.gameObject, EventTriggerType.PointerClick, OpenFightPanel);
        UIEvent.AddListener(m_SkipBtn.gameObject, EventTriggerType.PointerClick, SkipSpine);
        SingleDataMgr<EggbeaterDataMgr>.Instance.OnLotteryResultsNotify += ShowReward;
    }
    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_CoinBtn.gameObject, EventTriggerType.PointerClick, GoldDraw);
        UIEvent.RemoveListener(m_DiamondBtn.gameObject, EventTriggerType.PointerClick, DiamondDraw);
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, HideRewardPanel);
        UIEvent.RemoveListener(m_HatchBtn.gameObject, EventTriggerType.PointerClick, OpenHatchPanel);
        UIEvent.RemoveListener(m_AgainBtn.gameObject, EventTriggerType.PointerClick, AgainBeater);
        UIEvent.RemoveListener(m_FightBtn.gameObject, EventTriggerType.PointerClick, OpenFightPanel);
        UIEvent.RemoveListener(m_SkipBtn.gameObject, EventTriggerType.PointerClick, SkipSpine);
        SingleDataMgr<EggbeaterDataMgr>.Instance.OnLotteryResultsNotify -= ShowReward;
    }
    private void GoldDraw(PointerEventData data)
    {
        // The data manager's GoldDraw decides whether the draw goes ahead; on false nothing starts
        // and a tip says there is not enough gold.
        if (SingleDataMgr<EggbeaterDataMgr>.Instance.GoldDraw())
        {
            // Tutorial and normal single draws are logged under different event ids.
            if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
            {
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.GuideSingleLottery);
            }
            else
            {
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.SingleLottery);
            }
            Singleton<AudioMgr>.Instance.Play(PathConfig.EGGBEATERLUCKY);
            // Set before RewardAnim because its completion handler reads it.
            m_IsCoinReward = true;
            RewardAnim();
            // Kept hidden until HideRewardPanel, so no second draw, hatch or fight can start
            // mid-animation.
            m_CoinBtn.gameObject.SetActive(false);
            m_DiamondBtn.gameObject.SetActive(false);
            m_HatchBtn.gameObject.SetActive(false);
            m_FightBtn.gameObject.SetActive(false);
            // In the tutorial this also sets m_IsAgain, so the guided draw's reward panel offers
            // no Again button.
            HideGuidePanel();
        }
        else
        {
            var panel = Singleton<UIManager>.Instance.GetPanel<TipPanel>();
            panel.InitData("金币不够，不能抽卡");
            panel.Open();
        }
    }

    private void DiamondDraw(PointerEventData data)
    {

        // On failure the shop opens instead of a tip.
        if (SingleDataMgr<EggbeaterDataMgr>.Instance.DiamondDraw())
        {
            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.PentaLottery);
            Singleton<AudioMgr>.Instance.Play(PathConfig.EGGBEATERLUCKY);
            m_IsCoinReward = false;
            RewardAnim();
            m_CoinBtn.gameObject.SetActive(false);
            m_DiamondBtn.gameObject.SetActive(false);
            m_HatchBtn.gameObject.SetActive(false);
            m_FightBtn.gameObject.SetActive(false);

            HideGuidePanel();
        }
        else
        {
            Singleton<UIManager>.Instance.GetPanel<ShopPanel>().Open();
        }
    }

    /// <summary>
    /// 孵化扭蛋面板
    /// </summary>
    /// <param name="data"></param>
    private void OpenHatchPanel(PointerEventData data)
    {
        // Guide position is reset and the guide advanced and closed before leaving; the hatch
        // panel opens from the close callback, after this panel has closed.
        ChangeGuideContentPos(0);
        CloseGuidePanel();
        Close(() =>
        {
            Singleton<UIManager>.Instance.GetPanel<HatchPanel>().Open();
        });
    }

    /// <summary>
    /// 进入战斗
    /// </summary>
    /// <param name="data"></param>
    private void OpenFightPanel(PointerEventData data)
    {
        // Closes this panel and plays the main panel's forward tween.
        Close();
        Singleton<UIManager>.Instance.GetPanel<MainPanel>().PlayForwardTween();
    }
    private void HideRewardPanel(PointerEventData data)
    {
        m_RewardPanel.gameObject.SetActive(false);
        m_CoinBtn.gameObject.SetActive(true);
        m_DiamondBtn.gameObject.SetActive(true);
        m_HatchBtn.gameObject.SetActive(true);
        m_FightBtn.gameObject.SetActive(true);

        // Advances the tutorial step for the OK press.
        UpdateGuideStep();
        ChangeGuideContentPos(0f);
        //奖励扭蛋存储到背包里面
        SingleDataMgr<HatchBagDataMgr>.Instance.AddEggToBag(m_RewardEggIdList.ToArray());
        // Re-enables the Again offer for the next draw.
        m_IsAgain = false;
    }
    private void AgainBeater(PointerEventData data)
    {
        // ActiveEvent(true) is called before the ad and ActiveEvent(false) after every result,
        // success or not.
        Singleton<UIManager>.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (b) =>
        {
            if (b)
            {
                //次数变动
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                // Marks the extra draw as used so the next reward panel hides Again; the draw
                // reuses m_IsCoinReward from the previous draw and calls no cost method.
                m_IsAgain = true;
                m_RewardPanel.gameObject.SetActive(false);
                RewardAnim();
            }
            Singleton<UIManager>.Instance.ActiveEvent(false);
        });

    }

    private void SkipSpine(PointerEventData data)
    {
        m_SkipBtn.gameObject.SetActive(false);
        PlayEggbeaterAnim(GlobalEnum.UiAniState.Idle, 1);
        // Skipping claims the rewards at once. The animation's own completion callback is not
        // cancelled here. As there, the tutorial's coin draw grants assignEggId.
        if (m_IsCoinReward)
        {
            if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
            {
                SingleDataMgr<EggbeaterDataMgr>.Instance.GetAssignReward(SingleDataMgr<EggbeaterDataMgr>.Instance.assignEggId);
                return;
            }
            SingleDataMgr<EggbeaterDataMgr>.Instance.GetReward(SingleDataMgr<EggbeaterDataMgr>.Instance.CoinLotteryNumber);
        }
        else
        {
            SingleDataMgr<EggbeaterDataMgr>.Instance.GetReward(SingleDataMgr<EggbeaterDataMgr>.Instance.DiamondLotteryNumber);
        }
    }

    private void RewardAnim()
    {
        // Skip is offered only while the reward animation runs.
        m_SkipBtn.gameObject.SetActive(true);
        // Loop 0 plays GetReward once so its Complete handler runs; that handler returns the
        // machine to looping idle and requests the rewards.
        PlayEggbeaterAnim(GlobalEnum.UiAniState.GetReward, 0, () =>
        {
            m_SkipBtn.gameObject.SetActive(false);
            PlayEggbeaterAnim(GlobalEnum.UiAniState.Idle, 1);
            if (m_IsCoinReward)
            {
                // Coin and diamond results use different guide content positions.
                ChangeGuideContentPos(235);

                // During the tutorial the coin draw yields the fixed assignEggId egg instead of a
                // CoinLotteryNumber-sized draw.
                if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
                {
                    SingleDataMgr<EggbeaterDataMgr>.Instance.GetAssignReward(SingleDataMgr<EggbeaterDataMgr>.Instance.assignEggId);
                    return;
                }
                SingleDataMgr<EggbeaterDataMgr>.Instance.GetReward(SingleDataMgr<EggbeaterDataMgr>.Instance.CoinLotteryNumber);
            }
            else
            {
                ChangeGuideContentPos(-800);
                SingleDataMgr<EggbeaterDataMgr>.Instance.GetReward(SingleDataMgr<EggbeaterDataMgr>.Instance.DiamondLotteryNumber);
            }
        });
    }


    private void ShowReward(List<EggData> rewardList)
    {
        // Opens the panel and hides both buttons before validating the list.
        m_RewardPanel.gameObject.SetActive(true);
        m_AgainBtn.gameObject.SetActive(false);
        m_OkBtn.gameObject.SetActive(false);

        // Each reward needs its own slot under m_RewardEggParent; with more rewards than slots an
        // error tip appears and no slot is filled.
        if (rewardList.Count > m_RewardEggParent.childCount)
        {
            var panel = Singleton<UIManager>.Instance.GetPanel<TipPanel>();
            panel.InitData("奖励数据出错了。");
            panel.Open();
            return;
        }
        // Hides every slot first so leftovers from a larger earlier batch vanish; with 5 slots and
        // 1 reward, slots 1–4 stay hidden.
        for (int i = 0; i < m_RewardEggParent.childCount; i++)
        {
            m_RewardEggParent.GetChild(i).gameObject.SetActive(false);
        }
        m_OkBtn.gameObject.SetActive(true);
        // Again is offered only while the extra draw is unused.
        m_AgainBtn.gameObject.SetActive(!m_IsAgain);
        RectTransform okBtnRect = m_OkBtn.GetComponent<RectTransform>();
        // With Again hidden, OK sits centred at x = 0; otherwise it moves to x = -288 beside
        // Again, keeping its y.
        okBtnRect.anchoredPosition = m_IsAgain ? new Vector2(0, okBtnRect.anchoredPosition.y) : new Vector2(-288, okBtnRect.anchoredPosition.y);

        PlayEggbeaterLightAnim(GlobalEnum.UiAniState.Loop);
        // Replaced with this batch's ids in slot order.
        m_RewardEggIdList.Clear();
        for (int i = 0; i < rewardList.Count; i++)
        {
            EggData data = rewardList[i];
            // Slot i shows reward i; the count check above keeps i below childCount.
            var trans = m_RewardEggParent.GetChild(i);
            trans.GetComponent<Image>().sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(data.EggPath, AssetType.Atlas);
            var text = trans.GetChild(0).GetComponent<TextMeshProUGUI>();
            // Shows the EggType enum name in the egg's icon colour.
            text.text = data.EggType.ToString();
            text.color = data.IconColor;
            trans.gameObject.SetActive(true);
            m_RewardEggIdList.Add(data.EggId);
        }

        Singleton<AudioMgr>.Instance.Play(PathConfig.EGGBEATERSHOWREWARD);

        // After 0.25 s the tutorial step advances and the overlay hidden at draw time reappears.
        Singleton<TimeMgr>.Instance.AddTask(0.25f, false, () =>
        {
            UpdateGuideStep();
            ShowGuidePanel();
        });
    }

    #region spine播放
    private void PlayEggbeaterAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        if (m_Eggbeater == null)
        {
            // Loaded once; SetParent keeps world position by default, so local position and scale
            // are reset to sit at the parent's origin.
            m_Eggbeater = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/Eggbeater/Eggbeater", AssetType.Prefab);
            m_Eggbeater.transform.SetParent(m_BeaterSpineParent);
            m_Eggbeater.transform.localPosition = Vector3.zero;
            m_Eggbeater.transform.localScale = Vector3.one;
        }

        var beaterSpine = m_Eggbeater.GetComponent<SkeletonGraphic>();
        PlayAnim(beaterSpine, state, loop, callBack);
    }

    private void PlayEggbeaterLightAnim(GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        if (m_EggbeaterLight == null)
        {

            // Same lazy load as the machine, under the light parent.
            m_EggbeaterLight = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/EggbeaterLight/EggbeaterLight", AssetType.Prefab);
            m_EggbeaterLight.transform.SetParent(m_LightSpineParent);
            m_EggbeaterLight.transform.localPosition = Vector3.zero;
            m_EggbeaterLight.transform.localScale = Vector3.one;
        }
        var lightSpine = m_EggbeaterLight.GetComponent<SkeletonGraphic>();
        PlayAnim(lightSpine, state, loop, callBack);
    }

    private void PlayAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, Action callBack = null)
    {
        // Replaces whatever runs on track 0 and hooks the callback to the new entry's Complete,
        // which Spine raises at the end of each loop for looping entries.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += a =>
        {
            callBack.Notify();
        };
    }

    #endregion

    public void PlayGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            // Delayed 0.1 s; the mask opens first and the guide opens in its open callback with
            // the mask as data.
            Singleton<TimeMgr>.Instance.AddTask(0.1f, false, () =>
           {
               var mask = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
               mask.InitData("");
               mask.Open(() =>
               {
                   var guide = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                   guide.InitData(mask);
                   guide.Open();
               });
           });
        }
    }

    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            // Reactivates the objects rather than reopening them, pairing with HideGuidePanel.
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(true);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(true);
        }
    }

    public void HideGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            // Blocks the Again offer for the guided draw, as ShowReward reads this flag.
            m_IsAgain = true;
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(false);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(false);
        }
    }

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
            // The position is passed to GuidePanel only in the tutorial; elsewhere the call does
            // nothing.
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().GuideContentPos(anchoredPosY);
        }
    }

    public void CloseGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            // Advances the step and closes both guide panels, unlike HideGuidePanel, which only
            // deactivates them.
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close();
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
        }
    }
}
