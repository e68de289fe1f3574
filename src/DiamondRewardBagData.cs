/// <summary>
/// Adds a second countdown to a reward bag, starting from the table's RewardTimes.
/// StartGetRewardCountDown sets the count, then removes any RewardTimer task and registers it again
/// with TimeMgr. Each tick decrements the count and notifies OnGetRewardTimesNotify. At zero or
/// below, the bag is hidden and the task is removed.
/// </summary>
public class DiamondRewardBagData: RewardBagData
{
    public System.Action<int> OnGetRewardTimesNotify;
    private int m_RewardCountDown;
    public int RewardCountDown
    {
        get
        {
            return m_RewardCountDown;
        }

        private set
        {
            m_RewardCountDown = value;
            Tools.Notify<int>(OnGetRewardTimesNotify, value);

            if (m_RewardCountDown <= 0)
            {
                HideBag();
                Singleton<TimeMgr>.Instance.RemoveTask(RewardTimer);
            }
        }
    }

    /// <summary>
    /// 开始领取奖励倒计时
    /// </summary>
    public void StartGetRewardCountDown()
    {
        this.RewardCountDown = this.RewardTimes;
        Singleton<TimeMgr>.Instance.RemoveTask(RewardTimer);
        Singleton<TimeMgr>.Instance.AddTask(1, true, RewardTimer);
    }

    private void RewardTimer()
    {
        this.RewardCountDown--;
    }

    public DiamondRewardBagData(RewardBagTable _RewardBagTable) : base(_RewardBagTable)
    {
        this.bagTable = _RewardBagTable;
    }
}
