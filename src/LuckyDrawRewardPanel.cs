/*
 * A reward popup that grants coins. InitData parses the base amount from its argument and doubles
 * it for the ad reward. The close and take buttons both add the base amount and close. The ad
 * button blocks all three buttons while the ad plays. When the ad reports success, it adds the
 * doubled amount and one to the player's ad count. Listeners are added in PreOpen and removed in
 * PreClose, which also unblocks the buttons.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LuckyDrawRewardPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private UIButton m_CloseBtn;
    [SerializeField]
    private UIButton m_AdBtn;
    [SerializeField]
    private UIButton m_TakeCoinBtn;
    [SerializeField]
    private TextMeshProUGUI m_TakeCoinTxt;
    private int m_OfflineCoins;
    /// <summary>
    /// For example, an argument of "150" gives 150 here and 300 with the ad; an argument that does
    /// not parse gives 0 for both.
    /// </summary>
    private int m_RewardADCoins;

    public class LuckyDrawReward
    {
        public int RewardNum;
        public GlobalEnum.RewardType RewardType;
        public int DoubleRewardNum
        {
            get {
                // Always computed from RewardNum, so it has no stored value.
                return RewardNum * 2;
            }
            private set { }
        }

        public LuckyDrawReward(int _RewardNum, int RewardType)
        {

        }
    }

    public override void InitData(object objet)
    {
        base.InitData(objet);
        int.TryParse(objet.ToString(), out m_OfflineCoins);
        m_RewardADCoins = m_OfflineCoins * 2;
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        m_TakeCoinTxt.text = m_OfflineCoins.ToString();
        RegisterEvents();
    }

    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
        // Unblocks the buttons again in case the panel closes while they are off.
        ActiveBtnEvent(true);
    }

    private void RegisterEvents()
    {
        // The close button shares the take handler, so closing the popup this way still grants the
        // base coins.
        UIEvent.AddListener(m_CloseBtn.gameObject, UIEvent.PointerClick, OnTakeCoinBtn);
        UIEvent.AddListener(m_AdBtn.gameObject, UIEvent.PointerClick, OnClickAdBtn);
        UIEvent.AddListener(m_TakeCoinBtn.gameObject, UIEvent.PointerClick, OnTakeCoinBtn);
    }
    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_CloseBtn.gameObject, UIEvent.PointerClick, OnTakeCoinBtn);
        UIEvent.RemoveListener(m_AdBtn.gameObject, UIEvent.PointerClick, OnClickAdBtn);
        UIEvent.RemoveListener(m_TakeCoinBtn.gameObject, UIEvent.PointerClick, OnTakeCoinBtn);
    }

    private void ActiveBtnEvent(bool active)
    {
        m_CloseBtn.image.raycastTarget = active;
        m_AdBtn.image.raycastTarget = active;
        m_TakeCoinBtn.image.raycastTarget = active;
    }

    private void OnTakeCoinBtn(PointerEventData obj)
    {
        WordManager.Instance.CurPlayer.ChangeCoin(m_OfflineCoins);
        Close();
    }
    private void OnClickAdBtn(PointerEventData obj)
    {
        // Raycasts stay off until the ad callback, so no second click or coin grab can happen
        // while the ad plays.
        ActiveBtnEvent(false);
        AD_CSJ_Manager.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (state) => {
            ActiveBtnEvent(true);
            if (state)
            {
                // Only a finished ad counts toward the player's ad total and grants the doubled
                // coins; the popup closes either way.
                WordManager.Instance.CurPlayer.AddAds(1);
                WordManager.Instance.CurPlayer.ChangeCoin(m_RewardADCoins);
                Close(() =>
                {
                });
            }
            else
            {
                Close(() =>
                {
                });
            }
        });
    }
    private void OnClickCloseBtn(PointerEventData obj)
    {
        Close();
    }
}
