/*
 * Displays one daily task as a list row and keeps it in step with the task through
 * OnChangeTaskStateNotify. InitItem binds a task, fills the texts and the reward icon, then
 * replays the current state. Later state notifications redraw the progress, turn on the claim
 * button, or mark the reward as taken. Claiming opens GetRewardPanel, whose callback sets
 * RewardReceived on the task, which in turn notifies this row.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_TaskTitle;

    [SerializeField]
    private Image m_TaskProgressIcon;

    [SerializeField]
    private Image m_TaskFinishIcon;

    [SerializeField]
    private TextMeshProUGUI m_TaskPregrssNum;

    [SerializeField]
    private TextMeshProUGUI m_TaskReward;

    [SerializeField]
    private Transform m_GetIcon;

    [SerializeField]
    private Transform m_DiamondIcon;

    [SerializeField]
    private Transform m_CoinIcon;

    [SerializeField]
    private UIButton GetRewardBtn;

    private DailyTaskData m_TaskData;
    /// <summary>
    /// Task type whose progress and target are formatted as times through GetTime instead of as
    /// plain counts.
    /// </summary>
    private const int m_OnLineTimeTaskType = 7;

    public void InitItem(DailyTaskData data)
    {
        // Detaching from the previous task lets a row be rebound without leaving a handler on the
        // old one.
        if (m_TaskData != null)
        {
            m_TaskData.OnChangeTaskStateNotify -= ChangeTaskState;
        }
        m_TaskData = data;
        gameObject.SetActive(true);
        m_TaskTitle.text = m_TaskData.Describe;
        m_TaskReward.text = "+" + m_TaskData.Reward;
        // The handler stays subscribed until the row is given another task or destroyed.
        m_TaskData.OnChangeTaskStateNotify += ChangeTaskState;
        ShowProgressNum(m_TaskData.CurNum);
        ChangeTaskState(m_TaskData.TaskState);
        // Compared with the name GetTaskRewardName returns for RewardType.Diamond; any other name,
        // including the empty string for unknown types, shows the coin icon.
        if (m_TaskData.RewardTypeName.Equals("钻石"))
        {
            m_DiamondIcon.gameObject.SetActive(true);
            m_CoinIcon.gameObject.SetActive(false);
        }
        else
        {
            m_DiamondIcon.gameObject.SetActive(false);
            m_CoinIcon.gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        if (m_TaskData != null)
        {
            m_TaskData.OnChangeTaskStateNotify -= ChangeTaskState;
        }
    }

    private void ChangeTaskState(int state)
    {
        // DailyTaskData sets InProgress on every progress update before any TaskFinish, so the
        // InProgress case is what refreshes the numbers.
        switch (state)
        {
            case (int)GlobalEnum.TaskState.InProgress:
                ShowProgressNum(m_TaskData.CurNum);
                break;
            case (int)GlobalEnum.TaskState.TaskFinish:
                Finish();
                break;
            case (int)GlobalEnum.TaskState.RewardReceived:
                GetReward();
                break;
        }
    }

    private void Finish()
    {
        // Clearing first keeps repeated TaskFinish notifications from stacking several
        // ShowRewardPanel listeners on the button.
        GetRewardBtn.onClick.RemoveAllListeners();
        GetRewardBtn.onClick.AddListener(ShowRewardPanel);
        GetRewardBtn.gameObject.SetActive(true);
        m_GetIcon.gameObject.SetActive(false);
    }

    private void ShowProgressNum(int num)
    {
        // The fill is progress over target, so 3 of 5 gives 0.6. The text caps the shown count at
        // Num, so 7 of 5 reads 5/5, and because 1.4 is at least 1 the finish icon replaces the
        // bar.
        float progress = (float)num / (float)m_TaskData.Num;
        m_TaskProgressIcon.fillAmount = progress;
        if (m_TaskData.TaskType == m_OnLineTimeTaskType)
        {
            m_TaskPregrssNum.text = Mathf.Min(m_TaskData.Num, num).GetTime() + "/" + m_TaskData.Num.GetTime();
            // Spaces produced by the time formatting are stripped from the combined text.
            m_TaskPregrssNum.text = m_TaskPregrssNum.text.Replace(" ", "");
        }
        else
        {
            m_TaskPregrssNum.text = Mathf.Min(m_TaskData.Num, num) + "/" + m_TaskData.Num;
        }
        if (progress >= 1)
        {
            m_TaskProgressIcon.gameObject.SetActive(false);
            m_TaskFinishIcon.gameObject.SetActive(true);
        }
        else
        {
            m_TaskProgressIcon.gameObject.SetActive(true);
            m_TaskFinishIcon.gameObject.SetActive(false);
        }
        m_GetIcon.gameObject.SetActive(false);
    }

    private void GetReward()
    {
        GetRewardBtn.gameObject.SetActive(false);
        m_GetIcon.gameObject.SetActive(true);
        // Only these two daily types send an analytics event when their reward is taken.
        switch (m_TaskData.DailyType)
        {
            case (int)GlobalEnum.DailyTaskTypeOne.NormalDrawCardCount:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Achieve1stDailyTaskReward);
                break;
            case (int)GlobalEnum.DailyTaskTypeOne.ClickDiamondCompounded:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Achieve8thDailyTaskReward);
                break;
        }
    }

    private void ShowRewardPanel()
    {
        var getRewardPanel = Singleton<UIManager>.Instance.GetPanel<GetRewardPanel>();
        // The reward panel gets the reward id and amount; on claim the callback sets
        // RewardReceived, and that notification runs GetReward on this row.
        getRewardPanel.SetRewardGetCallBack(new RewardViewInfo(m_TaskData.RewardId, m_TaskData.Reward, ""), () => { m_TaskData.SetTaskState(GlobalEnum.TaskState.RewardReceived); }, true);
        getRewardPanel.Open();
    }
}
