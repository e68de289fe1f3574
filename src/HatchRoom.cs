/*
 * Builds one room. It instantiates one grid per grid data entry, names each by its index and keeps
 * them in data order. When the room's unlock index changes, it shows every grid and marks the one
 * at that index for unlocking. It also sizes the layout cells to the grid parent's height.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HatchRoom : MonoBehaviour
{
    [SerializeField]
    private GridLayoutGroup m_RoomLayout;
    [SerializeField]
    private Transform m_GridParent;
    [SerializeField]
    private GameObject m_RoomGrid;
    [SerializeField]
    private TextMeshProUGUI m_RoomTitle;

    private float m_GridParentHeight;
    private HatchRoomData m_RoomData;
    private List<HatchGrid> m_GridList = new List<HatchGrid>();
    
    /// <summary>
    /// Grid names are their index within this room; HatchRoomView.OutBoundary parses these names to
    /// sort unlocked grids. While the guide is running, the first grid's egg is cleared.
    /// </summary>
    public void InitRoom(HatchRoomData data)
    {
        m_RoomData = data;
        for (int i = 0; i < m_RoomData.RoomGrid.Count; i++)
        {
            var o = Object.Instantiate(m_RoomGrid, m_GridParent);
            o.transform.localScale = Vector3.one;
            o.name = i.ToString();
            var grid = o.GetComponent<HatchGrid>();
            grid.InitGrid(m_RoomData.RoomGrid[i]);
            m_GridList.Add(grid);
        }

        m_RoomData.OnChangeUnlockGridNumNotify += ShowGrid;
        ShowGrid(m_RoomData.UnlockGridIndex);
        m_RoomTitle.text = m_RoomData.RoomName;

        if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Running)
        {
            m_GridList[0].InitNullGrid();
        }
    }

    /// <summary>
    /// m_GridList lines up with RoomGrid because InitRoom built it from the same list. An index
    /// outside 0..Count-1 marks no grid. The two events fire only when the index equals 6 or 9.
    /// </summary>
    private void ShowGrid(int _UnlockGridIndex)
    {
        for (int i = 0; i < m_RoomData.RoomGrid.Count; i++)
        {
            HatchGrid grid = m_GridList[i];
            grid.ShowGrid();
            //显示解锁位置的解锁消耗
            if (i == _UnlockGridIndex)
            {
                grid.WaitLock();
            }
        }

        if (_UnlockGridIndex == 6)
        {
            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Unlock5thSlot);
        }
        if (_UnlockGridIndex == 9)
        {
            SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Unlock8thSlot);
        }

        RefreshRoomLayoutSize();
    }

    public void AddUnlockNum()
    {
        m_RoomData.SetUnLockGridIndex();
    }

    /// <summary>
    /// Delays the cell-height refresh by 0.5 s after each enable instead of reading the parent's
    /// rect immediately.
    /// </summary>
    void OnEnable()
    {
        Singleton<TimeMgr>.Instance.AddTask(0.5f, false, () => 
        {
            RefreshRoomLayoutSize();
        }, false);
    }

    /// <summary>
    /// Keeps the cell width and copies the parent's current height into the cell height.
    /// </summary>
    private void RefreshRoomLayoutSize()
    {
        float height = m_GridParent.GetComponent<RectTransform>().rect.height;
        m_RoomLayout.cellSize = new Vector2(m_RoomLayout.cellSize.x, height);
    }
}
