/*
 * Drives the main screen. On each open it registers button clicks and data-manager events, loads
 * the sorted dragon bag into pages of fixed-size item slots, sums the player's fight value for the
 * ranking manager, and picks which activity and feature buttons are visible. On close it removes
 * the same handlers. Most clicks open other panels through UIManager, some only after the side
 * elements slide out. Paging state is shared by InitDragonDatas, SetPageDatas and the arrow
 * handlers, and PreOpen must set PerNumber before InitDragonDatas runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

/// <summary>
/// Besides paging and activities, the panel shows sliding battle-state tips. Its guide methods at
/// the end each do nothing unless the current player's GuideState equals Running.
/// </summary>
public class MainPanel : CommUIPanel,INoviceGuide
{
    //龙的详情
    [
            SerializeField] private UIButton m_BtnBook;

    //蛋的界面
    [SerializeField]
    private UIButton m_BtnEggRandom;
    //孵化界面
    [SerializeField]
    private UIButton m_BtnHatch;
    //商店界面
    [SerializeField]
    private UIButton m_BtnShop;
    //转盘按钮
    [SerializeField]
    private UIButton m_BtnTurn;

    //转盘倒计时
    [SerializeField]
    private TextMeshProUGUI m_TextTurnCountDown;

    //设置按钮
    [SerializeField]
    private UIButton m_BtnSetting;
    //签到按钮
    [SerializeField]
    private UIButton m_BtnSignIn;
    //任务按钮
    [SerializeField]
    private UIButton m_BtnTask;
    //竞技场按钮
    [SerializeField]
    private UIButton m_BtnJingJi;


    //拥有的龙的背包显示界面Rect
    [SerializeField]
    private RectTransform m_BagRect;

    //多龙Item的Parent
    [SerializeField]
    private Transform m_DragonItemParent;

    /// <summary>
    /// One DragonItem per page slot. The list's Count becomes the page size PerNumber, and each
    /// slot's index is passed to SetDragonItemData.
    /// </summary>
    [SerializeField]
    private List<DragonItem>  m_Items;

    //下一页
    [SerializeField]
    private UIButton m_ButtonNext;
    //上一页
    [SerializeField]
    private UIButton m_ButtonPre;
    //上一页的Image
    [SerializeField]
    private GameObject m_ImagePre;
    //下一页Img
    [SerializeField]
    private GameObject m_ImageNext;

    //活动按钮
    [SerializeField]
    private UIButton m_HuoDongBtn;
    //活动icon
    [SerializeField]
    private Image m_HuoDongIcon;

    //钻石活动按钮
    [SerializeField]
    private UIButton m_HuoDongDiamondBtn;
    //钻石活动icon
    [SerializeField]
    private Image m_HuoDongDiamondIcon;
    //金币活动按钮
    [SerializeField]
    private UIButton m_CoinBtn;
    //金币活动倒计时
    [SerializeField]
    private TextMeshProUGUI m_CoinCountDownText;

    //战斗状态Tip
    [SerializeField]
    private GameObject m_TipsGo;
    //战斗状态Text
    [SerializeField]
    private TextMeshProUGUI m_TextTips;
    //战斗状态Icon
    [SerializeField]
    private Image m_ImageIcon;

    /// <summary>
    /// Background of the battle tip, tinted per state by ShowBattleTips.
    /// </summary>
    [SerializeField]
    private Image m_ImageBg;

    /// <summary>
    /// Battle-tip icons read by index 0 to 3 in ShowBattleTips, so all four states need at least
    /// four entries here.
    /// </summary>
    [SerializeField]
    private List<Sprite> m_SpritesList;

    /// <summary>
    /// Elements that PlayForwardTween slides in from x = +TWEENLIMIT and PlayBackWardTween slides
    /// out to it. This list's Count also sets the per-step duration used for the left list.
    /// </summary>
    [SerializeField]
    private List<RectTransform> m_RightTrans;
    /// <summary>
    /// Left-side counterpart of m_RightTrans, moving to and from x = -TWEENLIMIT.
    /// </summary>
    [SerializeField]
    private List<RectTransform> m_LeftTrans;
    /// <summary>
    /// Slide tweens from the last forward or backward play, killed by ClearTweens before the next
    /// play starts. The button scale tweens from SetBtnTween are not stored here.
    /// </summary>
    private List<Tweener> m_Tweeners = new List<Tweener>();

    /// <summary>
    /// Total slide time in seconds, divided evenly among the right-side elements.
    /// </summary>
    private float TWEENDURATION = 0.8f;
    /// <summary>
    /// Horizontal local offset of the hidden position of each side element.
    /// </summary>
    private float TWEENLIMIT = 200;

    public RectTransform BagRect
    {
        get{
            return m_BagRect;
        } 
    }

    public Transform DragonItemParent
    {
        get{
            return m_DragonItemParent;
        }
    }

    private List<DragonItem> m_ItemsList;

    /// <summary>
    /// Zero-based page index, kept between 0 and m_PageNum - 1 whenever there is at least one page.
    /// </summary>
    private int m_CurPage;
    /// <summary>
    /// Number of pages. It is 0 when the bag is empty, and the arrow handlers then do nothing.
    /// </summary>
    private int m_PageNum;
    private int PerNumber;
    /// <summary>
    /// Sorted bag taken from DragonBagDataMgr and replaced on every bag update.
    /// </summary>
    private List<DragonActor> m_AllDragons;

    /// <summary>
    /// Ignores its argument, because the panel reads all its data from the managers in PreOpen.
    /// </summary>
    public override void InitData(object objet)
    {
       
    }

    protected override void InitPanel()
    {
        m_Mask = false;
    }

    /// <summary>
    /// Runs on every open, so paging restarts at page 0 and button visibility is worked out again
    /// each time.
    /// </summary>
    protected override void PreOpen()
    {
        base.PreOpen();
        // Registers before InitDragonDatas so that bag updates arriving while the panel is open
        // redraw the pages.
        RegisterEvents();
        m_CurPage = 0;
        // Each page shows one dragon per slot. With 9 slots, page 1 starts at dragon 9. An empty
        // list makes PerNumber zero and the division in InitDragonDatas throws.
        PerNumber = m_Items.Count;
        // Fills the turntable countdown at once instead of waiting for the first OnCountDownNotify
        // call.
        m_TextTurnCountDown.text = Tools.GetTime(SingleDataMgr<TurntableDataMgr>.Instance.CountDown);

        InitDragonDatas();

        // Fight value is the sum of Level × CombatValue over all dragons. For example, dragons
        // (level 2, combat 10) and (level 3, combat 5) give 20 + 15 = 35. An empty bag gives 0.
        int count = 0;
        for (int i = 0; i < m_AllDragons.Count; i++)
        {
            DragonActor dragon = m_AllDragons[i];
            count += dragon.Level * dragon.CombatValue;
        }

        SingleDataMgr<RankingListPanelDataMgr>.Instance.SetPlayerFightNum(count);

        // When the normal reward bag's countdown has run out, its button is shown and the diamond
        // one is hidden. Otherwise the diamond button appears only if its own countdown has also
        // run out, so at most one activity button is visible.
        if (SingleDataMgr<RewardBagDataMgr>.Instance.CurRewardBagData.CountDown <= 0)
        {
            ShowHuoDongBtn(true);
            ShowDiamondHuoDongBtn(false);
        }
        else
        {
            ShowHuoDongBtn(false);
            ShowDiamondHuoDongBtn(SingleDataMgr<RewardBagDataMgr>.Instance.DiamondRewardBagData.CountDown <= 0);
        }

        // While the novice guide is running, the task, sign-in, turntable and shop buttons are
        // hidden. Any other guide state shows them again.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            m_BtnTask.gameObject.SetActive(false);
            m_BtnSignIn.gameObject.SetActive(false);
            m_BtnTurn.gameObject.SetActive(false);
            m_BtnShop.gameObject.SetActive(false);
        }
        else
        {
            m_BtnTask.gameObject.SetActive(true);
            m_BtnSignIn.gameObject.SetActive(true);
            m_BtnTurn.gameObject.SetActive(true);
            m_BtnShop.gameObject.SetActive(true);
        }
    }

    protected override void PreClose()
    {
        base.PreClose();
        // Removes every handler added in RegisterEvents. Without this, the manager events would
        // keep calling into a closed panel.
        UnRegisterEvents();
    }

    /// <summary>
    /// Must stay paired line for line with UnRegisterEvents. A handler added here but not removed
    /// there stays subscribed after close and is added a second time on the next open.
    /// </summary>
    private void RegisterEvents()
    {
        UIEvent.AddListener(m_BtnEggRandom.gameObject, EventTriggerType.PointerClick, OnBtnEggRandom);
        UIEvent.AddListener(m_BtnHatch.gameObject, EventTriggerType.PointerClick, OnBtnHatch);
        UIEvent.AddListener(m_BtnShop.gameObject, EventTriggerType.PointerClick, OnBtnShop);
        UIEvent.AddListener(m_BtnTurn.gameObject, EventTriggerType.PointerClick, OnBtnTurn);
        UIEvent.AddListener(m_BtnSetting.gameObject, EventTriggerType.PointerClick, OnBtnSetting);
        UIEvent.AddListener(m_BtnSignIn.gameObject, EventTriggerType.PointerClick, OnBtnSignIn);
        UIEvent.AddListener(m_BtnTask.gameObject, EventTriggerType.PointerClick, OnBtnTask);
        UIEvent.AddListener(m_ButtonPre.gameObject, EventTriggerType.PointerClick, OnBtnPre);
        UIEvent.AddListener(m_ButtonNext.gameObject, EventTriggerType.PointerClick, OnBtnNext);
        UIEvent.AddListener(m_BtnJingJi.gameObject, EventTriggerType.PointerClick, OnBtnJingJi);
        UIEvent.AddListener(m_HuoDongDiamondBtn.gameObject, EventTriggerType.PointerClick, ShowDiamondHuoDongPanel);
        UIEvent.AddListener(m_HuoDongBtn.gameObject, EventTriggerType.PointerClick, ShowHuoDongPanel);
        UIEvent.AddListener(m_BtnBook.gameObject, EventTriggerType.PointerClick, OnBtnBook);
        UIEvent.AddListener(m_CoinBtn.gameObject, EventTriggerType.PointerClick, ShowGoldStrategistPanel);

        // InitDragonDatas doubles as the bag-update callback, so any change to the bag recomputes
        // the pages and redraws the current one.
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsBagListUpdate += InitDragonDatas;
        SingleDataMgr<TurntableDataMgr>.Instance.OnCountDownNotify += ShowTurnCountDown;
        SingleDataMgr<RewardBagDataMgr>.Instance.OnShowRewardBagNotify += ShowHuoDongBtn;
        SingleDataMgr<RewardBagDataMgr>.Instance.OnShowDiamondRewardBagNotify += ShowDiamondHuoDongBtn;
        SingleDataMgr<GoldStrategistDataMgr>.Instance.OnCountDownNotify += ShowCoinCountDown;
    }
    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnEggRandom.gameObject, EventTriggerType.PointerClick, OnBtnEggRandom);
        UIEvent.RemoveListener(m_BtnHatch.gameObject, EventTriggerType.PointerClick, OnBtnHatch);
        UIEvent.RemoveListener(m_BtnShop.gameObject, EventTriggerType.PointerClick, OnBtnShop);
        UIEvent.RemoveListener(m_BtnTurn.gameObject, EventTriggerType.PointerClick, OnBtnTurn);
        UIEvent.RemoveListener(m_BtnSetting.gameObject, EventTriggerType.PointerClick, OnBtnSetting);
        UIEvent.RemoveListener(m_BtnSignIn.gameObject, EventTriggerType.PointerClick, OnBtnSignIn);
        UIEvent.RemoveListener(m_BtnTask.gameObject, EventTriggerType.PointerClick, OnBtnTask);
        UIEvent.RemoveListener(m_ButtonPre.gameObject, EventTriggerType.PointerClick, OnBtnPre);
        UIEvent.RemoveListener(m_ButtonNext.gameObject, EventTriggerType.PointerClick, OnBtnNext);
        UIEvent.RemoveListener(m_BtnJingJi.gameObject, EventTriggerType.PointerClick, OnBtnJingJi);
        UIEvent.RemoveListener(m_HuoDongDiamondBtn.gameObject, EventTriggerType.PointerClick, ShowDiamondHuoDongPanel);
        UIEvent.RemoveListener(m_HuoDongBtn.gameObject, EventTriggerType.PointerClick, ShowHuoDongPanel);
        UIEvent.RemoveListener(m_BtnBook.gameObject, EventTriggerType.PointerClick, OnBtnBook);
        UIEvent.RemoveListener(m_CoinBtn.gameObject, EventTriggerType.PointerClick, ShowGoldStrategistPanel);

        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsBagListUpdate -= InitDragonDatas;
        SingleDataMgr<TurntableDataMgr>.Instance.OnCountDownNotify -= ShowTurnCountDown;
        SingleDataMgr<RewardBagDataMgr>.Instance.OnShowRewardBagNotify -= ShowHuoDongBtn;
        
        SingleDataMgr<RewardBagDataMgr>.Instance.OnShowDiamondRewardBagNotify -= ShowDiamondHuoDongBtn;
        SingleDataMgr<GoldStrategistDataMgr>.Instance.OnCountDownNotify -= ShowCoinCountDown;
    }

    private void OnBtnBook(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<DragonBookPanel>().Open();
    }

    /// <summary>
    /// Slides the side elements out first and opens EggbeaterPanel 0.3 s later, while that
    /// animation is still running.
    /// </summary>
    private void OnBtnEggRandom(PointerEventData data)
    {
        PlayBackWardTween();
        Singleton<TimeMgr>.Instance.AddTask(0.3f, false,
            delegate
            {
                Singleton<UIManager>.Instance.GetPanel<EggbeaterPanel>().Open();
            });
       
    }

    private void OnBtnHatch(PointerEventData data)
    {
        PlayBackWardTween();
        Singleton<TimeMgr>.Instance.AddTask(0.3f, false,
            delegate
            {
                Singleton<UIManager>.Instance.GetPanel<HatchPanel>().Open();
            });
    }

    private void OnBtnShop(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<ShopPanel>().Open();
    }

    /// <summary>
    /// While the turntable countdown is visible, a click opens the rewarded-ad panel with its
    /// message instead of the turntable.
    /// </summary>
    private void OnBtnTurn(PointerEventData data)
    {
        if (SingleDataMgr<TurntableDataMgr>.Instance.VisibleCountDown)
        {
            RewardAdPanel panel = Singleton<UIManager>.Instance.GetPanel<RewardAdPanel>();
            panel.InitData("转盘冷却中\n看视频立即启动");
            panel.Open();
        }
        else
        {
            Singleton<UIManager>.Instance.GetPanel<TurntablePanel>().Open();
        }
       
    }
    private void OnBtnSetting(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<SettingPanel>().Open();
    }

    private void OnBtnSignIn(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<SignInPanel>().Open();
    }

    private void OnBtnTask(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<TaskPanel>().Open();
    }

    /// <summary>
    /// Saves the player's rank data now, then loads today's rank data 0.5 s later. This handler
    /// opens no panel itself.
    /// </summary>
    private void OnBtnJingJi(PointerEventData data)
    {
        SingleDataMgr<RankingListPanelDataMgr>.Instance.SavePlayerRankData();
        Singleton<TimeMgr>.Instance.AddTask(0.5f,false,delegate
        {
            SingleDataMgr<RankingListPanelDataMgr>.Instance.InitToDayRankData();
        });
    
    }

    /// <summary>
    /// Steps back one page, clamped at 0, then redraws the slots and arrows. With no pages it
    /// returns without changing anything.
    /// </summary>
    private void OnBtnPre(PointerEventData data)
    {
        if (m_PageNum <= 0) return;
        m_CurPage--;

        if (m_CurPage < 0) m_CurPage = 0;
        SetPageDatas();
        SetPageButtonState();
    }

    /// <summary>
    /// Steps forward, clamped at the last page. With 3 pages, clicking on page 2 keeps page 2 and
    /// only redraws it.
    /// </summary>
    private void OnBtnNext(PointerEventData data)
    {
        if (m_PageNum <= 0) return;
        m_CurPage++;
        if (m_CurPage >= m_PageNum) m_CurPage = m_PageNum - 1;
        SetPageDatas();
        SetPageButtonState();
    }

    /// <summary>
    /// With 3 pages, page 0 shows only the next arrow, page 1 shows both, and page 2 shows only the
    /// previous arrow. With 0 or 1 page both arrows are hidden.
    /// </summary>
    private void SetPageButtonState()
    {
        m_ImageNext.SetActive((m_CurPage + 1 < m_PageNum));
        m_ImagePre.SetActive((m_CurPage > 0));
    }

    /// <summary>
    /// Page count is the ceiling of bag size over slot count. For example, 20 dragons in 9 slots
    /// gives 2 with remainder 2, so 3 pages, and 18 dragons gives exactly 2. An empty bag gives 0
    /// pages and page 0.
    /// </summary>
    void InitDragonDatas()
    {
        m_AllDragons = SingleDataMgr<DragonBagDataMgr>.Instance.GetSortingDragonDatas();
        var count = m_AllDragons.Count / PerNumber;
        m_PageNum = (m_AllDragons.Count % PerNumber) == 0 ? count : (count + 1);

        // When the bag shrinks below the current page, go to the last page, never below 0.
        if (m_CurPage >= m_PageNum)
        {
            m_CurPage = (m_PageNum - 1) > 0 ? (m_PageNum - 1) : 0;
        }
        SetPageButtonState();
        SetPageDatas();
    }

    /// <summary>
    /// Fills the slots from m_AllDragons for m_CurPage, then hides the slots past the end of the
    /// bag.
    /// </summary>
    private void SetPageDatas()
    {
        // Start index uses PerNumber, one dragon per slot, so consecutive pages do not overlap.
        int itemStartNum = m_CurPage * (PerNumber);
      
        for (int i = 0; i < m_Items.Count; i++)
        {
            // Slots whose dragon index is past the end of the bag are skipped here and hidden by
            // the loop below.
            if (m_AllDragons.Count > (i + itemStartNum))
            {
                m_Items[i].ShowItem(true);

                m_Items[i].SetDragonItemData(m_AllDragons[i + itemStartNum],i);
            }
        }
        int end = itemStartNum + (m_Items.Count);
        // Trace: on page 2 with 20 dragons and 9 slots, the start is 18. Slots 0 and 1 show
        // dragons 18 and 19, and since 27 > 20, slots 2 to 8 are hidden. On an empty bag every
        // slot is hidden.
        if (m_AllDragons.Count < end)
        {
            for (int i = m_AllDragons.Count - itemStartNum; i < m_Items.Count; i++)
            {
                m_Items[i].ShowItem(false);
            }
        }
    }

    /// <summary>
    /// Converts the screen point into m_BagRect's local space using the UI camera, then tests it
    /// against the rect. It returns false when the conversion fails.
    /// </summary>
    public  bool IsInBagRect(Vector2 screenPoint)
    {
        bool result = false;
        Vector2 localPoint = Vector2.zero;
        if(RectTransformUtility.ScreenPointToLocalPointInRectangle(m_BagRect, screenPoint, Singleton<UIManager>.Instance.GetCamera(),out localPoint))
        {
            result = m_BagRect.rect.Contains(localPoint);
        }

        return result;
    }
    /// <summary>
    /// Handler for the turntable countdown event. It writes the value through Tools.GetTime.
    /// </summary>
    private void ShowTurnCountDown(int num)
    {
        m_TextTurnCountDown.text = Tools.GetTime(num);
    }

    /// <summary>
    /// Shares one spot with the diamond button. Showing this one hides the diamond button and tints
    /// the icon with the current bag's IconColor. Hiding it leaves the diamond button untouched.
    /// </summary>
    private void ShowHuoDongBtn(bool isShow)
    {

        if (isShow)
        {
            m_HuoDongDiamondBtn.gameObject.SetActive(false);
            m_HuoDongBtn.gameObject.SetActive(true);
            m_HuoDongIcon.color = SingleDataMgr<RewardBagDataMgr>.Instance.CurRewardBagData.IconColor;
        }
        else
        {
            m_HuoDongBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of ShowHuoDongBtn: showing the diamond button hides the normal one, while hiding it
    /// changes only itself.
    /// </summary>
    private void ShowDiamondHuoDongBtn(bool isShow)
    {

        if (isShow)
        {
            m_HuoDongBtn.gameObject.SetActive(false);
            m_HuoDongDiamondBtn.gameObject.SetActive(true);
            m_HuoDongDiamondIcon.color = SingleDataMgr<RewardBagDataMgr>.Instance.DiamondRewardBagData.IconColor;
        }
        else
        {
            m_HuoDongDiamondBtn.gameObject.SetActive(false);
        }
    }

    private void ShowHuoDongPanel(PointerEventData data)
    {
        // Builds the popup data from the current reward bag's name and reward. The RewardAction
        // callback calls UpdateRewardBag on the manager.
        RewardInfoData rewardInfoData = new RewardInfoData(SingleDataMgr<RewardBagDataMgr>.Instance.CurRewardBagData.BagName, 
            SingleDataMgr<RewardBagDataMgr>.Instance.CurRewardBagData.Reward);
        rewardInfoData.RewardAction = delegate
        {
            SingleDataMgr<RewardBagDataMgr>.Instance.UpdateRewardBag();
        };
        RewardBagPanel panel = Singleton<UIManager>.Instance.GetPanel<RewardBagPanel>();
        panel.InitData(rewardInfoData);
        panel.Open();
    }
    private void ShowDiamondHuoDongPanel(PointerEventData data)
    {
        // Same as ShowHuoDongPanel, but uses the diamond bag's data and calls
        // UpdateDiamondRewardBagData from its callback.
        RewardInfoData rewardInfoData = new RewardInfoData(SingleDataMgr<RewardBagDataMgr>.Instance.DiamondRewardBagData.BagName,
            SingleDataMgr<RewardBagDataMgr>.Instance.DiamondRewardBagData.Reward);
        rewardInfoData.RewardAction = delegate
        {
            SingleDataMgr<RewardBagDataMgr>.Instance.UpdateDiamondRewardBagData();
        };
        RewardBagPanel panel = Singleton<UIManager>.Instance.GetPanel<RewardBagPanel>();
        panel.InitData(rewardInfoData);
        panel.Open();
    }

    private void ShowGoldStrategistPanel(PointerEventData data)
    {
        // InitData(null) is called before Open. Both calls fetch the same panel from UIManager.
        Singleton<UIManager>.Instance.GetPanel<GoldStrategistPanel>().InitData(null);
        Singleton<UIManager>.Instance.GetPanel<GoldStrategistPanel>().Open();
    }
    /// <summary>
    /// 金币活动倒计时
    /// </summary>
    /// <param name="num"></param>
    private void ShowCoinCountDown(int num)
    {
        // Hides the text once the value is 0 or below, but still writes the formatted value into
        // it.
        m_CoinCountDownText.gameObject.SetActive(num>0);
        m_CoinCountDownText.text = Tools.GetTime(num);
    }
    /// <summary>
    /// 展示战斗状态Tip（如关卡、胜利、失败、收兵）
    /// </summary>
    /// <param name="stateType"></param>
    /// <param name="level"></param>
    public void ShowBattleTips(GlobalEnum.BattleState stateType,int level = 0)
    {
        // These defaults apply to a state that no case matches: empty text, white background and
        // no sprite.
        string tipString = "";
        Sprite sprite = null;
        Color color = Color.white;
        switch (stateType)
        {
            case GlobalEnum.BattleState.victory:
                // Each state has its own RGB tint, all with alpha 142/255, plus its own sprite
                // index and text. Only LevelStart uses the level argument, formatted into its
                // text.
                color = new Color(255/255f,191/255f,43/255f,142/255f);
                sprite = m_SpritesList[0];
                tipString = "胜利";
                break;
            case GlobalEnum.BattleState.LevelStart:
                color = new Color(255/255f, 43/255f, 43/255f, 142/255f);
                sprite = m_SpritesList[1];
                tipString = string.Format("{0}关", level);
                break;
            case GlobalEnum.BattleState.Fail:
                color = new Color(100/255f, 100/255f, 100/255f, 142/255f);
                sprite = m_SpritesList[2];
                tipString = "失败";
                break;
            case GlobalEnum.BattleState.End:
                color = new Color(43 / 255f, 107 / 255f, 255 / 255f, 142 / 255f);
                sprite = m_SpritesList[3];
                tipString = "收兵";
                break;
        }

        m_TextTips.text = tipString;
        m_ImageBg.color = color;
        m_ImageIcon.sprite = sprite;
        m_ImageIcon.SetNativeSize();
        // Trace: with a screen 1080 wide and a tip 400 wide, the tip starts at local x 540 + 200 =
        // 740 and y 262. It slides to 0 in 0.3 s, then to -400.
        float transWidth = m_TipsGo.transform.GetComponent<RectTransform>().rect.width;
        float halfWidth = transWidth /2;
        m_TipsGo.transform.localPosition = new Vector3(Screen.width / 2 + halfWidth,262,0f);
        m_TipsGo.SetActive(true);
        ShortcutExtensions.DOLocalMoveX(m_TipsGo.transform,0f,0.3f);

        // The 1 s delay is counted from this call, so it includes the 0.3 s slide-in. The tip then
        // slides out and is deactivated when that tween completes.
        Singleton<TimeMgr>.Instance.AddTask(1f, false,delegate
        {
            ShortcutExtensions.DOLocalMoveX(m_TipsGo.transform,-transWidth,0.3f).OnComplete(delegate
            {
                m_TipsGo.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Detaches only the egg and hatch click handlers. AddPanelBtnEvent re-attaches them, and
    /// RegisterEvents also adds them on open.
    /// </summary>
    public void RemovePanelBtnEvent()
    {
        UIEvent.RemoveListener(m_BtnEggRandom.gameObject, EventTriggerType.PointerClick, OnBtnEggRandom);
        UIEvent.RemoveListener(m_BtnHatch.gameObject, EventTriggerType.PointerClick, OnBtnHatch);
    }

    public void AddPanelBtnEvent()
    {
        UIEvent.AddListener(m_BtnEggRandom.gameObject, EventTriggerType.PointerClick, OnBtnEggRandom);
        UIEvent.AddListener(m_BtnHatch.gameObject, EventTriggerType.PointerClick, OnBtnHatch);
    }

    /// <summary>
    /// Kill(false) stops each tween without jumping it to its end value. This is why both play
    /// methods set their start positions explicitly.
    /// </summary>
    private void ClearTweens()
    {
        for (int i = 0; i < m_Tweeners.Count; i++)
        {
            m_Tweeners[i].Kill(false);
        }
        m_Tweeners.Clear();
    }

    /// <summary>
    /// Pops the button from scale 0 to 1 in 0.3 s with an overshoot ease. The tween is not stored,
    /// so ClearTweens leaves it running.
    /// </summary>
    private void SetBtnTween(UIButton btn)
    {
        btn.transform.localScale = Vector3.zero;
        ShortcutExtensions.DOScale(btn.transform, Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Staggered slide-in: each element gets everyDuration × (i + 1). With 4 right-side elements,
    /// everyDuration is 0.2 and the durations are 0.2, 0.4, 0.6 and 0.8 s. The left list reuses the
    /// same everyDuration.
    /// </summary>
    public void PlayForwardTween()
    {
        ClearTweens();
        float everyDuration = TWEENDURATION / m_RightTrans.Count;

        for (int i = 0; i < m_RightTrans.Count; i++)
        {
            RectTransform item = m_RightTrans[i];
            item.localPosition = new Vector3(TWEENLIMIT, item.localPosition.y, 0f);
            m_Tweeners.Add(ShortcutExtensions.DOLocalMoveX(item, 0, everyDuration * (i+1)).SetEase(Ease.OutBack));
        }
        for (int i = 0; i < m_LeftTrans.Count; i++)
        {
            RectTransform item = m_LeftTrans[i];
            item.localPosition = new Vector3(-TWEENLIMIT, item.localPosition.y, 0f);
            m_Tweeners.Add(ShortcutExtensions.DOLocalMoveX(item, 0, everyDuration * (i + 1)).SetEase(Ease.OutBack));
        }

        SetBtnTween(m_BtnEggRandom);
        SetBtnTween(m_BtnHatch);
    }  

    /// <summary>
    /// Slide-out: every element jumps to x = 0 and moves to ±TWEENLIMIT in the same single
    /// everyDuration, for example 0.2 s with 4 right-side elements, with no stagger.
    /// </summary>
    public void PlayBackWardTween()
    {
        ClearTweens();
        float everyDuration = TWEENDURATION / m_RightTrans.Count;

        for (int i = 0; i < m_RightTrans.Count; i++)
        {
            RectTransform item = m_RightTrans[i];
            item.localPosition = new Vector3(0, item.localPosition.y, 0f);
            m_Tweeners.Add(ShortcutExtensions.DOLocalMoveX(item, TWEENLIMIT, everyDuration).SetEase(Ease.OutBack));
        }
        for (int i = 0; i < m_LeftTrans.Count; i++)
        {
            RectTransform item = m_LeftTrans[i];
            item.localPosition = new Vector3(0, item.localPosition.y, 0f);
            m_Tweeners.Add(ShortcutExtensions.DOLocalMoveX(item, -TWEENLIMIT, everyDuration).SetEase(Ease.OutBack));
        }

        SetBtnTween(m_BtnEggRandom);
        SetBtnTween(m_BtnHatch);
    }




    /// <summary>
    /// Keyboard shortcuts: pressing M replays the slide-in and N the slide-out.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            PlayForwardTween();
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            PlayBackWardTween();
        }
    }
    /// <summary>
    /// Opens the mask first. Only in its open callback is the guide opened and given that mask, so
    /// the guide always has a mask instance to work with.
    /// </summary>
    public void  PlayGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            var mask = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
            mask.InitData("");
            mask.Open(()=>
            {

                var guide = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                guide.InitData(mask);
                guide.Open();
            });

        }
           
    }

    /// <summary>
    /// Re-activates the mask and guide objects without calling Open, keeping their current guide
    /// state.
    /// </summary>
    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(true);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Deactivates the mask and guide objects without closing them, so ShowGuidePanel can bring
    /// them back unchanged.
    /// </summary>
    public void HideGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(false);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(false);
        }

    }
    
    /// <summary>
    /// Advances the guide step only while the guide is running.
    /// </summary>
    public void UpdateGuideStep()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }

    /// <summary>
    /// Forwards the vertical position of the guide content to GuidePanel. It defaults to 0.
    /// </summary>
    public void ChangeGuideContentPos(float anchoredPosY = 0f)
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().GuideContentPos(anchoredPosY);
        }
          
    }

    /// <summary>
    /// Closes the guide, then the mask, then advances the step, so the next step starts with both
    /// panels closed.
    /// </summary>
    public void CloseGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close();
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
          
    }
}
