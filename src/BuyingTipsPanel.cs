/*
 * Asks the player to confirm spending coins or diamonds on something described by a
 * BuyingTipsData. InitData stores the data. PreOpen wires the buttons and the data's amount-change
 * notice, then shows the title, the amount and the matching currency icon. The OK button checks
 * the player's balance, deducts the amount and runs the data's click callback. While the novice
 * guide runs, closing advances the guide one step and reopens the guide overlay once the panel has
 * closed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class BuyingTipsPanel : UIBasePanel, INoviceGuide
{
    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_OkBtn;

    [SerializeField]
    private Transform m_DiamondIcon;
    [SerializeField]
    private Transform m_CoinIcon;
    [SerializeField]
    private TextMeshProUGUI m_ConentText;

    private BuyingTipsData m_Data;

    public override void InitData(object objet)
    {
        // Any other argument leaves m_Data as it was. PreOpen dereferences m_Data, so a
        // BuyingTipsData must be given before the first open.
        if (objet is BuyingTipsData)
        {
            m_Data = objet as BuyingTipsData;
        }
    }
    protected override void InitPanel()
    {

    }

    protected override void PreOpen()
    {
        base.PreOpen();
        m_Data.OnChangeNumNotify += ChangeNum;
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, new Action<PointerEventData>(OkBtnClick));
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, new Action<PointerEventData>(ClosePanel));

        m_ConentText.text = m_Data.m_TitleStr + " " + m_Data.Num;
        ShowIconByType();
        PlayGuidePanel();
        // Guide content moves to -500 while this panel is up and to -250 in PreClose; both calls
        // do nothing outside the guide.
        ChangeGuideContentPos(-500f);
    }

    protected override void PreClose()
    {
        base.PreClose();
        m_Data.OnChangeNumNotify -= ChangeNum;
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, OkBtnClick);
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        ChangeGuideContentPos(-250f);
    }

    private void OkBtnClick(PointerEventData data)
    {
        // Only the coin and diamond type names shown by ShowIconByType pay. Any other m_TypeName
        // does nothing and the panel stays open.
        switch (m_Data.m_TypeName)
        {
            case "金币":
                // Too few coins opens a tip panel and returns without charging, which leaves this
                // panel open.
                if (SingleDataMgr<WordManager>.Instance.CurPlayer.Coins < m_Data.Num)
                {
                    TipPanel panel = Singleton<UIManager>.Instance.GetPanel<TipPanel>();
                    panel.InitData("金币不足");
                    panel.Open();
                    return;
                }
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(-m_Data.Num);
                // The charge is applied before the callback runs, and the panel closes only after
                // both.
                Tools.Notify(m_Data.m_OnClickNotify);
                ClosePanel(data);
                break;
            case "钻石":

                if (SingleDataMgr<WordManager>.Instance.CurPlayer.Diamonds < m_Data.Num)
                {
                    // Too few diamonds opens the shop instead and returns without charging.
                    Singleton<UIManager>.Instance.GetPanel<ShopPanel>().Open();
                    return;
                }
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(-m_Data.Num);
                Tools.Notify(m_Data.m_OnClickNotify);
                ClosePanel(data);
                break;
            default:
                break;
        }
    }

    private void ClosePanel(PointerEventData data)
    {
        // The guide step advances and the overlay closes first. Once this panel's close completes,
        // a 0.1 s timer reopens the overlay for the next step.
        CloseGuidePanel();
        Close(() =>
        {
            Singleton<TimeMgr>.Instance.AddTask(0.1f, false, () =>
            {
                PlayGuidePanel();
            });
        });
    }


    private void ShowIconByType()
    {
        m_CoinIcon.gameObject.SetActive(m_Data.m_TypeName.Equals("金币"));
        m_DiamondIcon.gameObject.SetActive(m_Data.m_TypeName.Equals("钻石"));
    }

    public void ChangeNum(int num)
    {
        m_ConentText.text =m_Data.m_TitleStr+" "+ num;
    }

    #region 接口实现 新手引导

    public void PlayGuidePanel()
    {
        // The mask opens first, and the guide panel opens only in the mask's open callback, with
        // the mask passed in. This and each guide method below act only while the player's guide
        // state is GuiderIng.
        if(SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState== GuideDataMgr.GuideState.GuiderIng)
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
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == GuideDataMgr.GuideState.GuiderIng)
        {
            // The step advances before guide and mask close, so each close through ClosePanel
            // during the guide moves it on by one.
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close();
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close();
        }
    }
    #endregion



}

/// <summary>
/// Carries the amount, the currency type name, the title text and the callback run after a paid
/// purchase. Num is set only by the constructor or SetNum, and each set raises OnChangeNumNotify
/// with the new value, which an open BuyingTipsPanel uses to redraw its text.
/// </summary>
[Serializable]
public class BuyingTipsData
{
    public Action<int> OnChangeNumNotify;

    private int m_Num;

    public int Num
    {
        get
        {
            return m_Num;
        }
        private set
        {
            // The field is stored before notifying, so a listener that reads Num sees the new
            // value.
            m_Num = value;
            Tools.Notify<int>(OnChangeNumNotify, value);
        }
    }

    public string m_TypeName;
    public string m_TitleStr;
    public Action m_OnClickNotify;

    public BuyingTipsData(int _num, string _typeName, string _title, Action _OnClickNotify)
    {
        Num = _num;
        this.m_TypeName = _typeName;
        this.m_TitleStr = _title;
        this.m_OnClickNotify = _OnClickNotify;
    }

    public void SetNum(int _num)
    {
        Num = _num;
    }
}
