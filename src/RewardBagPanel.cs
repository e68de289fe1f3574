/*
 * Popup that lists a RewardInfoData's rewards and grants them after a rewarded ad. InitData keeps
 * the data, and PreOpen fills the title and turns on one row each for coins, diamonds and dragon
 * eggs. On a successful ad, ShowAd credits every reward to the current player, fires RewardAction
 * and closes the panel. InitData must hand over a RewardInfoData before the panel opens, because
 * both PreOpen and the ad callback read it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardBagPanel : UIBasePanel
{
    [SerializeField] private TextMeshProUGUI m_TitleText;
    [SerializeField] private UIButton m_CloseBtn;
    [SerializeField] private UIButton m_AdBtn;

    [SerializeField] private Transform m_RewardCoinTrans;
    [SerializeField] private TextMeshProUGUI m_RewardCoinNumText;
    [SerializeField] private Image m_RewardCoinIcon;


    [SerializeField] private Transform m_RewardDiamondTrans;
    [SerializeField] private TextMeshProUGUI m_RewardDiamondNumText;
    [SerializeField] private Image m_RewardDiamondIcon;

    [SerializeField] private Transform m_RewardEggTrans;
    [SerializeField] private TextMeshProUGUI m_RewardEggNumText;
    [SerializeField] private Image m_RewardEggIcon;

    /// <summary>
    /// Replaced only when InitData gets a RewardInfoData; any other argument leaves the previous
    /// value.
    /// </summary>
    private RewardInfoData m_data;

    public override void InitData(object objet)
    {
        RewardInfoData data;
        if((data = objet as RewardInfoData) != null)
        {
            this.m_data = data;
        }
    }

    protected override void InitPanel()
    { 
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        //刷新界面
        this.m_TitleText.text = this.m_data.RewardBagName;
        // All rows are hidden first, so a row from an earlier opening does not stay visible when
        // the new data lacks that type.
        m_RewardCoinTrans.gameObject.SetActive(false);
        m_RewardDiamondTrans.gameObject.SetActive(false);
        m_RewardEggTrans.gameObject.SetActive(false);
        // Each reward enables its type's row; two rewards of one type share the row, and the later
        // one overwrites its count and icon.
        for (int i = 0; i < this.m_data.RewardList.Count; i++)
        {
            InitReward(this.m_data.RewardList[i]);
        }
        
        // Added on each open and removed in PreClose, so handlers do not pile up across openings.
        UIEvent.AddListener(m_CloseBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ClosePanel);
        UIEvent.AddListener(m_AdBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ShowAd);
    }

    protected override void PreClose()
    {
        base.PreClose();
        UIEvent.RemoveListener(m_CloseBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ClosePanel);
        UIEvent.RemoveListener(m_AdBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, ShowAd);
    }

    private void ClosePanel(UnityEngine.EventSystems.PointerEventData data)
    {
        Close();
    }

    private void ShowAd(UnityEngine.EventSystems.PointerEventData data)
    {
        // ActiveEvent is set true before the ad and false in the callback, whether the ad
        // succeeded or not.
        Singleton<UIManager>.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (bool b) => {
            if (b)
            {

                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                for (int i = 0; i < this.m_data.RewardList.Count; i++)
                {
                    RewardBagInfoData rewardData = this.m_data.RewardList[i];
                    
                    switch (rewardData.RewardType)
                    {
                        case GlobalEnum.RewardType.Coin:
                            SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(rewardData.RewardNum);
                            break;
                        case GlobalEnum.RewardType.Diamond:
                            SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(rewardData.RewardNum);
                            break;
                        case GlobalEnum.RewardType.DragonEgg:
                            // Eggs are granted one call per unit, each with a one-element array
                            // holding the reward's TypeId, so a RewardNum of 3 makes three
                            // AddEggToBag calls.
                            for(int j = 0; j < rewardData.RewardNum; j++)
                            {
                                SingleDataMgr<HatchBagDataMgr>.Instance.AddEggToBag(new int[] { rewardData.RewardTypeId });
                            }
                            break;
                        // Types other than coin, diamond and dragon egg are neither granted here
                        // nor shown by InitReward.
                        default:
                            break;
                    }
                }
                // RewardAction runs after every reward is credited and before the panel closes.
                Tools.Notify(m_data.RewardAction);
                ClosePanel(data);
            }
            Singleton<UIManager>.Instance.ActiveEvent(false);
        }
        );
    }

    private void InitReward(RewardBagInfoData bagInfoData)
    {
        switch (bagInfoData.RewardType)
        {
            case GlobalEnum.RewardType.Coin:
                m_RewardCoinTrans.gameObject.SetActive(true);
                // The count text is the sign × followed by two spaces and the number, so a
                // RewardNum of 500 shows as ×  500.
                m_RewardCoinNumText.text = "×  " + bagInfoData.RewardNum.ToString();
                // The icon sprite is loaded by RewardIconPath through the Resource-type manager as
                // an atlas asset.
                m_RewardCoinIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            case GlobalEnum.RewardType.Diamond:
                m_RewardDiamondTrans.gameObject.SetActive(true);
                m_RewardDiamondNumText.text = "×  " + bagInfoData.RewardNum.ToString();
                m_RewardDiamondIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            case GlobalEnum.RewardType.DragonEgg:
                m_RewardEggTrans.gameObject.SetActive(true);
                m_RewardEggNumText.text = "×  " + bagInfoData.RewardNum.ToString();
                m_RewardEggIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(bagInfoData.RewardIconPath, AssetType.Atlas);
                break;
            default:
                break;
        }
    }
}
