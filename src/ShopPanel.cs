/*
 * Lists the shop entries. InitPanel loads the ShopTable rows once and starts an empty item list.
 * Each opening fills one ShopItem per row. The template is cloned under m_ItemTrans only when
 * there are more rows than existing clones, so later openings reuse the items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 商城面板
/// </summary>
public class ShopPanel : CenterScaleOpenPanel
{
    [SerializeField]
    UIButton m_BtnClose;
    [SerializeField]
    Transform m_ItemTrans;
    [SerializeField]
    ShopItem m_ShopItem;
    [SerializeField]
    ScrollRect m_ScrollRect;

    List<ShopTable> m_ShopTables;

    List<ShopItem> m_ItemsList;
    protected override void InitPanel()
    {
        base.InitPanel();

        m_ShopTables = Singleton<TableManager>.Instance.GetTables<ShopTable>();

        m_ItemsList = new List<ShopItem>();
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        RegisterEvents();
        InitShopItems();
    }
    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
    }

    void InitShopItems()
    {

        for (int i = 0; i < m_ShopTables.Count; i++)
        {
            // Clones are kept across openings; with 5 rows the first opening creates 5 items and
            // later openings only re-initialise them.
            if (m_ItemsList.Count <= i)
            {
                m_ItemsList.Add(Instantiate(m_ShopItem, m_ItemTrans));
            }

            m_ItemsList[i].InitData(m_ShopTables[i]);
        }

        // Scrolling is on only above three rows: 3 rows leave it disabled and 4 enable it.
        m_ScrollRect.enabled = m_ShopTables.Count > 3;
    }

    void RegisterEvents()
    {
        UIEvent.AddListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
    }

    void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
    }

    void OnBtnClose(PointerEventData data)
    {
        Close();
        // The analytics event is sent after Close is called.
        SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.CloseShopPopup);
    }
}
