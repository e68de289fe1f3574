/*
 * Shows the dragon hatched from an egg, read from EggToDragonDataMgr, and offers keep, level-up or
 * ad-swap choices. PreOpen fills the panel and hooks the three buttons, and PreClose unhooks them.
 * Keeping and levelling up both end in ClosePanel, which adds the dragon to the bag, closes this
 * panel and the egg panel, and opens the experience panel. The ad button instead swaps the dragon
 * and closes only this panel. While the novice guide is running, the button layout is fixed, and
 * the mask and guide panels open after a short delay and are advanced and closed on keep.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GetDragonPanel : CenterScaleOpenPanel,INoviceGuide
{
    [SerializeField] private TextMeshProUGUI m_DragonName;
    [SerializeField] private Image m_DragonCard;
    [SerializeField] private Image m_DragonImage;
    [SerializeField] private TextMeshProUGUI m_HasText;
    [SerializeField] private TextMeshProUGUI m_LevelText;
    [SerializeField] private TextMeshProUGUI m_LevelUpText;
    [SerializeField] private UIButton m_OkBtn;
    [SerializeField] private UIButton m_UpBtn;
    [SerializeField] private UIButton m_AdAgainBtn;

    protected override void PreOpen()
    {
        base.PreOpen();

        // The 0.2 second task in RefreshPanel switches this ActiveEvent(true) back off, again only
        // while the guide is running.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.ActiveEvent(true);
        }

        RefreshPanel();
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_UpBtn.gameObject, EventTriggerType.PointerClick, UpDragonLevel);
        UIEvent.AddListener(m_AdAgainBtn.gameObject, EventTriggerType.PointerClick, AdChangeDragon);
    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_UpBtn.gameObject, EventTriggerType.PointerClick, UpDragonLevel);
        UIEvent.RemoveListener(m_AdAgainBtn.gameObject, EventTriggerType.PointerClick, AdChangeDragon);
    }

    private void RefreshPanel()
    {
        m_HasText.text = SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon ? "已拥有" : "";
        m_LevelText.text = SingleDataMgr<EggToDragonDataMgr>.Instance.DragonCurLevel.ToString();
        m_LevelUpText.text = SingleDataMgr<EggToDragonDataMgr>.Instance.DragonNextLevel.ToString();
        m_DragonName.text = SingleDataMgr<EggToDragonDataMgr>.Instance.DragonName;
        m_DragonImage.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(SingleDataMgr<EggToDragonDataMgr>.Instance.CardPath, AssetType.Atlas);
        m_DragonCard.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(SingleDataMgr<EggToDragonDataMgr>.Instance.PhotoPath, AssetType.Atlas);
        // The next-level text stays hidden until UpDragonLevel shows it.
        m_LevelText.gameObject.SetActive(true);
        m_LevelUpText.gameObject.SetActive(false);
        GuideDragon();
        // Runs once after 0.2 seconds. Outside the guide, every step inside does nothing, since
        // each one checks GuideState.
        Singleton<TimeMgr>.Instance.AddTask(0.2f, false, () =>
        {
            if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
            {
                Singleton<UIManager>.Instance.ActiveEvent(false);
            }
            PlayGuidePanel(); 
            ChangeGuideContentPos(-650);

        }, false);

    }

    private void DragonRepeat()
    {
        RectTransform upRectTransform = m_UpBtn.GetComponent<RectTransform>();
        RectTransform okRectTransform = m_OkBtn.GetComponent<RectTransform>();

        // When IsAgain is false, the ad button shows and the remaining button sits at x -188.
        // After a swap, the ad button hides and the remaining button is centred at 0. Exactly one
        // of keep and level-up shows: keep for a new dragon, level-up for one already in the bag.
        float posX = SingleDataMgr<EggToDragonDataMgr>.Instance.IsAgain ? 0 : -188;
        upRectTransform.anchoredPosition = new Vector2(posX, upRectTransform.anchoredPosition.y);
        okRectTransform.anchoredPosition = new Vector2(posX, okRectTransform.anchoredPosition.y);
        m_AdAgainBtn.gameObject.SetActive(!SingleDataMgr<EggToDragonDataMgr>.Instance.IsAgain);
        m_OkBtn.gameObject.SetActive(!SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon);
        m_UpBtn.gameObject.SetActive(SingleDataMgr<EggToDragonDataMgr>.Instance.IsBagHasDragon); 
    }

    private void GuideDragon()
    {
        // During the guide, the keep and ad buttons show and level-up hides, whatever IsAgain and
        // IsBagHasDragon say.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            RectTransform okRectTransform = m_OkBtn.GetComponent<RectTransform>();
            okRectTransform.anchoredPosition = new Vector2(-188, okRectTransform.anchoredPosition.y);
            m_OkBtn.gameObject.SetActive(true);
            m_UpBtn.gameObject.SetActive(false);
            m_AdAgainBtn.gameObject.SetActive(true);
        }
        else
        {
            DragonRepeat();
        }
    }

    private void UpDragonLevel(PointerEventData data)
    {
        // Hiding all three buttons first stops a second click during the 1.5 second animation.
        Singleton<AudioMgr>.Instance.Play(PathConfig.UPDRAGONLEVEL);
        m_OkBtn.gameObject.SetActive(false);
        m_UpBtn.gameObject.SetActive(false);
        m_AdAgainBtn.gameObject.SetActive(false);
        m_LevelUpText.gameObject.SetActive(true);

        RectTransform curLevel = m_LevelText.GetComponent<RectTransform>();
        RectTransform upLevel = m_LevelUpText.GetComponent<RectTransform>();

        m_LevelText.DOFade(0, 1.5f).SetEase(Ease.InCubic);
        m_LevelUpText.DOFade(1, 1.5f).SetEase(Ease.InCubic);

        // The next level starts 38 units below the current one and rises 38 units back to its row,
        // while the current level fades out and the next fades in. ClosePanel runs only when the
        // rise completes, so a level-up also adds the dragon to the bag.
        upLevel.anchoredPosition = new Vector2(curLevel.anchoredPosition.x, curLevel.anchoredPosition.y - 38f);
        upLevel.DOAnchorPosY(upLevel.anchoredPosition.y + 38f, 1.5f).SetEase(Ease.OutCubic).OnComplete(() =>{
            // The current level is reset to opaque white so that a later open does not begin
            // with a faded text, and the next level to clear white so a later level-up fades it in.
            m_LevelText.color = Color.white;
            m_LevelUpText.color = new Color(1f, 1f, 1f, 0f);
            ClosePanel(data);
        });
    }

    private void ClosePanel(PointerEventData data)
    {
        // Runs for both keep and level-up. During the guide, a second AddDragon call passes the
        // DRAGONBAG config's Num value as the dragon id.
        SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(SingleDataMgr<EggToDragonDataMgr>.Instance.CurDragonId);
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            InitConfigTable initConfig = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.DRAGONBAG);
            SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(initConfig.Num);

        }

        // CloseGuidePanel advances the guide step before it closes the guide and mask panels.
        CloseGuidePanel();


        Close(null);
        Singleton<UIManager>.Instance.GetPanel<EggToDragonPanel>().Close(null);
        ChangePlayerExpPanel panel = Singleton<UIManager>.Instance.GetPanel<ChangePlayerExpPanel>();
        panel.InitData(SingleDataMgr<EggToDragonDataMgr>.Instance.EggAddExp);

        panel.Open(()=> {
            panel.AddExp();
        });


    }

    private void AdChangeDragon(PointerEventData data)
    {
        // Events are switched on before the ad and switched off in its callback, whether or not
        // the ad succeeded. On failure the panel stays open with its buttons. On success the ad is
        // counted and the dragon swapped, but nothing is added to the bag and the experience panel
        // is not opened.
        Singleton<UIManager>.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (b)=> {
            if (b)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                SingleDataMgr<EggToDragonDataMgr>.Instance.ChangeDragon();
                Close(null);
            }
            Singleton<UIManager>.Instance.ActiveEvent(false);
        });
    }

    //新手引导

    public void PlayGuidePanel()
    {
        // The guide panel opens from the mask panel's open callback and receives the mask panel as
        // its data, so the mask always opens first.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
                MaskPanel maskPanel = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
                maskPanel.InitData("");
                maskPanel.Open(() =>
                {
                    GuidePanel guidePanel = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                    guidePanel.InitData(maskPanel);
                    guidePanel.Open(null);
                });

        }
    }

    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            // Show and hide only toggle the active state of the mask and guide panels. Unlike
            // CloseGuidePanel, they leave the guide step unchanged.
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

    public void UpdateGuideStep()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }

    public void ChangeGuideContentPos(float anchoredPosY = 0f)
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
                Singleton<UIManager>.Instance.GetPanel<GuidePanel>().GuideContentPos(anchoredPosY);

        }
    }

    public void CloseGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
                Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close(null);
                Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close(null);

        }
    }
}
