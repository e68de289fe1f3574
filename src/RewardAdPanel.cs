/*
 * Offers a reward for watching an ad. InitData sets the title from a string argument, and the
 * button handlers are registered in PreOpen and removed in PreClose. A completed ad adds one to
 * the player's ad count, stops the turntable countdown and closes the panel. A failed ad leaves
 * the panel open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 看广告奖励面板
/// </summary>
public class RewardAdPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private TextMeshProUGUI m_TitleText;
    [SerializeField]
    UIButton m_CloseBtn;
    [SerializeField]
    UIButton m_ShowAdBtn;
    public override void InitData(object objet)
    {
        base.InitData(objet);

        // Non-string arguments leave the title text unchanged.
        if (objet is string)
        {
            m_TitleText.text = objet as string;
        }
    }

    protected override void PreOpen()
    {
        base.PreOpen();

        UIEvent.AddListener(m_ShowAdBtn.gameObject, EventTriggerType.PointerClick, ShowAd);
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

    }

    protected override void PreClose()
    {
        base.PreClose();

        UIEvent.RemoveListener(m_ShowAdBtn.gameObject, EventTriggerType.PointerClick, ShowAd);
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    void ShowAd(PointerEventData data)
    {
        // ActiveEvent(true) is matched by ActiveEvent(false) at the start of the callback for both
        // outcomes, so the toggle is always undone.
        UIManager.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (bool state) =>
        {
            UIManager.Instance.ActiveEvent(false);
            if (state)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                SingleDataMgr<TurntableDataMgr>.Instance.StopCountDown();

                Close();
            }
        });
    }

    //关闭面板
    void ClosePanel(PointerEventData data)
    {
        Close();
    }
}
