/*
 * Fills one leaderboard row from a PlayerRankData. The current player's row, matched by ShowId
 * against the manager's CurRankData, shows the player's head with a rank badge and a warm tint.
 * Every other row shows the plain rank icon and a grey tint.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RankItem : MonoBehaviour
{
    [SerializeField]
    private Transform m_RankIcon;//排行icon
    [SerializeField]
    private TextMeshProUGUI m_IconRankNum;//排行icon上的数字

    [SerializeField]
    private Image m_Head;//头像
    [SerializeField]
    private Transform m_HeadRankIcon;
    [SerializeField]
    private TextMeshProUGUI m_HeadRankNum;//头像排行数字
    [SerializeField]
    private TextMeshProUGUI m_Id;
    [SerializeField]
    private TextMeshProUGUI m_FightNum;//战力
    [SerializeField]
    private TextMeshProUGUI m_ShowRankNum;//显示排行

    private PlayerRankData m_RankData;

    public void InitItem(PlayerRankData _RankData)
    {
        m_RankData = _RankData;

        m_IconRankNum.text = m_RankData.RankNum.ToString();
        m_Id.text = m_RankData.ShowId.ToString();
        m_FightNum.text = m_RankData.FightNum.ToString();
        // The number on the rank icon shows only for ranks above 3, so ranks 1 to 3 leave it
        // hidden.
        m_IconRankNum.gameObject.SetActive(m_RankData.RankNum > 3);
        // The match is by ShowId, not by Guid.
        if (m_RankData.ShowId == SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData.ShowId)
        {
            m_RankIcon.gameObject.SetActive(false);
            m_Head.gameObject.SetActive(true);
            m_HeadRankIcon.gameObject.SetActive(true);
            m_HeadRankNum.text = m_RankData.RankNum.ToString();
            // The head image comes from the local player's info, not from the rank data.
            string headPath = SingleDataMgr<WordManager>.Instance.CurPlayer.InfoData.m_HeadPath;
            m_Head.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(headPath, AssetType.Atlas);
            // m_ShowRankNum may be left unassigned on a row, so it is checked for null.
            if (m_ShowRankNum != null)
            {
                m_ShowRankNum.text = m_RankData.RankNum.ToString();
            }
            GetComponent<Image>().color = new Color(0.98f, 0.83f, 0.8f, 1);
        }
        else
        {
            // Rows are reinitialised on every panel open, so a row that was the player's earlier
            // gets its rank icon back and its head parts turned off here.
            m_RankIcon.gameObject.SetActive(true);
            m_Head.gameObject.SetActive(false);
            m_HeadRankIcon.gameObject.SetActive(false);
            GetComponent<Image>().color = new Color(0.898f, 0.9f, 0.9f, 1);
        }
    }
}
