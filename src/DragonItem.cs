/*
 * Shows one dragon as a draggable card in the bag UI and lets the player drop it onto the
 * battlefield to spawn that dragon. Begin-drag moves the card under the bag rect and shows a
 * frame, drag keeps it under the pointer in that rect's space, and pointer-up either sends it back
 * to its original slot or spawns a battle entity at the drop point. The card also refills itself
 * when bag data changes and snaps back when the battle manager reports lost focus. Both
 * subscriptions are made in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class DragonItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_TextName;
    [SerializeField]
    private TextMeshProUGUI m_TextRace;
    [SerializeField]
    private TextMeshProUGUI m_TextLv;
    [SerializeField]
    private Image m_ImgCard;
    [SerializeField]
    private Image m_ImgIcon;
    [SerializeField]
    private Image m_ImgFoot;       //眷龙脚的单独贴图

    private DragonActor m_ActorData;
    /// <summary>
    /// Sibling index that ResetItem restores, so a returned card lands back in its own place in the
    /// bag list.
    /// </summary>
    private int m_InitIndex;        //物品移动至龙背包中的本来的位置下标
    /// <summary>
    /// Set only when a drag begins, so it stays null for a card that was never dragged.
    /// </summary>
    private RectTransform m_BagRect;
    private UIButton m_Button;

    /// <summary>
    /// Frame instance loaded once per card and parented under it; it is visible only during a drag.
    /// </summary>
    private GameObject m_CardFrame;

    private void Awake()
    { 
        UIEvent.AddListener(gameObject, EventTriggerType.BeginDrag, OnItemBeginDrag);
        UIEvent.AddListener(gameObject, EventTriggerType.Drag, OnItemDrag);
        UIEvent.AddListener(gameObject, EventTriggerType.EndDrag, OnItemEndDrag);
        UIEvent.AddListener(gameObject, EventTriggerType.PointerUp, OnPointUp);
        UIEvent.AddListener(gameObject, EventTriggerType.PointerClick, OnItemClick);

        // These two handlers must be unsubscribed in OnDestroy, or the managers would keep calling
        // into a destroyed card.
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate += DragonDataUpdate;

        Singleton<BattleManager>.Instance.OnLoseFocusNotify += ResetItem;

        m_CardFrame = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>("Prefabs/Spine/UI/CardFrame/CardFrame", AssetType.Prefab);
        m_CardFrame.SetActive(false);
        Tools.SetParent(m_CardFrame.transform, transform);
    }

    /// <summary>
    /// 填充显示
    /// </summary>
    public void SetDragonItemData(DragonActor data,int index)
    {
        gameObject.SetActive(true);

        m_InitIndex = index;
        m_ActorData = data;

        m_TextName.text = data.Name;
        m_TextLv.text = data.Level.ToString();
        m_TextRace.text = data.RaceName;

        m_ImgCard.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(data.ImgBox, AssetType.Atlas);
        m_ImgCard.SetNativeSize();

        m_ImgIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(data.ImgCard, AssetType.Atlas);
        m_ImgIcon.SetNativeSize();

        // The string "null" in the data marks a dragon with no separate foot sprite, so the foot
        // image is hidden instead of loaded.
        bool isShow = !data.ImgFoot.Equals("null");
        m_ImgFoot.gameObject.SetActive(isShow);    //有脚的龙显示，没有脚的龙隐藏
        if (isShow)
        {
            m_ImgFoot.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(data.ImgFoot, AssetType.Atlas);
            m_ImgFoot.SetNativeSize();
        }
    }

    /// <summary>
    /// 显示或隐藏物品
    /// </summary>
    /// <param name="isShow">true:显示</param>
    public void ShowItem(bool isShow)
    {
        gameObject.SetActive(isShow);
        m_CardFrame.SetActive(false);
    }

    /// <summary>
    /// 计算本地坐标
    /// </summary>
    private Vector2 GetLocalPosition(Vector2 position)
    {
        // Converts a screen point into m_BagRect's local space through the UI camera, which only
        // works after a drag has set m_BagRect.
        Vector2 localPosition = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_BagRect, position, 
            Singleton<UIManager>.Instance.GetCamera(), out localPosition);

        return localPosition;
    }

    protected void OnItemBeginDrag(PointerEventData data)
    {
        m_BagRect = Singleton<UIManager>.Instance.GetPanel<MainPanel>().BagRect;
        // The card is reparented to the bag rect so that the localPosition set during drag is in
        // the same space GetLocalPosition returns.
        transform.SetParent(m_BagRect);

        m_CardFrame.SetActive(true);
    }

    protected void OnItemDrag(PointerEventData data)
    {
        transform.localPosition = GetLocalPosition(data.position);
    }

    protected void OnItemEndDrag(PointerEventData data)
    {
        m_CardFrame.SetActive(false);
    }

    protected void OnPointUp(PointerEventData data)
    {
        // This check runs on every pointer release, including plain clicks, and a full roster
        // sends the card back before anything else.
        if (!Singleton<BattleManager>.Instance.IsGenerateDragonEntity())  //出战数量已满,不允许再出战
        {
            TipPanel.ShowInfo("最多只能出战5个战士");
            ResetItem();
            return;
        }
        if (m_BagRect != null)
        {
            // A release outside the bag rect spawns the dragon, and a release inside it only
            // returns the card.
            if (!m_BagRect.rect.Contains(GetLocalPosition(data.position)))
            {
                // The card goes back to its slot first, and a successful spawn then reports the
                // move with true below.
                ResetItem();
                Vector3 genPosi = Singleton<UIManager>.Instance.GetCamera().ScreenToWorldPoint(data.position);
                genPosi.z = 0;

                float limitHeight = Singleton<BattleManager>.Instance.AreaLimitTopLeftTrans.transform.position.y;
                // Clamps the spawn height to the top limit marker; for example, with the marker at
                // y 3 and a drop at y 4.2, the spawn y becomes 3.
                if (genPosi.y >= limitHeight)
                {
                    genPosi = new Vector3(genPosi.x, limitHeight, limitHeight);
                }
                // A null result means no entity was made, and the card has already been returned
                // to the bag.
                DragonEntity entity = Singleton<BattleManager>.Instance.GenerateDragonEntity(m_ActorData);
                if (entity != null)
                {
                    entity.InitData(m_ActorData, Singleton<BattleManager>.Instance.DragonRoot, genPosi, GlobalEnum.RoleEntityState.Empty);

                    // Records one event for the dragon's type; any other type records nothing.
                    switch (m_ActorData.Type)
                    {
                        case GlobalEnum.DragonType.R:
                            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.OperateR);
						break;
                        case GlobalEnum.DragonType.SR:
                            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.OperateSR);
						break;
                        case GlobalEnum.DragonType.SSR:
                            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.OperateSSR);
						break;
                        case GlobalEnum.DragonType.UR:
                            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.OperateUR);
						break;
                    }

                    SingleDataMgr<DragonBagDataMgr>.Instance.OnDragonItemToEntity(true, m_ActorData);
                    // The entity becomes Idle only after its dissolve animation completes.
                    entity.DissolveAnim(() => { entity.ChangeState(GlobalEnum.RoleEntityState.Idle); });

                    m_ActorData.ChangeBagState(false);  //从当前数据来设置出战中的状态
                }
            }
            else
            {
                ResetItem();
            }
        }
    }

    /// <summary>
    /// 重置自己
    /// </summary>
    private void ResetItem()
    {
        // Also called on lost focus, so it must work even when no drop happened.
        SingleDataMgr<DragonBagDataMgr>.Instance.OnDragonItemToEntity(false, m_ActorData);
        Transform bagTrans = Singleton<UIManager>.Instance.GetPanel<MainPanel>().DragonItemParent;
        transform.SetParent(bagTrans);
        transform.SetSiblingIndex(m_InitIndex);
    }

    /// <summary>
    /// 点击物品
    /// </summary>
    protected void OnItemClick(PointerEventData data)
    {
        // Skips clicks that end a drag, so dropping a card does not also open the detail panel.
        if (!data.dragging)
        {
            DragonPanel panel = Singleton<UIManager>.Instance.GetPanel<DragonPanel>();
            panel.InitData(m_ActorData.Id);
            panel.Open(null);
        }
    }

    /// <summary>
    /// 龙背包UI数据更新
    /// </summary>
    private void DragonDataUpdate()
    {
        if (m_ActorData == null)
        {
            return;
        }
        // Fetches the current actor by Guid and refills the card while keeping its original index.
        DragonActor actor = SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonActorByGuid(m_ActorData.Guid);
        SetDragonItemData(actor, m_InitIndex);
    }

    private void OnDestroy()
    {
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate -= DragonDataUpdate;
        Singleton<BattleManager>.Instance.OnLoseFocusNotify -= ResetItem;
    }

}
