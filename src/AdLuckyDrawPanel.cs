/*
 * Shows a countdown panel with three buttons. InitData parses the argument's string form into the
 * starting timer value. PreOpen draws that value and subscribes to the turntable data manager's
 * countdown notice, which redraws the text whenever it fires while the panel is open. The OK
 * button calls UIManager.ActiveEvent(true), and the no and close buttons both close the panel.
 * PreClose removes every listener that RegisterEvents added.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;


public class AdLuckyDrawPanel : CenterScaleOpenPanel
{

    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_OkBtn;
    [SerializeField]
    private UIButton m_NoBtn;

    [SerializeField]
    private TextMeshProUGUI m_CountDownText;

    private int m_Timer;

    public override void InitData(object objet)
    {
        base.InitData(objet);
        
        // ToString is called on the argument, so it must not be null. If the string is not an int,
        // TryParse sets m_Timer to 0 and PreOpen shows Tools.GetTime(0).
        int.TryParse(objet.ToString(),out m_Timer);
        
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        m_CountDownText.text= Tools.GetTime(m_Timer);
        RegisterEvents();
    }

    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
    }


    private void RegisterEvents()
    {
        UIEvent.AddListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, AdReward);
        UIEvent.AddListener(m_NoBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        // The same handler is removed in UnRegisterEvents, so each open adds exactly one
        // subscription and each close takes it away.
        SingleDataMgr<TurntableDataMgr>.Instance.OnCountDownNotify += UpdateTimerText;


    }

    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_OkBtn.gameObject, EventTriggerType.PointerClick, AdReward);
        UIEvent.RemoveListener(m_NoBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        SingleDataMgr<TurntableDataMgr>.Instance.OnCountDownNotify -= UpdateTimerText;
    }

    private void ClosePanel(PointerEventData data)
    {
        Close();
    }

    private void AdReward(PointerEventData data)
    {
        Singleton<UIManager>.Instance.ActiveEvent(true);
    }

    private void UpdateTimerText(int timer)
    {
        m_CountDownText.text = Tools.GetTime(timer);
    }

}
