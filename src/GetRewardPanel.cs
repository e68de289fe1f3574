/*
 * Shows one reward described by a RewardViewInfo and grants it on click. SetRewardGetCallBack has
 * to fill the data before the buttons can grant anything. Close and get both grant the plain
 * amount; double get first plays a rewarded ad and, if it succeeds, grants twice the amount.
 * Granting picks coins, diamonds, eggs or a dragon by reward type and then runs the stored
 * callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 获得奖励界面
/// </summary>
public class GetRewardPanel : CenterScaleOpenPanel
{
    [SerializeField]
    private UIButton m_BtnGet;

    [SerializeField]
    private UIButton m_BtnDoubleGet;

    [SerializeField]
    private TextMeshProUGUI m_TextNumber;

    [SerializeField]
    private Image m_ReawrdIcon;

    [SerializeField]
    private UIButton m_BtnClose;

    [SerializeField]
    private RectTransform m_Group;

    /// <summary>
    /// Set by SetRewardGetCallBack and read by GetRewards for type, id and amount.
    /// </summary>
    private RewardViewInfo m_Infos;

    private Action m_ActionCallBack;

    private void RegisterEvents()
    {
        // The close button is bound to OnBtnGet as well, so closing still grants the plain reward.
        UIEvent.AddListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnGet);
        UIEvent.AddListener(m_BtnGet.gameObject, EventTriggerType.PointerClick, OnBtnGet);
        UIEvent.AddListener(m_BtnDoubleGet.gameObject, EventTriggerType.PointerClick, OnBtnDoubleGet);
    }

    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnGet);
        UIEvent.RemoveListener(m_BtnGet.gameObject, EventTriggerType.PointerClick, OnBtnGet);
        UIEvent.RemoveListener(m_BtnDoubleGet.gameObject, EventTriggerType.PointerClick, OnBtnDoubleGet);
    }

    protected override void InitPanel()
    {
        base.InitPanel();
        m_ActionCallBack = null;
    }
    protected override void PreOpen()
    {
        base.PreOpen();
        RegisterEvents();
    }

    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
    }

    private void OnBtnGet(PointerEventData data)
    {
        GetRewards();
        Close();
    }

    private void OnBtnDoubleGet(PointerEventData data)
    {
        // Input is blocked while the ad plays and released in the callback whether or not the ad
        // pays out; on failure nothing is granted and the panel stays open.
        Singleton<UIManager>.Instance.ActiveEvent(true);

        SingleDataMgr<AD_CSJ_Manager>.Instance.PlayReward(AD_CSJ_Manager.RewardADType.Reward1, (b) =>
        {
            if (b)
            {
                SingleDataMgr<WordManager>.Instance.CurPlayer.AddAds(1);
                GetRewards(true);
                Close();
            }
            Singleton<UIManager>.Instance.ActiveEvent(false);
        });

    }

    /// <summary>
    /// 设置获得界面数据
    /// </summary>
    /// <param name="infos"></param>
    /// <param name="callBack"></param>
    public void SetRewardGetCallBack(RewardViewInfo infos, Action callBack, bool showDouble = true)
    {
        m_Infos = infos;
        m_ActionCallBack = callBack;
        // The amount is appended right after content, so content "x" with 5 shows "x5".
        m_TextNumber.text = string.Format(infos.content + "{0}", infos.rewardNum.ToString());

        m_ReawrdIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(m_Infos.RewardIconPath, AssetType.Atlas);

        // The layout is rebuilt after 0.1 s so the group is sized to the new text and icon.
        Singleton<TimeMgr>.Instance.AddTask(0.1f, false, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Group);
        });

        //显示是否双倍
        m_BtnDoubleGet.gameObject.SetActive(false);
        if (showDouble)
        {
            switch (infos.RewardType)
            {
                case (int)EnumRewardType.Coin:
                case (int)EnumRewardType.Diamond:
                    m_BtnDoubleGet.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// 获得奖励
    /// </summary>
    /// <param name="isDouble">是否双倍</param>
    private void GetRewards(bool isDouble = false)
    {
        Singleton<AudioMgr>.Instance.Play(PathConfig.GETREWARD);
        // Doubling applies to every type, so 50 becomes 100.
        int rewardNum = isDouble ? m_Infos.rewardNum * 2 : m_Infos.rewardNum;
        switch (m_Infos.RewardType)
        {
            case (int)EnumRewardType.Coin:
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(rewardNum);
                break;
            case (int)EnumRewardType.Diamond:
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(rewardNum);
                break;
            // One egg id is added per unit, so a count of 3 adds the same TypeId three times (six
            // when doubled).
            case (int)EnumRewardType.Egg:
                List<int> eggIds = new List<int>();
                for (int i = 0; i < rewardNum; i++)
                {
                    eggIds.Add(m_Infos.TypeId);
                }
                SingleDataMgr<HatchBagDataMgr>.Instance.AddEggToBag(eggIds.ToArray());
                break;
            // A pet reward adds a single dragon whatever the count.
            case (int)EnumRewardType.Pet:
                SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(m_Infos.TypeId);
                break;
        }
        // Sound and callback run for any type, including ones that match no case.
        if (m_ActionCallBack != null)
        {
            m_ActionCallBack();
        }
    }
}
