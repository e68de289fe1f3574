/*
 * Shows today's leaderboard, the current player's own entry and a countdown. PreOpen reads
 * RankingListPanelDataMgr once to fill the fixed set of row objects under m_RankItemParent and the
 * pinned m_MyRankItem, then subscribes to the countdown. PreClose removes that subscription and
 * the close-button listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class RankingListPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private UIButton m_CloseBtn;

    [SerializeField]
    private RankItem m_MyRankItem;
    [SerializeField]
    private Transform m_RankItemParent;

    [SerializeField]
    private TextMeshProUGUI m_CountDown;

    protected override void PreOpen()
    {
        base.PreOpen();

        // The rows are the existing children, one per entry in order. With 10 children and 7
        // entries, rows 0 to 6 are filled and rows 7 to 9 are hidden. Entries beyond the child
        // count are not shown.
        for (int i = 0; i < m_RankItemParent.childCount; i++)
        {
            Transform item = m_RankItemParent.GetChild(i);
            if (i < SingleDataMgr<RankingListPanelDataMgr>.Instance.RankingList.Count)
            {
                item.gameObject.SetActive(true);
                PlayerRankData itemData = SingleDataMgr<RankingListPanelDataMgr>.Instance.RankingList[i];
                RankItem rankItem = item.GetComponent<RankItem>();
                // The player's own entry is drawn from CurRankData instead of the list copy,
                // because CurRankData is the object the manager keeps updating when the fighting
                // value changes.
                if (itemData.ShowId == SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData.ShowId)
                {
                    rankItem.InitItem(SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData);
                }
                else
                {
                    rankItem.InitItem(itemData);
                }
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        m_MyRankItem.InitItem(SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData);
        // Writes the current value once so the text is filled before the first tick arrives.
        ShowCountDown(SingleDataMgr<RankingListPanelDataMgr>.Instance.CountDown);

        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);

        SingleDataMgr<RankingListPanelDataMgr>.Instance.OnCountDownNotify += ShowCountDown;
    }

    protected override void PreClose()
    {
        base.PreClose();

        // Matches the subscription made in PreOpen.
        SingleDataMgr<RankingListPanelDataMgr>.Instance.OnCountDownNotify -= ShowCountDown;

        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
    }

    private void ClosePanel(PointerEventData data)
    {
        Close(null);
    }

    private void ShowCountDown(int time)
    {
        m_CountDown.text = Tools.GetTimeHour(time);
    }
}
