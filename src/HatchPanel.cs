/*
 * The hatch screen panel. On Start it builds the room view and the bag. While open, it listens to
 * two buttons that leave for the eggbeater panel or return to the main panel. The guide helpers
 * below act only while the current player's guide state is Running, so grid and room code can call
 * them without checking that state themselves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class HatchPanel : CommUIPanel, INoviceGuide
{
    [SerializeField]
    private HatchRoomView m_HatchRoomView;
    [SerializeField]
    private HatchBag m_HatchBag;
    [SerializeField]
    private UIButton m_EggbeaterBtn;
    [SerializeField]
    private UIButton m_FightBtn;

    protected override void Start()
    {
        base.Start();
        m_HatchRoomView.InitView();
        m_HatchBag.InitView();
    }

    public override void InitData(object objet)
    {
    }

    protected override void InitPanel()
    {
    }

    /// <summary>
    /// Each open replays the guide and moves its content to y = -250. Listeners are added here and
    /// removed in PreClose, so each open/close pair leaves none behind.
    /// </summary>
    protected override void PreOpen()
    {
        base.PreOpen();
        PlayGuidePanel();
        ChangeGuideContentPos(-250f);
        UIEvent.AddListener(m_EggbeaterBtn.gameObject, EventTriggerType.PointerClick, OpenEggbeaterPanel);
        UIEvent.AddListener(m_FightBtn.gameObject, EventTriggerType.PointerClick, OpenFightPanel);
    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_EggbeaterBtn.gameObject, EventTriggerType.PointerClick, OpenEggbeaterPanel);
        UIEvent.RemoveListener(m_FightBtn.gameObject, EventTriggerType.PointerClick, OpenFightPanel);
    }

    private void OpenEggbeaterPanel(PointerEventData data)
    {
        Close(null);
        Singleton<UIManager>.Instance.GetPanel<EggbeaterPanel>().Open(null);
    }

    /// <summary>
    /// The guide is closed before the panel. Once the close completes, its callback replays the
    /// guide, and the main panel plays its forward tween.
    /// </summary>
    private void OpenFightPanel(PointerEventData data)
    {
        CloseGuidePanel();
        Close(()=>
        {
            PlayGuidePanel();
        });
        
        Singleton<UIManager>.Instance.GetPanel<MainPanel>().PlayForwardTween();
    }

    private void OnBtnPlayerInfoPanel(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<PlayerInfoPanel>().Open(null);
    }
}

//引导接口
public partial class HatchPanel
{
    /// <summary>
    /// Opens the mask with empty text first. Only after the mask has opened does the guide panel
    /// open, receiving the mask as its data.
    /// </summary>
    public void PlayGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            var maskPanel = Singleton<UIManager>.Instance.GetPanel<MaskPanel>();
            maskPanel.InitData("");
            maskPanel.Open(() => {
                var show = Singleton<UIManager>.Instance.GetPanel<GuidePanel>();
                show.InitData(maskPanel);
                show.Open(null);
            });
        }
    }

    /// <summary>
    /// Show and Hide only toggle the active state of the mask and guide, without Open or Close, so
    /// both panels keep their data.
    /// </summary>
    public void ShowGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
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
    /// Called on every egg tap, so each tap during the guide advances the step by one.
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
    /// Closes the guide and then the mask, and advances the guide step. It runs from the speed-up
    /// and collect buttons, so each of those clicks during the guide advances the step once.
    /// </summary>
    public void CloseGuidePanel()
    {
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            Singleton<UIManager>.Instance.GetPanel<GuidePanel>().Close(null);
            Singleton<UIManager>.Instance.GetPanel<MaskPanel>().Close(null);
            SingleDataMgr<GuideDataMgr>.Instance.UpdateGuideStep();
        }
    }
}
