/*
 * Shows one shop entry whose reward is earned by watching a set number of ads, with a limit on how
 * many times it can be claimed. Static values come from ShopTable, and the per-player counts
 * lookTimes and getTimes come from the shop data manager. Each completed ad raises lookTimes, and
 * reaching NeedAD opens the reward panel, whose callback resets lookTimes and raises getTimes.
 * Every change is pushed back through UpdateShopInfo, and the manager's ShopInfoReset event
 * re-reads everything. Events are registered in Awake and removed in OnDestroy, so they last as
 * long as the object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 商城子项
/// </summary>
public class ShopItem : MonoBehaviour
{
    [SerializeField]
    UIButton m_BtnLook;
    [SerializeField]
    TextMeshProUGUI m_TextNum;
    [SerializeField]
    TextMeshProUGUI m_TextLookTimes;
    [SerializeField]
    TextMeshProUGUI m_TextGetTimes;
    [SerializeField]
    Image m_ImgIcon;

    ShopTable m_TabInfo;
    ShopInfo m_ShopInfo;
    private void Awake()
    {
        RegisterEvents();
    }

    public void InitData(ShopTable info)
    {
        gameObject.SetActive(true);
        m_TabInfo = info;
        SetViewData();
    }

    public void SetViewData()
    {
        // The info is fetched again on every call, so after a reset the row works on the manager's
        // current counts.
        m_ShopInfo = SingleDataMgr<ShopDataMgr>.Instance.GetShopItemInfosByShopid(m_TabInfo.Id);

        RewardTable rewardTable = Singleton<TableManager>.Instance.GetTableById<RewardTable>(m_TabInfo.RewardId);
        m_ImgIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(rewardTable.Path, AssetType.Atlas);

        m_TextNum.text = string.Format("x{0}", m_TabInfo.Reward);
        SetLookTimes(m_ShopInfo.lookTimes);
        SetGetTimes(m_ShopInfo.getTimes);
    }

    void SetLookTimes(int times)
    {
        // The remaining-ad text is hidden once the claim limit is reached; e.g. NeedAD 3 and
        // lookTimes 1 show "再看2次视频领取".
        bool needLook = m_ShopInfo.getTimes < m_TabInfo.Limit;
        m_TextLookTimes.gameObject.SetActive(needLook);
        if (needLook)
        {
            int lessAdTimes = m_TabInfo.NeedAD - times;
            m_TextLookTimes.text = string.Format("再看{0}次视频领取", lessAdTimes);
        }
    }

    void SetGetTimes(int times)
    {
        m_TextGetTimes.text = string.Format("领取次数{0}/{1}", times, m_TabInfo.Limit);
    }

    void RegisterEvents()
    {
        UIEvent.AddListener(m_BtnLook.gameObject, EventTriggerType.PointerClick, OnBtnLook);
        SingleDataMgr<ShopDataMgr>.Instance.ShopInfoReset += SetViewData;
    }

    void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnLook.gameObject, EventTriggerType.PointerClick, OnBtnLook);
        SingleDataMgr<ShopDataMgr>.Instance.ShopInfoReset -= SetViewData;
    }

    void OnBtnLook(PointerEventData data)
    {
        // The limit is checked before playing an ad, so no ad is shown for an exhausted entry.
        if (m_ShopInfo.getTimes >= m_TabInfo.Limit)
        {
            TipPanel.ShowInfo("今日已领完");
            return;
        }
        UIManager.Instance.ActiveEvent(true);
        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (bool state) =>
        {
            if (state)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                m_ShopInfo.lookTimes++;
                // With NeedAD 3, the third completed ad opens the reward panel, and lookTimes
                // stays at 3 until SetReward resets it.
                if (m_ShopInfo.lookTimes >= m_TabInfo.NeedAD)
                {
                    GetRewardPanel getRewardPanel = UIManager.Instance.GetPanel<GetRewardPanel>();
                    RewardViewInfo rewardViewInfo = new RewardViewInfo(m_TabInfo.RewardId, m_TabInfo.Reward, "");
                    getRewardPanel.SetRewardGetCallBack(rewardViewInfo,SetReward, false);
                    getRewardPanel.Open();
                }
                else
                {
                    UpdateViewDatas();
                }
            }
            // Runs for both ad outcomes.
            UIManager.Instance.ActiveEvent(false);
        });
    }

    void SetReward()
    {
        // Below the limit a claim resets the ad count and adds one claim; at or above it, both
        // counters are clamped to their maxima instead.
        if (m_ShopInfo.getTimes < m_TabInfo.Limit)
        {
            m_ShopInfo.lookTimes = 0;
            m_ShopInfo.getTimes++;
        }
        else
        {
            m_ShopInfo.getTimes = m_TabInfo.Limit;
            m_ShopInfo.lookTimes = m_TabInfo.NeedAD;
        }
        UpdateViewDatas();
    }

    void UpdateViewDatas()
    {
        SetLookTimes(m_ShopInfo.lookTimes);
        SetGetTimes(m_ShopInfo.getTimes);
        // The same modified info object is handed back to the manager after the texts are
        // refreshed.
        SingleDataMgr<ShopDataMgr>.Instance.UpdateShopInfo(m_ShopInfo);
    }

    void OnDestroy()
    {
        UnRegisterEvents();
    }
}
