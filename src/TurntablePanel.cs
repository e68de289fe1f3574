/*
 * Animates the wheel panel. The start button either opens an ad panel while the cooldown runs or
 * takes the target angle from TurntableDataMgr and starts spinning. Update drives two phases.
 * SpeedUp ramps the speed linearly to MaxSpeed over accelerateTime and keeps spinning until
 * speedUpTime has passed. SpeedDown eases the z angle toward the target each frame until it is
 * within one degree, then closes the panel and shows the reward. PreOpen registers the listeners
 * and resets the timers and rotation for each opening; PreClose removes the listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TurntablePanel : CenterScaleOpenPanel
{
    [SerializeField]     private UIButton StartBtn;
    [SerializeField]     private UIButton QuitBtn;
    [SerializeField]
    private Transform RollPanel;
    [SerializeField] private List<TextMeshProUGUI> m_ItemRewardList;


    float MaxSpeed = 1000f;
    float accelerateTime = 3f;
    float speedUpTime = 5f;
    //转动因子
    float downFactor = 2.5f;

    public enum RollState
    {
        None,
        SpeedUp,//加速
        SpeedDown,//减速

    }
    RollState curState;
    float allTime;

    float endAngle;
    float m_StartSpeedDownAngle;


    public override void InitData(object objet)
    {
        base.InitData(objet);
    }
    protected override void InitPanel()
    {
        base.InitPanel();
        m_Mask = true;
    }

    protected override void PreOpen()
    {
        base.PreOpen();

        RegisterEvents();

        allTime = 0;
        m_StartSpeedDownAngle = 0f;
        endAngle = 0;

        RollPanel.rotation = Quaternion.identity;

        curState = RollState.None;

        // Reward labels are filled only when their count matches the row count, with label i
        // showing row i's Reward. Listeners are already registered, so a mismatch leaves the
        // buttons working with stale text.
        if (m_ItemRewardList.Count != SingleDataMgr<TurntableDataMgr>.Instance.m_TableDatas.Count)
        {
            Debug.Log($"数据长度：{SingleDataMgr<TurntableDataMgr>.Instance.m_TableDatas.Count}与表现长度：{m_ItemRewardList.Count}不一致。");
            return;
        }

        for (int i = 0; i < SingleDataMgr<TurntableDataMgr>.Instance.m_TableDatas.Count; i++)
        {
            m_ItemRewardList[i].text = SingleDataMgr<TurntableDataMgr>.Instance.m_TableDatas[i].Reward.ToString();
        }
        
    }

    protected override void PreClose()
    {
        base.PreClose();

        UnRegisterEvents();
    }

    private void RegisterEvents()
    {
        UIEvent.AddListener(StartBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, StartTurnWheel);
        UIEvent.AddListener(QuitBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, OnQuitBtn);
    }

    private void UnRegisterEvents()
    {
        UIEvent.RemoveListener(StartBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, StartTurnWheel);
        UIEvent.RemoveListener(QuitBtn.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerClick, OnQuitBtn);
    }

    private void OnQuitBtn(UnityEngine.EventSystems.PointerEventData data)
    {
        ClosePanel();
    }
    public void StartTurnWheel(UnityEngine.EventSystems.PointerEventData data)
    {
        // Clicks during a spin are ignored.
        if (curState == RollState.SpeedUp || curState == RollState.SpeedDown)
        {
            return;
        }
        //条件成立再转


        if (SingleDataMgr<TurntableDataMgr>.Instance.VisibleCountDown)
        {
            Debug.Log("观看广告 停止倒计时");
            var panel = UIManager.Instance.GetPanel<AdLuckyDrawPanel>();
            panel.InitData(SingleDataMgr<TurntableDataMgr>.Instance.CountDown);
            panel.Open();
            return;
        }

        // Hidden so the panel cannot be closed mid-spin. ClosePanel shows it again.
        QuitBtn.gameObject.SetActive(false);
        // Reading this property performs the draw and updates the counters, so it is read exactly
        // once per spin, here.
        endAngle = SingleDataMgr<TurntableDataMgr>.Instance.TurntableEndAngle;
        curState = RollState.SpeedUp;
    }

    void Update()
    {
        if (curState != RollState.None)
        {
            PlayTurnAnim();
        }
    }

    void PlayTurnAnim()
    {
        allTime = allTime + Time.deltaTime;
        switch (curState)
        {
            case RollState.SpeedUp:
                TurnSpeedUp();
                break;
            case RollState.SpeedDown:
                TurnSpeedDown();
                break;
        }
    }

    void TurnSpeedUp()
    {
        // Worked example: at 1.5 seconds with an accelerateTime of 3, f is 0.5, giving 500 degrees
        // per second clockwise (negative z). f is capped at 1 from 3 seconds on.
        float f = allTime / accelerateTime;
        f = f > 1 ? 1 : f;
        RollPanel.Rotate(new Vector3(0, 0, -1) * f * MaxSpeed * UnityEngine.Time.deltaTime, Space.Self);

        if (allTime >= speedUpTime)
        {
            m_StartSpeedDownAngle = GetTempAngle();
            Debug.Log("tempAngle:"+ m_StartSpeedDownAngle);
            curState = RollState.SpeedDown;
        }
    }


    /// <summary>
    /// 转盘减速策略
    /// </summary>
    void TurnSpeedDown()
    {
        // Uses t = downFactor * deltaTime, so at 60 fps each frame closes about 4% of the
        // remaining gap. The wheel slows smoothly and never quite reaches the target, hence the
        // one-degree stop test below.
        m_StartSpeedDownAngle = Mathf.Lerp(m_StartSpeedDownAngle, endAngle, downFactor * Time.deltaTime);
        RollPanel.rotation = Quaternion.Euler(0,0,m_StartSpeedDownAngle);
        if (Mathf.Abs(m_StartSpeedDownAngle - endAngle) <= 1)
        {
            // Setting the state to None stops Update from animating before the panel closes.
            curState = RollState.None;          
            ClosePanel();
        }
    }

    private float GetTempAngle()
    {
        Debug.Log("RollPanel.eulerAngles.z: " + RollPanel.eulerAngles.z);
        // TurnSpeedDown writes its angle back as eulerAngles.z, so the slow-down starts where the
        // wheel stands.
        return RollPanel.eulerAngles.z;
    }

    private void ClosePanel()
    {
        QuitBtn.gameObject.SetActive(true);
        Close();

        //界面赋值
        if (SingleDataMgr<TurntableDataMgr>.Instance.VisibleCountDown && SingleDataMgr<TurntableDataMgr>.Instance.RewardId != 0)
        {
            var panel = UIManager.Instance.GetPanel<GetRewardPanel>();
            panel.SetRewardGetCallBack(new RewardViewInfo(SingleDataMgr<TurntableDataMgr>.Instance.RewardId, SingleDataMgr<TurntableDataMgr>.Instance.rewardNum, ""), () => {
                SingleDataMgr<TurntableDataMgr>.Instance.ResetReward();
            }, true);
            panel.Open();
        }       
    }


}
