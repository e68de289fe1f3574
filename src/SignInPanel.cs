/*
 * Runs the daily sign-in panel. SignInDataMgr holds SignInDays, the count of days signed, and
 * SignInState, whether today is signed. The panel redraws when it opens and while open whenever
 * the manager raises either notification. Signing opens the reward panel for the next day's row.
 * Its callback, SignInSuccess, raises the day count and marks today as signed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// 签到面板
/// </summary>
public class SignInPanel : CenterScaleOpenPanel
{
    List<SignTable> m_SignTables;

    [SerializeField]
    UIButton m_BtnClose;
    [SerializeField]
    UIButton m_BtnSignIn;
    [SerializeField]
    TextMeshProUGUI m_TextSign;
    [SerializeField]
    List<SignInItem> m_SignInItems;

    void RegisterEvents()
    {
        UIEvent.AddListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
        UIEvent.AddListener(m_BtnSignIn.gameObject, EventTriggerType.PointerClick, OnBtnSignIn);
        // Manager events are subscribed only while the panel is open and removed in
        // UnRegisterEvents.
        SingleDataMgr<SignInDataMgr>.Instance.OnSignStateNotify += SignBtnState;
        SingleDataMgr<SignInDataMgr>.Instance.OnSignDaysNotify += SignDaysChange;
    }


    void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
        UIEvent.RemoveListener(m_BtnSignIn.gameObject, EventTriggerType.PointerClick, OnBtnSignIn);
        SingleDataMgr<SignInDataMgr>.Instance.OnSignStateNotify -= SignBtnState;
        SingleDataMgr<SignInDataMgr>.Instance.OnSignDaysNotify -= SignDaysChange;
    }

    protected override void InitPanel()
    {
        m_SignTables = Singleton<TableManager>.Instance.GetTables<SignTable>();
    }

    void SignDaysChange(int days)
    {
        // Cell i uses table row i, so m_SignTables needs at least as many rows as there are cells.
        for (int i = 0; i < m_SignInItems.Count; i++)
        {
            SignInItem signInItem = m_SignInItems[i];
            signInItem.InitData(m_SignTables[i], i);
            // A cell is flagged when its index is below the signed count, e.g. 3 days flag cells
            // 0, 1 and 2.
            signInItem.SetAlreadySign(days > i);
        }
    }

    void SignBtnState(bool state)
    {
        m_TextSign.text = state ? "已签" : "签到";
        // The sign button is grayed while today is already signed.
        Tools.UIGray(m_BtnSignIn.transform, state);
        // The cells are redrawn here too, so a state notification alone also refreshes the day
        // flags.
        SignDaysChange(SingleDataMgr<SignInDataMgr>.Instance.SignInDays);
    }

    protected override void PreOpen()
    {
        base.PreOpen();

        RegisterEvents();
        SignDaysChange(SingleDataMgr<SignInDataMgr>.Instance.SignInDays);
        SignBtnState(SingleDataMgr<SignInDataMgr>.Instance.SignInState);
    }
    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvents();
    }

    void OnBtnClose(PointerEventData data)
    {
        Close();
    }

    void OnBtnSignIn(PointerEventData data)
    {
        // Clicks do nothing once today is signed.
        if (!SingleDataMgr<SignInDataMgr>.Instance.SignInState)
        {
            GetRewardPanel getRewardPanel = UIManager.Instance.GetPanel<GetRewardPanel>();
            int curDay = SingleDataMgr<SignInDataMgr>.Instance.SignInDays;

            // SignInDays is the count signed so far and doubles as the zero-based index of the
            // next day, e.g. 2 days signed uses row 2, the third day.
            RewardViewInfo rewardViewInfo = new RewardViewInfo(m_SignTables[curDay].RewardId, m_SignTables[curDay].RewardNum, "");
            getRewardPanel.SetRewardGetCallBack(rewardViewInfo, SignInSuccess, true);
            getRewardPanel.Open();

            // curDay is the zero-based day before incrementing, so the day signed is curDay + 1:
            // case 1 is the first sign-in and case 7 the seventh.
            switch (curDay + 1)
            {
                case 1:
                    // These events are sent as soon as the reward panel opens, before the reward
                    // is taken.
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.SignIn1stDay);
                    break;
                case 3:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.SignIn3rdDay);
                    break;
                case 7:
                    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.SignIn7thDay);
                    break;
                default:
                    break;
            }
        }
    }

    void SignInSuccess()
    {
        // This runs from the reward panel callback, so the count and state change only once the
        // reward is taken.
        SingleDataMgr<SignInDataMgr>.Instance.SignInDays++;
        SingleDataMgr<SignInDataMgr>.Instance.SignInState = true;
    }
}
