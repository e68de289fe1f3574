/*
 * Shows one bag egg with its count and lets the player drag it onto a hatch grid in
 * m_HatchRoomView. BeginDrag leaves m_EggTemp at the start spot and shows the count one lower.
 * Drag moves the egg image with the pointer. EndDrag either seizes an unlocked grid and commits
 * the lower count through the bag data, or restores the shown count. In both cases the image
 * returns to m_EggTemp's position. TempEggNum holds the count taken at drag start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
public class HatchBagEgg : MonoBehaviour
{
    [SerializeField]
    HatchRoomView m_HatchRoomView;
    [SerializeField]
    Image m_EggImage;
    [SerializeField]
    TextMeshProUGUI m_EggNum;
    [SerializeField]
    Image m_EggTemp;
    int m_SelectEggId;
    BagEggData m_EggData;
    int TempEggNum;
    void Start()
    {
        m_EggTemp.gameObject.SetActive(false);
        UIEvent.AddListener(m_EggImage.gameObject, EventTriggerType.BeginDrag, BeginDrag);
        UIEvent.AddListener(m_EggImage.gameObject, EventTriggerType.Drag, Drag);
        UIEvent.AddListener(m_EggImage.gameObject, EventTriggerType.EndDrag, EndDrag);
        // When the battle manager reports lost focus, RefreshImage puts the egg image back in its
        // slot.
        Singleton<BattleManager>.Instance.OnLoseFocusNotify += RefreshImage;
    }

    public void InitEgg(BagEggData eggData)
    {
        m_EggData = eggData;

        m_EggImage.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_EggData.EggSpritePath, AssetType.Atlas);
        m_EggNum.text = m_EggData.EggNum.ToString();
        m_SelectEggId = m_EggData.EggId;
        // The image is hidden when no eggs remain, while the count label stays visible.
        m_EggImage.gameObject.SetActive(m_EggData.EggNum > 0);
        m_EggNum.gameObject.SetActive(true);
        m_EggData.OnChangeNumNotify += EggNum;
        // During guide step 8, only egg 20001 is lifted onto the mask panel after half a second
        // and gets the hand-drag hint toward the room's GuideGrid child.
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running && SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id == 8)
        {
            if (m_EggData.EggId == 20001)
            {
                Singleton<TimeMgr>.Instance.AddTask(0.5f, false, () =>
                {
                    m_EggImage.transform.SetParent(Singleton<UIManager>.Instance.GetPanel<MaskPanel>().transform);
                    Singleton<UIManager>.Instance.GetPanel<GuidePanel>().HandDragAnim(m_EggImage.transform, m_HatchRoomView.transform.Find("GuideGrid"));
                });
            }
        }
        TempEggNum = m_EggData.EggNum;
    }

    public void NoHaveEgg()
    {
        m_EggImage.gameObject.SetActive(false);
        m_EggNum.gameObject.SetActive(false);
        if (m_EggData != null)
        {
            m_EggData.OnChangeNumNotify -= EggNum;
        }
    }

    public void BeginDrag(PointerEventData eventData)
    {

        if (m_EggData.NoHasEgg)
        {
            return;
        }
        // m_EggTemp takes the egg's sprite and start position, so a copy stays behind and EndDrag
        // can snap the image back to that spot.
        m_EggTemp.sprite = m_EggImage.sprite;
        m_EggTemp.transform.position = m_EggImage.transform.position;
        m_EggTemp.gameObject.SetActive(true);
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState!=(int)GlobalEnum.GuideState.Running)
        {
            // Outside the guide the image moves under the room view's parent so it can be dragged
            // across the room; during the guide it keeps its current parent.
            m_EggImage.transform.SetParent(m_HatchRoomView.transform.parent);
        }
       
        TempEggNum = m_EggData.EggNum;
        // The label drops by one at once, but the bag count changes only if the drop lands on a
        // free grid.
        EggNum(TempEggNum-1);
    }

    public void Drag(PointerEventData eventData)
    {
        // Follows Input.mousePosition through the main camera rather than the event data.
        Vector2 SpriteWorldPoint = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_EggImage.transform.position = SpriteWorldPoint;
    }

    public void EndDrag(PointerEventData eventData)
    {
        m_EggTemp.gameObject.SetActive(false);
        // OutBoundary tests the pointer's position, the drop point, against the slots; -1 means no
        // slot was hit.
        int gridIndex = m_HatchRoomView.OutBoundary(m_EggTemp.transform as RectTransform);

        if (gridIndex == -1)
        {
            EggNum(TempEggNum);
        }
        else
        {
            HatchGrid hatchGrid = m_HatchRoomView.GetGridByIndex(gridIndex);
            // Only an Unlock grid takes the egg; any other grid state, like a miss, just restores
            // the label.
            if (hatchGrid.m_GridData.State == (int)GlobalEnum.HatchGridState.Unlock)
            {
                hatchGrid.SetGridSeize(m_SelectEggId);
                Singleton<UIManager>.Instance.GetPanel<HatchPanel>().UpdateGuideStep();
                if(SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState==(int)GlobalEnum.GuideState.Running)
                {
                    m_EggImage.transform.SetParent(transform);
                }
                // The bag count is committed only here, as TempEggNum minus one.
                m_EggData.ChangeEggNum(TempEggNum - 1);
            }
            else
            {
                EggNum(TempEggNum);
            }

        }
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState != (int)GlobalEnum.GuideState.Running)
        {
            m_EggImage.transform.SetParent(transform);
        }
        // m_EggTemp still holds the start position from BeginDrag, so this returns the image to
        // its slot whatever the outcome.
        m_EggImage.transform.position = m_EggTemp.transform.position;
        m_EggImage.transform.localScale = Vector3.one;

        m_EggImage.gameObject.SetActive(!m_EggData.NoHasEgg);

    }
    void RefreshImage()
    {
        Tools.SetParent(m_EggImage.transform, transform);
        m_EggImage.rectTransform.anchoredPosition = new Vector2(4.5f, 103f);
        m_EggNum.text = TempEggNum.ToString();
        m_EggTemp.gameObject.SetActive(false);
    }

    void EggNum(int num)
    {
        m_EggNum.text = num.ToString();
        if (num <= 0)
        {
            m_EggTemp.gameObject.SetActive(false);
        }
    }
}
