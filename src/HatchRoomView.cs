/*
 * Holds the horizontal strip of rooms. InitView instantiates one room per HatchDataMgr entry. A
 * horizontal drag of at least m_DragDis world units pages the strip by one cell width with a 0.2 s
 * linear move, clamped at both ends. It also keeps the unlocked grids that HatchGrid.Unlock
 * registers, so callers can find the unlocked grid under the pointer and fetch it by index.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HatchRoomView : MonoBehaviour
{
    [SerializeField]
    private Transform m_RoomItem;
    [SerializeField]
    private Transform m_RoomParent;
    [SerializeField]
    private GridLayoutGroup m_RoomGroup;

    /// <summary>
    /// Minimum horizontal drag in world units that counts as a page turn.
    /// </summary>
    private float m_DragDis = 1f;
    private float m_RoomGroupWidth;
    private float m_RoomGroupHeight;
    /// <summary>
    /// Room count times cell width, accumulated in InitView.
    /// </summary>
    private float m_RoomGroupMaxWidth;
    private Vector3 m_MouseDownPos;

    private List<HatchGrid> m_HatchUnlockGridList = new List<HatchGrid>();
    

    /// <summary>
    /// Each new room is moved to first sibling, so the last data entry ends up first in the
    /// hierarchy. The width total only grows, so calling this a second time overstates it.
    /// </summary>
    public void InitView()
    {
        m_RoomGroupWidth = m_RoomGroup.cellSize.x;
        foreach (var data in SingleDataMgr<HatchDataMgr>.Instance.HatchRoomDataList)
        {
            m_RoomGroupMaxWidth += m_RoomGroupWidth;
            var o = Instantiate(m_RoomItem.gameObject, m_RoomParent);
            o.name = data.RoomId.ToString();
            o.gameObject.SetActive(true);
            o.GetComponent<HatchRoom>().InitRoom(data);
            o.transform.SetAsFirstSibling();
        }
    }

    void Start()
    {
        UIEvent.AddListener(gameObject, EventTriggerType.BeginDrag, BeginDrag);
        UIEvent.AddListener(gameObject, EventTriggerType.EndDrag, EndDrag);
    }

    public void BeginDrag(PointerEventData eventData)
    {
        // Reads Input.mousePosition rather than eventData and converts it with the main camera.
        m_MouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// A start x greater than the end x is a leftward swipe and calls TurnLeft. For example, a
    /// start of 3.0 and an end of 1.5 gives a distance of 1.5, which is at least 1, so TurnLeft
    /// runs. The two directions are exclusive, because the distance must be nonzero to pass the
    /// check.
    /// </summary>
    public void EndDrag(PointerEventData eventData)
    {
        Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Mathf.Abs(m_MouseDownPos.x - v3.x) >= m_DragDis)
        {
            if (m_MouseDownPos.x > v3.x)
            {
                TurnLeft();
            }
            if (m_MouseDownPos.x < v3.x)
            {
                TurnRight();
            }
        }

    }

    /// <summary>
    /// Example: 3 rooms of width 600 give a max of 1800. From -1200 the target would be -1800;
    /// since |x| ≥ 1800, it is clamped to -1200, so the last room stays in view. DOKill stops any
    /// running move before the new tween starts.
    /// </summary>
    private void TurnLeft()
    {
        var rect = m_RoomParent.GetComponent<RectTransform>();
        float x = rect.anchoredPosition.x - m_RoomGroupWidth;
        if (Mathf.Abs(x) >= m_RoomGroupMaxWidth)
        {
            x = -(m_RoomGroupMaxWidth - m_RoomGroupWidth);
        }
        rect.DOKill();
        rect.DOAnchorPosX(x, 0.2f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Never moves past the first room: any positive target is clamped to 0.
    /// </summary>
    private void TurnRight()
    {
        var rect = m_RoomParent.GetComponent<RectTransform>();
        float x = rect.anchoredPosition.x + m_RoomGroupWidth;
        if (x > 0)
        {
            x = 0;
        }

        rect.DOKill();
        rect.DOAnchorPosX(x, 0.2f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Skips a grid whose GridId is already in the list.
    /// </summary>
    public void AddUnlockGrid(HatchGrid _grid)
    {
        if(m_HatchUnlockGridList.Find(a => a.m_GridData.GridId == _grid.m_GridData.GridId) == null)
        {
            m_HatchUnlockGridList.Add(_grid);
        }
    }

    /// <summary>
    /// 返回鼠标所在的已解锁格子的索引，没有则返回-1
    /// </summary>
    public int OutBoundary(RectTransform targetRect)
    {
        int index = -1;
        if (m_HatchUnlockGridList == null || m_HatchUnlockGridList.Count < 1)
        {
            return index;
        }
        // Sorts by the parsed object name, which is the grid's index within its own room. Grids
        // from different rooms with the same index therefore compare equal, and an unparsable name
        // counts as 0. The returned index refers to this sorted order, which GetGridByIndex uses.
        m_HatchUnlockGridList.Sort((HatchGrid gridA,HatchGrid gridB) => 
        {
            int indexA = 0;
            int.TryParse(gridA.gameObject.name, out indexA);
            int indexB = 0;
            int.TryParse(gridB.gameObject.name, out indexB);
            return indexA.CompareTo(indexB);
        });
        // A later match overwrites an earlier one. While the guide is running, only position 0 can
        // be returned.
        for (int i = 0; i < m_HatchUnlockGridList.Count; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(m_HatchUnlockGridList[i].transform.GetComponent<RectTransform>(),
               Input.mousePosition, Singleton<UIManager>.Instance.GetCamera()))
            {
                if(SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
                {
                    if (i == 0)
                    {
                        index = i;
                    }
                }
                else
                {
                    index = i;
                }
                
            }
        }
        return index;
    }

    /// <summary>
    /// Returns null for -1 or any other index outside the list, so OutBoundary's miss value maps to
    /// null.
    /// </summary>
    public HatchGrid GetGridByIndex(int index)
    {
        if(index < 0 || index >= m_HatchUnlockGridList.Count)
        {
            return null;
        }
        return m_HatchUnlockGridList[index];
    }
}
