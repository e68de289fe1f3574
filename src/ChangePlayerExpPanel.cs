/*
 * Shows the player's level, title, head picture and experience bar, animates a given experience
 * gain, and pays a diamond reward. InitData takes the gain and draws the compact layout from the
 * current data. AddExp animates the counter and bar, switches to the level-up layout when the gain
 * reaches the level's threshold, and then commits the experience to the player. The get button
 * pays the reward once, and the double button pays twice after a rewarded ad succeeds; both close
 * the panel. During the novice guide, UIManager.ActiveEvent is set around the animation and the
 * guide overlay is reopened afterwards.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 玩家增加经验界面
/// </summary>
public class ChangePlayerExpPanel : CenterScaleOpenPanel, INoviceGuide
{
    [SerializeField]
    private RectTransform m_NodeBg;
    [SerializeField]
    private RectTransform m_NodeTitleBg;

    [SerializeField]
    private RectTransform m_NodeTitle;
    [SerializeField]
    private RectTransform m_NodeTitleText;
    [SerializeField]
    private Transform m_UpLevel;




    [SerializeField]
    private Image m_Head;
    [SerializeField]
    private TextMeshProUGUI m_Level;
    [SerializeField]
    private TextMeshProUGUI m_TitleName;

    [SerializeField]
    private TextMeshProUGUI m_ExpNum;

    [SerializeField]
    private Image m_ExpPorgress;

    [SerializeField]
    private TextMeshProUGUI m_Reward;
    [SerializeField]
    private UIButton m_GetBtn;
    [SerializeField]
    private UIButton m_DoubleGetBtn;
    [SerializeField]
    private UIButton m_CloseBtn;

    private int m_AddExpNum;
    // The level the exp was added at: its Reward is the one shown and paid, not the next level's.
    private PlayerInfoData m_RewardData;


    float animTime = 0.5f;


    public override void InitData(object objet)
    {
        base.InitData(objet);

        // Only an int argument sets up the panel; any other value leaves the previous gain and
        // layout.
        if (objet is int num)
        {
            m_AddExpNum = num;
            RefreshPanel(false);
            UpdatePanel(SingleDataMgr<WordManager>.Instance.CurPlayer.InfoData);
        }
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        // During the guide, the ActiveEvent(true) set here is turned back off by
        // ActiveEvent(false) once AddExp commits the experience.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            Singleton<UIManager>.Instance.ActiveEvent(true);
        }
        RegisterEvents();
    }


    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
    }

    private void RegisterEvents()
    {
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        UIEvent.AddListener(m_GetBtn.gameObject, EventTriggerType.PointerClick, GetReward);
        UIEvent.AddListener(m_DoubleGetBtn.gameObject, EventTriggerType.PointerClick, DoubleGetBtn);

        // Because UpdatePanel listens to the player's level-change notice, it redraws head, title,
        // level and bar from the new level's data after a level-up is committed.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify += UpdatePanel;
    }


    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        UIEvent.RemoveListener(m_GetBtn.gameObject, EventTriggerType.PointerClick, GetReward);
        UIEvent.RemoveListener(m_DoubleGetBtn.gameObject, EventTriggerType.PointerClick, DoubleGetBtn);

        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify -= UpdatePanel;
    }


    private void ClosePanel(PointerEventData data)
    {
        Close();
    }

    private void GetReward(PointerEventData data)
    {
        // m_RewardData is set only in AddExp, so both reward buttons depend on AddExp having run
        // first.
        Reward(m_RewardData.m_Reward);
    }

    private void DoubleGetBtn(PointerEventData data)
    {
        Singleton<UIManager>.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (b =>
        {
            // ActiveEvent is reset whatever the ad result. The doubled reward is paid only when
            // the callback passes true; otherwise the panel stays open.
            Singleton<UIManager>.Instance.ActiveEvent(false);
            if (b)
            {
                Reward(m_RewardData.m_Reward * 2);
            }
        }));
    }

    private void Reward(int rewardNum)
    {
        // The diamonds are added first. Then the guide step advances and its overlay closes. After
        // the panel's close completes, the guide content is reset to 0 and the overlay reopens
        // 0.03 s later.
        SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(rewardNum);
        CloseGuidePanel();
        Close(() =>
        {
            ChangeGuideContentPos(0f);
            Singleton<TimeMgr>.Instance.AddTask(0.03f, false, () =>
           {
               PlayGuidePanel();
           });
        }
        );
    }


    public void AddExp()
    {
        PlayerInfoData data = SingleDataMgr<WordManager>.Instance.CurPlayer.InfoData;
        m_RewardData = data;
        // The target is current experience plus the gain, and a level-up is reached when it meets
        // the level's m_ExpNum. Example: 80 exp, gain 50 and threshold 100 give 130, a level-up,
        // with a bar target of 1.3, which fills the bar.
        int valueNum= SingleDataMgr<WordManager>.Instance.CurPlayer.Exp+ m_AddExpNum;

        bool isUpLevel = valueNum >= data.m_ExpNum;
        int textValue = 0;
        // The counter text counts up from 0, not from the current experience, to the target over
        // animTime, shown against the old threshold.
        DOTween.To(() => textValue, x => textValue = x, valueNum, animTime).SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                m_ExpNum.text = textValue + " / " + data.m_ExpNum;
            });
        float amount = (float)valueNum /(float) data.m_ExpNum;
        m_ExpPorgress.DOFillAmount(amount, animTime).SetEase(Ease.OutCubic)
            .OnComplete(() =>
            {
                if (isUpLevel)
                {
                    m_Reward.text = "获得" + data.m_Reward + "钻石";

                    RefreshPanel(true);
                }
                // Experience is committed only 0.05 s after the bar finishes, so the whole
                // animation runs on the old level's data. Afterwards the guide overlay reopens
                // with its content at -450.
                Singleton<TimeMgr>.Instance.AddTask(0.05f, false, () =>
                {
                    SingleDataMgr<WordManager>.Instance.CurPlayer.AddPlayerExp(m_AddExpNum);
                    if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
                    {
                        Singleton<UIManager>.Instance.ActiveEvent(false);
                    }
                    PlayGuidePanel();
                    ChangeGuideContentPos(-450f);
                });
            });
    }


    private void UpdatePanel(PlayerInfoData data)
    {

        m_Head.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(data.m_HeadPath, AssetType.Atlas);
        m_TitleName.text = data.m_SpecialName;
        m_Level.text = " " + data.lv;
        m_ExpNum.text = SingleDataMgr<WordManager>.Instance.CurPlayer.Exp + " / " + data.m_ExpNum;

        // The float cast avoids integer division: 30 exp of 100 gives 0.3, not 0.
        m_ExpPorgress.fillAmount = (float)SingleDataMgr<WordManager>.Instance.CurPlayer.Exp / data.m_ExpNum;

    }

    private void RefreshPanel(bool isUpLevel)
    {
        // There are two fixed layouts. The level-up one shows m_UpLevel, makes the background 562
        // tall, and raises the title and close button. The compact one hides m_UpLevel and uses a
        // 393.4 tall background.
        if (isUpLevel)
        {
            m_UpLevel.gameObject.SetActive(true);
            m_NodeBg.sizeDelta = new Vector2(832, 562);

            m_NodeTitleBg.sizeDelta = new Vector2(795, 80);
            m_NodeTitleBg.anchoredPosition = new Vector2(0f, -59f);

            m_NodeTitle.sizeDelta = new Vector2(795, 80);
            m_NodeTitle.anchoredPosition = new Vector2(0f, -59f);

            m_NodeTitleText.anchoredPosition = new Vector2(0f, 225);

            m_CloseBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -50f);
        }
        else
        {
            m_UpLevel.gameObject.SetActive(false);
            m_NodeBg.sizeDelta = new Vector2(832, 393.4f);

            m_NodeTitleBg.sizeDelta = new Vector2(795, 80);
            m_NodeTitleBg.anchoredPosition = new Vector2(0f, -142.5f);

            m_NodeTitle.sizeDelta = new Vector2(795, 80);
            m_NodeTitle.anchoredPosition = new Vector2(0f, -142.5f);

            m_NodeTitleText.anchoredPosition = new Vector2(0f, 140f);

            m_CloseBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -140f);
        }
    }



    #region 接口实现 新手引导

    public void PlayGuidePanel()
    {
        // Same routine as in BuyingTipsPanel: the mask opens first, and the guide panel opens in
        // its callback with the mask passed in; nothing happens outside the guide state.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            MaskPanel maskPanel = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
            maskPanel.InitData("");
            maskPanel.Open(delegate
            {
                GuidePanel panel = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                panel.InitData(maskPanel);
                panel.Open();
            });
        }
    }



    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(true);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(true);
        }
    }

    public void HideGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().gameObject.SetActive(false);
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().gameObject.SetActive(false);
        }
    }

    public void UpdateGuideStep()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }

    public void ChangeGuideContentPos(float anchoredPosY = 0f)
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().GuideContentPos(anchoredPosY);
        }
    }

    public void CloseGuidePanel()
    {
        // The guide step advances before guide and mask close, so taking a reward moves the guide
        // on by one.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close();
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
        }
    }
    #endregion
}
