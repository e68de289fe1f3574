/// <summary>
/// Keeps a countdown whose length comes from TimeTable row 95004, which InitData must load before
/// Time or TitleTime is read. Time scales the row's Time by 0.01 and truncates, so 180000 gives
/// 1800, and TitleTime divides that by 60, giving 30. StartCountDown adds its argument to the
/// current count and re-registers Timer with TimeMgr. Each tick decrements the count and notifies
/// OnCountDownNotify until the count reaches zero.
/// </summary>
public class GoldStrategistDataMgr : SingleDataMgr<GoldStrategistDataMgr>
{
    public System.Action<int> OnCountDownNotify;
    private TimeTable m_Table;
    private int m_TableId = 95004;

    private int m_CountDownTime;

    public int Time
    {
        get
        {
            return (int)(this.m_Table.Time * 0.01f);
        }

        private set
        {
        }
    }

    public int TitleTime
    {
        get
        {
            return this.Time / 60;
        }

        private set
        {
        }
    }

    public int CountDownTime
    {
        get
        {
            return m_CountDownTime;
        }

        private set
        {
            m_CountDownTime = value;
            Tools.Notify<int>(OnCountDownNotify, value);

            if (value <= 0)
            {
                Singleton<TimeMgr>.Instance.RemoveTask(Timer);
            }
        }
    }

    public void InitData()
    {
        this.m_Table = Singleton<TableManager>.Instance.GetTableById<TimeTable>(m_TableId);
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void StartCountDown(int num = 0)
    {
        CountDownTime += num;
        Singleton<TimeMgr>.Instance.RemoveTask(Timer);
        Singleton<TimeMgr>.Instance.AddTask(1, true, Timer);
    }

    private void Timer()
    {
        this.CountDownTime--;
    }
}
