/*
 * Shows the current player's head, level, title, description, experience and dragon count. PreOpen
 * fills every field once from the player and dragon-bag managers, then subscribes to their change
 * events so the panel updates while it is open. PreClose removes the same handlers and the
 * close-button listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class PlayerInfoPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private UIButton m_CloseBtn;

    [SerializeField]
    private Image m_Head;
    [SerializeField]
    private TextMeshProUGUI m_LevelNum;
    [SerializeField]
    private TextMeshProUGUI m_TitleName;
    [SerializeField]
    private TextMeshProUGUI m_ExpNum;
    [SerializeField]
    private Image m_ExpProgressIcon;
    [SerializeField]
    private TextMeshProUGUI m_DragonNum;
    [SerializeField]
    private TextMeshProUGUI m_Describe;

    /// <summary>
    /// Set by ChangeLevel. ChangeExpNum reads the level's experience target from it, so it must be
    /// set first.
    /// </summary>
    private PlayerInfoData m_Data;

    protected override void PreOpen()
    {
        base.PreOpen();

        // The order matters: ChangeLevel stores m_Data, which ChangeExpNum then reads.
        ChangeLevel(SingleDataMgr<WordManager>.Instance.CurPlayer.InfoData);
        ChangeExpNum(SingleDataMgr<WordManager>.Instance.CurPlayer.Exp);
        ChangeDragonNum();

        RegisterEvents();
    }

    protected override void PreClose()
    {
        base.PreClose();

        // Every handler added in RegisterEvents is removed here. Without this, the managers keep
        // calling into a closed panel.
        UnRegisterEvents();
    }

    private void RegisterEvents()
    {
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify += ChangeLevel;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerExpChangeNotify += ChangeExpNum;
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate += ChangeDragonNum;
    }
    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify -= ChangeLevel;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerExpChangeNotify -= ChangeExpNum;
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate -= ChangeDragonNum;
    }

    private void ClosePanel(PointerEventData data)
    {
        Close(null);
    }

    private void ChangeLevel(PlayerInfoData infoData)
    {
        m_Data = infoData;
        m_Head.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_Data.m_HeadPath, AssetType.Atlas);
        m_LevelNum.text = m_Data.lv.ToString();
        m_Describe.text = m_Data.m_Describe;
        m_TitleName.text = m_Data.m_SpecialName;
    }

    private void ChangeExpNum(int Exp)
    {
        // Example: Exp 30 with a target of 120 shows 30 / 120 and a fill of 0.25. The float cast
        // avoids integer division, which would give 0.
        m_ExpNum.text = Exp + " / " + m_Data.m_ExpNum;
        m_ExpProgressIcon.fillAmount = (float)Exp / m_Data.m_ExpNum;
    }

    private void ChangeDragonNum()
    {
        // The total is the number of rows in DragonsTable, so the text reads owned dragons over
        // all dragons.
        int num = Singleton<TableManager>.Instance.GetTables<DragonsTable>().Count;
        m_DragonNum.text = SingleDataMgr<DragonBagDataMgr>.Instance.DragonNum + " / " + num;
    }
}
