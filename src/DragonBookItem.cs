/*
 * One slot in the dragon book grid. InitItem shows or hides the slot for an entry, loading its
 * sprite and graying it when locked. A click on an unlocked entry opens that entry in the shared
 * detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 龙之书item
/// </summary>
public class DragonBookItem : MonoBehaviour
{
    [SerializeField]
    private Material m_GrayMat;
    [SerializeField]
    private BookDragonPanel m_BookDragonPanel;
    [SerializeField]
    private Image m_Image;

    private Button m_OpenDetailPanelBtn;
    private DragonbookInfo m_DataInfo;
    private void Start()
    {
        m_OpenDetailPanelBtn = GetComponent<Button>();
        // The Button is looked up on this same object, so the item must sit on a GameObject that
        // has one.
        m_OpenDetailPanelBtn.onClick.AddListener(OpenDetailPanel);
    }

    public void InitItem(DragonbookInfo _info)
    {
        m_DataInfo = _info;
        if (m_DataInfo != null)
        {
            gameObject.SetActive(true);
            m_Image.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_DataInfo.Path, AssetType.Atlas);
            // A null material restores the Image's default UI material, so a reused slot loses the
            // gray look when its entry is unlocked.
            m_Image.material = m_DataInfo.Lock ? m_GrayMat : null;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OpenDetailPanel()
    {
        // Locked or empty slots ignore clicks.
        if (m_DataInfo != null && !m_DataInfo.Lock)
        {
            m_BookDragonPanel.Open(m_DataInfo);
        }
    }
}
