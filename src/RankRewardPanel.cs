/*
 * Shows the player's ranking reward for the previous day and grants it. InitData stores the rank
 * data. PreOpen fills the title, shows one slot per reward type found in the reward list and
 * registers click handlers that PreClose removes. The close button and the ad button grant the
 * same rewards: coins and diamonds go to the current player, and each dragon egg is added to the
 * hatch bag one at a time. The data is then marked as rewarded, and the rank data is saved after
 * the panel closes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 排行奖励面板
/// </summary>
public class RankRewardPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private TextMeshProUGUI m_RankNumTitle;
    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_AdBtn;

    [SerializeField]
    private Transform m_RewardCoinTrans;
    [SerializeField]
    private TextMeshProUGUI m_RewardCoinNumText;
    [SerializeField]
    private Image m_RewardCoinIcon;

    [SerializeField]
    private Transform m_RewardDiamondTrans;
    [SerializeField]
    private TextMeshProUGUI m_RewardDiamondNumText;
    [SerializeField]
    private Image m_RewardDiamondIcon;

    [SerializeField]
    private Transform m_RewardEggTrans;
    [SerializeField]
    private TextMeshProUGUI m_RewardEggNumText;
    [SerializeField]
    private Image m_RewardEggIcon;

    private PlayerRankData m_data;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void InitData(object objet)
    {
        // Any other argument type is ignored and m_data keeps its earlier value; PreOpen reads
        // m_data, so rank data must be passed in before the panel opens.
        if (objet is PlayerRankData)
        {
            m_data = objet as PlayerRankData;
        }
    }

    protected override void InitPanel()
    {
    }

    protected override void PreOpen()
    {
        base.PreOpen();




        m_RankNumTitle.text = "您昨日的战力排行是第" + m_data.YesterdayRankNum + "名" +"\n获得以下奖励：";

        // All three slots are hidden first, so a slot shown on an earlier opening stays hidden
        // unless the current list has that reward type.
        m_RewardCoinTrans.gameObject.SetActive(false);
        m_RewardDiamondTrans.gameObject.SetActive(false);
        m_RewardEggTrans.gameObject.SetActive(false);

        // Two entries of the same type write to the same slot, so the later entry's count and icon
        // are the ones shown.
        for (int i = 0; i < m_data.RewardList.Count; i++)
        {
            InitReward(m_data.RewardList[i]);
        }

        // Handlers are added on every open and removed in PreClose, so reopening does not register
        // the grant twice.
        UIEvent.AddListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_AdBtn.gameObject, EventTriggerType.PointerClick, GetReward);
    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_CloseBtn.gameObject, EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_AdBtn.gameObject, EventTriggerType.PointerClick, GetReward);
    }

    void ClosePanel(PointerEventData data)
    {
        // Closing also grants the reward, so the panel cannot be dismissed without taking it.
        GetReward(data);
    }

    void GetReward(PointerEventData data)
    {
        for (int i = 0; i < m_data.RewardList.Count; i++)
        {
            RewardBagInfoData bagInfoData = m_data.RewardList[i];
            switch (bagInfoData.RewardType)
            {
                case GlobalEnum.RewardType.Coin:
                    SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(bagInfoData.RewardNum);
                    break;
                case GlobalEnum.RewardType.Diamond:
                    SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(bagInfoData.RewardNum);
                    break;
                case GlobalEnum.RewardType.DragonEgg:
                    // One AddEggToBag call per egg, each with a single-element id array; RewardNum
                    // 3 gives three calls with the same egg id.
                    for (int j = 0; j < bagInfoData.RewardNum; j++)
                    {
                        SingleDataMgr<HatchBagDataMgr>.Instance.AddEggToBag(new int[] { bagInfoData.RewardTypeId });
                    }

                    break;
                default:
                    break;
            }
        }

        // The reward is recorded before closing, and the save in the close callback then persists
        // that recorded state.
        m_data.SetReward();

        Close(() =>
        {
            SingleDataMgr<RankingListPanelDataMgr>.Instance.SavePlayerRankData();
        });
    }



    void InitReward(RewardBagInfoData bagInfoData)
    {
        // Reward types other than coin, diamond and dragon egg show no slot.
        switch (bagInfoData.RewardType)
        {
            case GlobalEnum.RewardType.Coin:
                m_RewardCoinTrans.gameObject.SetActive(true);
                m_RewardCoinNumText.text = "×  " + bagInfoData.RewardNum;
                m_RewardCoinIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            case GlobalEnum.RewardType.Diamond:
                m_RewardDiamondTrans.gameObject.SetActive(true);
                m_RewardDiamondNumText.text = "×  " + bagInfoData.RewardNum;
                m_RewardDiamondIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            case GlobalEnum.RewardType.DragonEgg:
                m_RewardEggTrans.gameObject.SetActive(true);
                m_RewardEggNumText.text = "×  " + bagInfoData.RewardNum;
                m_RewardEggIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            default:
                break;
        }
    }
}
