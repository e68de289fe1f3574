/*
 * Popup that offers a rewarded ad for a doubled-coin period. InitData fills the text from
 * GoldStrategistDataMgr.TitleTime. A successful ad is counted for the player, closes the panel and
 * extends that manager's countdown by its full Time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GoldStrategistPanel : UIBasePanel
{
    [SerializeField] private UIButton m_CloseBtn;
    [SerializeField] private UIButton m_ShowAdsBtn;
    [SerializeField] private TextMeshProUGUI m_ConentText;
    public override void InitData(object objet)
    {
        m_ConentText.text = "获得金币变为2倍\n+" + SingleDataMgr<GoldStrategistDataMgr>.Instance.TitleTime + "分钟";
    }

    protected override void InitPanel()
    { 
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        // Listeners are added on every open and removed in PreClose, so opening again does not
        // stack handlers.
        UIEvent.AddListener(m_CloseBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_ShowAdsBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ShowAd);
    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_CloseBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_ShowAdsBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ShowAd);
    }

    private void ClosePanel(UnityEngine.EventSystems.PointerEventData data)
    {
        Close();
    }

    private void ShowAd(UnityEngine.EventSystems.PointerEventData data)
    {
        // ActiveEvent is switched on before the ad and back off in the callback, whatever the
        // result.
        Singleton<UIManager>.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (bool b) => {
            if (b)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                ClosePanel(data);
                // Because StartCountDown adds to the count, watching again while a countdown runs
                // extends it rather than restarting it.
                SingleDataMgr<GoldStrategistDataMgr>.Instance.StartCountDown(SingleDataMgr<GoldStrategistDataMgr>.Instance.Time);
            }
            Singleton<UIManager>.Instance.ActiveEvent(false);
        }
        );
    }
}
