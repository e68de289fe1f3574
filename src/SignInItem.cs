/*
 * Shows one day's cell in the sign-in grid. The day label is index + 1. The first six cells show
 * the reward count, and later cells show a fixed grand-prize text. The icon is loaded from the
 * reward table entry named by the row's RewardId.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// 领取物品Item
/// </summary>
public class SignInItem : CenterScaleOpenPanel
{
    [SerializeField]
    TextMeshProUGUI m_TextDay;
    [SerializeField]
    GameObject m_GetFlag;
    [SerializeField]
    Image m_ImageIcon;
    [SerializeField]
    TextMeshProUGUI m_TextRewardNum;

    public void InitData(SignTable data, int index)
    {
        m_TextDay.text = (index + 1).ToString();
        // Indexes 0 to 5 (days 1 to 6) show "x N"; index 6, day 7, and any later index show the
        // fixed text.
        if (index < 6)
        {
            m_TextRewardNum.text = string.Format("x {0}", data.RewardNum.ToString());
        }
        else
        {
            m_TextRewardNum.text = "神秘<color=#ED8F21>UR</color>大礼！";
        }

        RewardTable rewardData = Singleton<TableManager>.Instance.GetTableById<RewardTable>(data.RewardId);
        m_ImageIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(rewardData.Path, AssetType.Atlas);
    }

    public void SetAlreadySign(bool alreadySign)
    {
        m_GetFlag.SetActive(alreadySign);
    }
}
