/// <summary>
/// Wraps one RewardBagTable row as a reward bag with a cooldown. Time fields are scaled by 0.01 and
/// truncated, so a CDTime of 30050 gives a CdTime of 300. StartCountDown hides the bag through
/// OnIsShowBagNotify(false), sets CountDown and swaps Timer back into TimeMgr. Each tick decrements
/// CountDown and notifies OnCountDownNotify; at zero or below, the task is removed and
/// OnIsShowBagNotify(true) shows the bag. Reward refills one shared list on every read, pairing
/// RewardId[i] with RewardNum[i], so RewardNum needs at least as many entries as RewardId.
/// </summary>
public class RewardBagData
{
    protected RewardBagTable bagTable;

    public System.Action<int> OnCountDownNotify;
    public System.Action<bool> OnIsShowBagNotify;

    public int id
    {
        get
        {
            return this.bagTable.Id;
        }

        private set
        {
        }
    }

    public int Type
    {
        get
        {
            return this.bagTable.Type;
        }

        private set
        {
        }
    }

    public bool IsOneRewardBag
    {
        get
        {
            return this.Type == 1;
        }
    }

    public int CdTime
    {
        get
        {
            return (int)(this.bagTable.CDTime * 0.01f);
        }

        private set
        {
        }
    }

    public string BagName
    {
        get
        {
            return this.bagTable.Name;
        }

        private set
        {
        }
    }

    public UnityEngine.Color IconColor
    {
        get
        {
            float r = (this.bagTable.Color[0] / 255.0f);
            float g = (this.bagTable.Color[1] / 255.0f);
            float b = (this.bagTable.Color[2] / 255.0f);
            float a = (this.bagTable.Color[3] / 255.0f);
            return new UnityEngine.Color(r, g, b, a);
        }

        private set
        {
        }
    }

    public int AdsId
    {
        get
        {
            return this.bagTable.AdsId;
        }

        private set
        {
        }
    }

    private int m_CountDown;

    public int CountDown
    {
        get
        {
            return m_CountDown;
        }

        private set
        {
            m_CountDown = value;
            Tools.Notify<int>(OnCountDownNotify, value);

            if (m_CountDown <= 0)
            {
                Singleton<TimeMgr>.Instance.RemoveTask(Timer);
                Tools.Notify<bool>(OnIsShowBagNotify, true);
            }
        }
    }

    private System.Collections.Generic.List<RewardBagInfoData> m_Reward = new System.Collections.Generic.List<RewardBagInfoData>();

    public System.Collections.Generic.List<RewardBagInfoData> Reward
    {
        get
        {
            m_Reward.Clear();

            for (int i = 0; i < this.bagTable.RewardId.Length; i++)
            {
                m_Reward.Add(new RewardBagInfoData(this.bagTable.RewardId[i], this.bagTable.RewardNum[i]));
            }

            return m_Reward;
        }

        private set
        {
        }
    }

    public int RewardTimes
    {
        get
        {
            return (int)(this.bagTable.Time * 0.01f);
        }

        private set
        {
        }
    }

    public RewardBagData(RewardBagTable _RewardBagTable)
    {
        this.bagTable = _RewardBagTable;
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void StartCountDown(int num)
    {
        HideBag();
        CountDown = num;
        Singleton<TimeMgr>.Instance.RemoveTask(Timer);
        Singleton<TimeMgr>.Instance.AddTask(1, true, Timer);
    }

    /// <summary>
    /// 隐藏礼包
    /// </summary>
    public void HideBag()
    {
        Tools.Notify<bool>(OnIsShowBagNotify, false);
    }

    private void Timer()
    {
        this.CountDown--;
    }
}
