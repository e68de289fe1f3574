/*
 * Displays one achievement task row and keeps it in step with its task data. InitItem binds the
 * row to a data object and subscribes ChangeTaskState to that object's state notification, so
 * later state changes redraw the row. The task state drives the flow. In progress refreshes the
 * progress bar. Finished arms the reward button to open the reward panel. When the RewardReceived
 * state reaches ChangeTaskState, GetReward hides the button and either shows the next task or
 * hides the row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchieveTaskItem : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI m_TaskTitle;
    [SerializeField]
    Image m_TaskProgressIcon;
    [SerializeField]
    Image m_TaskFinishIcon;
    [SerializeField]
    TextMeshProUGUI m_TaskPregrssNum;
    [SerializeField]
    TextMeshProUGUI m_TaskReward;
    [SerializeField]
    Transform m_GetIcon;
    [SerializeField]
    Transform m_DiamondIcon;
    [SerializeField]
    Transform m_CoinIcon;
    [SerializeField]
    UIButton GetRewardBtn;

    AchieveTaskData m_TaskData;
    

    public void InitItem(AchieveTaskData data)
    {
        // Unsubscribe from the previously bound task before replacing it; without this a reused
        // row would still be redrawn by the old task's state changes.
        if (m_TaskData != null)
        {
            m_TaskData.OnChangeTaskStateNotify -= ChangeTaskState;
        }
        m_TaskData = data;

        gameObject.SetActive(true);

        // InitItem can be called again on the same row, so every text, icon and visibility is
        // reset here rather than assumed from a previous binding.
        m_TaskTitle.text = m_TaskData.Describe;
        m_TaskReward.text = "+" + m_TaskData.Reward.ToString();
        m_GetIcon.gameObject.SetActive(false);

        //添加数据改变监听事件
        m_TaskData.OnChangeTaskStateNotify += ChangeTaskState;
        //显示进度信息
        ShowProgressNum(m_TaskData.Num);

        //设置任务状态
        ChangeTaskState((int)m_TaskData.TaskState);


        //设置图标
        if(m_TaskData.RewardTypeName.Equals("钻石"))
        {
            // Only the exact diamond type name shows the diamond icon; every other reward type
            // name falls to the else branch and shows the coin icon.
            m_DiamondIcon.gameObject.SetActive(true);
            m_CoinIcon.gameObject.SetActive(false);

        }
        else
        {
            m_DiamondIcon.gameObject.SetActive(false);
            m_CoinIcon.gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        // The data object can outlive this row, so the handler is removed here to stop it calling
        // into a destroyed component.
        if (m_TaskData != null)
        {
            m_TaskData.OnChangeTaskStateNotify -= ChangeTaskState;
        }
    }

    /// <summary>
    /// 任务状态改变时通知监听的item
    /// </summary>
    /// <param name="state"></param>
    void ChangeTaskState(int state)
    {
        // The int state is compared with the enum values; any state not listed leaves the row
        // unchanged.
        switch (state)
        {
            case (int)GlobalEnum.TaskState.InProgress:
                // InitItem first draws Num/Num, which is a full bar; for an in-progress task this
                // call replaces it with CurNum against the target, e.g. 2/5.
                ShowProgressNum(m_TaskData.CurNum);
                break;

            case (int)GlobalEnum.TaskState.TaskFinish:
                //任务完成
                Finish();
                break;

            case (int)GlobalEnum.TaskState.RewardReceived:
                //奖励已领取
                GetReward();
                break;
        }
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    void Finish()
    {
        // Clearing listeners before adding keeps repeated Finish calls from stacking handlers,
        // which would open the reward panel once per stacked handler on a single click.
        GetRewardBtn.onClick.RemoveAllListeners();
        GetRewardBtn.onClick.AddListener(ShowRewardPanel);


        GetRewardBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示当前任务完成进度
    /// </summary>
    /// <param name="num"></param>
    void ShowProgressNum(int num)
    {
        // Progress is current over target as a float, e.g. num 3 and Num 5 give fill 0.6 and text
        // "3/5"; num 5 gives 1.0 and switches to the finish icon.
        float progressValue = (float)num / m_TaskData.Num;

        m_TaskProgressIcon.fillAmount = progressValue;
        m_TaskPregrssNum.text = num +"/"+ m_TaskData.Num;

        // Using >= 1 also treats counts above the target as complete.
        if(progressValue >= 1f)
        {
            m_TaskProgressIcon.gameObject.SetActive(false);
            m_TaskFinishIcon.gameObject.SetActive(true);
        }
        else
        {
            m_TaskProgressIcon.gameObject.SetActive(true);
            m_TaskFinishIcon.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    void GetReward()
    {
        GetRewardBtn.onClick.RemoveAllListeners();
        GetRewardBtn.gameObject.SetActive(false);
       

        // If UpdateTask returns true, the row stays and shows the new description and reward;
        // otherwise the row is hidden.
        if(m_TaskData.UpdateTask())
        {
            m_TaskTitle.text = m_TaskData.Describe;
            m_TaskReward.text = "+" + m_TaskData.Reward.ToString();

        }
        else
        {
            gameObject.SetActive(false);

        }
        // Only achievement types 1 and 6 send an analytics event; every other type sends nothing.
        switch (m_TaskData.AchieveTaskType)
        {
            case 1:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Achieve1stTypeAchievementReward);
                break;
            case 6:
                SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.Achieve6thTypeAchievementReward);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示奖励界面
    /// </summary>
    void ShowRewardPanel()
    {
        GetRewardPanel getRewardPanel = UIManager.Instance.GetPanel<GetRewardPanel>();
        // The callback runs only once the reward is taken in the panel, and it moves the task to
        // RewardReceived, the state that ChangeTaskState routes to GetReward.
        getRewardPanel.SetRewardGetCallBack(new RewardViewInfo(m_TaskData.RewardId, m_TaskData.Reward, ""), () =>
        {
            m_TaskData.SetTaskState(GlobalEnum.TaskState.RewardReceived);
        }, true);
        getRewardPanel.Open();
    }

}
