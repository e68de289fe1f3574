/*
 * Dragon book browser. On open it sorts the book entries into four lists by DragonType and shows
 * the UR list. Four toggles switch the current list, and left and right buttons page through it
 * six entries at a time. m_PageStartIndex marks the first entry of the current page, and ShowItem
 * maps that page onto the item slots. Every tab change closes the detail panel, and PreClose
 * clears the lists and removes the listeners that PreOpen added, so a later open starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 龙之书界面
/// </summary>
public class DragonBookPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private List<DragonBookItem> m_BookItems = new List<DragonBookItem>();
    [SerializeField]
    private BookDragonPanel m_BookDragonPanel;
    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_LBtn;
    [SerializeField]
    private UIButton m_RBtn;
    [SerializeField]
    private Transform m_REndIcon;
    [SerializeField]
    private Transform m_LEndIcon;
    [SerializeField]
    private ToggleGroup m_TitleToggleGroup;
    [SerializeField]
    private Toggle m_ToggleR;
    [SerializeField]
    private Toggle m_ToggleSR;
    [SerializeField]
    private Toggle m_ToggleSSR;
    [SerializeField]
    private Toggle m_ToggleUR;

    private List<DragonbookInfo> m_InfosR = new List<DragonbookInfo>();
    private List<DragonbookInfo> m_InfosSR = new List<DragonbookInfo>();
    private List<DragonbookInfo> m_InfosSSR = new List<DragonbookInfo>();
    private List<DragonbookInfo> m_InfosUR = new List<DragonbookInfo>();
    /// <summary>
    /// After a tab is chosen this refers to one of the four lists rather than a copy, so clearing
    /// those lists in PreClose also empties it.
    /// </summary>
    private List<DragonbookInfo> m_CurInfos = new List<DragonbookInfo>();
    private const int m_ShowNum = 6;
    /// <summary>
    /// Only ever set to 0 or moved by m_ShowNum, so it stays a multiple of 6.
    /// </summary>
    private int m_PageStartIndex;
    private Color m_SelectColor;
    private Color m_NormalColor;

    private void Update()
    {
        // Checked every frame. With 14 entries, start 0 shows only the left end icon. At start 12,
        // 12 + 6 >= 14, so the right end icon shows as well. An empty list shows both icons.
        m_LEndIcon.gameObject.SetActive(m_PageStartIndex <= 0);
        m_REndIcon.gameObject.SetActive(m_PageStartIndex + m_ShowNum >= m_CurInfos.Count);
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        
        // Entries are sorted on every open, and PreClose clears the lists so that a second open
        // does not add them twice.
        Singleton<DragonbookMgr>.Instance.InitData();
        for (int i = 0; i < Singleton<DragonbookMgr>.Instance.DragonbookInfo.Count; i++)
        {
            DragonbookInfo info = Singleton<DragonbookMgr>.Instance.DragonbookInfo[i];
            switch (info.DragonType)
            {
                case GlobalEnum.DragonType.R:
                    m_InfosR.Add(info);
                    break;
                case GlobalEnum.DragonType.SR:
                    m_InfosSR.Add(info);
                    break;
                case GlobalEnum.DragonType.SSR:
                    m_InfosSSR.Add(info);
                    break;
                case GlobalEnum.DragonType.UR:
                    m_InfosUR.Add(info);
                    break;
                // Entries of any other type are left out of every tab.
                default:
                    break;
            }
        }

        m_ToggleR.onValueChanged.AddListener(RefreshRPanel);
        m_ToggleSR.onValueChanged.AddListener(RefreshSRPanel);
        m_ToggleSSR.onValueChanged.AddListener(RefreshSSRPanel);
        m_ToggleUR.onValueChanged.AddListener(RefreshURPanel);

        // Listeners are added first so that switching on the UR tab fills the first page; if UR is
        // already on, no change event fires, so the first page is filled here.
        if (m_ToggleUR.isOn)
        {
            RefreshURPanel(true);
        }
        m_ToggleUR.isOn = true;
        // Select gives the UR toggle the UI selection.
        m_ToggleUR.Select();

        // PreClose removes these with the same handlers, so reopening does not stack click
        // handlers.
        UIEvent.AddListener(m_RBtn.gameObject, EventTriggerType.PointerClick, RightPage);
        UIEvent.AddListener(m_LBtn.gameObject, EventTriggerType.PointerClick, LeftPage);
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }


    protected override void PreClose()
    {
        base.PreClose();
        m_InfosR.Clear();
        m_InfosSR.Clear();
        m_InfosSSR.Clear();
        m_InfosUR.Clear();
        m_ToggleR.onValueChanged.RemoveAllListeners();
        m_ToggleSR.onValueChanged.RemoveAllListeners();
        m_ToggleSSR.onValueChanged.RemoveAllListeners();
        m_ToggleUR.onValueChanged.RemoveAllListeners();

        UIEvent.RemoveListener(m_RBtn.gameObject, EventTriggerType.PointerClick, RightPage);
        UIEvent.RemoveListener(m_LBtn.gameObject, EventTriggerType.PointerClick, LeftPage);
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

    }

    private void LeftPage(PointerEventData data)
    {
        // The index changes only when the page is in range, so clicks on the first page do nothing.
        if (m_PageStartIndex - m_ShowNum >= 0)
        {
            m_PageStartIndex -= m_ShowNum;
            ShowItem(m_PageStartIndex);
        }
    }

    private void RightPage(PointerEventData data)
    {
        // Likewise clicks on the last page do nothing.
        if (m_PageStartIndex + m_ShowNum < m_CurInfos.Count)
        {
            m_PageStartIndex += m_ShowNum;
            ShowItem(m_PageStartIndex);
        }
    }

    private void ClosePanel(PointerEventData args)
    {
        Close();
    }

    private void RefreshRPanel(bool arg0)
    {
        // Runs on both the off and the on event, so the detail view from the previous tab is
        // closed.
        m_BookDragonPanel.CloseDragon();
        if (arg0)
        {
            // Each tab starts from its first page.
            m_PageStartIndex = 0;
            m_CurInfos = m_InfosR;
            ShowItem(0);
        }
    }
    private void RefreshSRPanel(bool arg0)
    {
        m_BookDragonPanel.CloseDragon();
        if (arg0)
        {
            m_PageStartIndex = 0;
            m_CurInfos = m_InfosSR;
            ShowItem(0);
        }
    }
    private void RefreshSSRPanel(bool arg0)
    {
        m_BookDragonPanel.CloseDragon();
        if (arg0)
        {
            m_PageStartIndex = 0;
            m_CurInfos = m_InfosSSR;
            ShowItem(0);
        }
    }
    private void RefreshURPanel(bool arg0)
    {
        m_BookDragonPanel.CloseDragon();
        if (arg0)
        {
            m_PageStartIndex = 0;
            m_CurInfos = m_InfosUR;
            ShowItem(0);
        }
    }
    private void ShowItem(int startIndex)
    {
        // Fills each slot from startIndex onward and hides slots past the end of the list. With 14
        // entries, 6 slots and startIndex 12, slots 0 and 1 get entries 12 and 13, and slots 2 to
        // 5 get null. The slot count comes from m_BookItems, while paging steps by m_ShowNum.
        for (int i = 0; i < m_BookItems.Count; i++)
        {
            DragonBookItem bookItem = m_BookItems[i];

            int index = startIndex + i;
            if (index < m_CurInfos.Count)
            {

                bookItem.InitItem(m_CurInfos[index]);
            }
            else
            {
                bookItem.InitItem(null);
            }
        }
    }

}
