/*
 * Keeps the player's gacha draw counters, the draw costs and the egg list. InitData fetches the
 * saved counters by player guid, and OnInit parses them, reads the coin and diamond cost rows and
 * builds an EggData for each egg table row. m_EggbeaterData must be set this way, or by
 * TestInitData, before the counters or draws are used. The Draw methods charge currency and raise
 * both counters, whose setters notify listeners. GetReward rolls eggs against the rate ranges and
 * reports them through OnLotteryResultsNotify, and SaveData sends the counters back as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EggbeaterDataMgr : SingleDataMgr<EggbeaterDataMgr>
{
    /// <summary>
    /// 强制指定的蛋ID
    /// </summary>
    public int assignEggId
    {
        get
        {
            return 20001;
        }
        private set { }
    }

    public Action<int> OnDailyNumberNotify;
    public Action<int> OnNumberNotify;

    //当前扭蛋机数据
    EggbeaterData m_EggbeaterData;

    /// <summary>
    /// 当日抽取数量
    /// </summary>
    public int DailyNumber
    {
        get
        {
            return m_EggbeaterData.dailyNumber;
        }
        // The value is stored before the notification, so listeners that read DailyNumber see the
        // new count.
        private set
        {
            m_EggbeaterData.dailyNumber = value;
            Tools.Notify(OnDailyNumberNotify, value);
        }
    }

    /// <summary>
    /// 总计抽取数量
    /// </summary>
    public int Number
    {
        get
        {
            return m_EggbeaterData.number;
        }
        private set
        {
            m_EggbeaterData.number = value;
            Tools.Notify(OnNumberNotify, value);
        }
    }

    int ExpendCoinOneTimeId = 96001;//疯狂转蛋一次消耗公式ID
    int ExpendDiamondOneTimeId = 96002;//钻石点击转蛋一次消耗公式ID

    int m_ExpendCoinOneTime;
    int m_CoinLotteryNumber;

    int m_ExpendDiamondOneTime;
    int m_DiamondLotteryNumber;

    List<EggData> AllEggDataList = new List<EggData>();  //所有蛋数据

    public int ExpendCoinOneTime
    {
        get { return m_ExpendCoinOneTime; }
        private set { m_ExpendCoinOneTime = value; }
    }

    public int CoinLotteryNumber
    {
        get { return m_CoinLotteryNumber; }
        private set { m_CoinLotteryNumber = value; }
    }


    public int ExpendDiamondOneTime
    {
        get { return m_ExpendDiamondOneTime; }
        private set { m_ExpendDiamondOneTime = value; }
    }

    public int DiamondLotteryNumber
    {
        get { return m_DiamondLotteryNumber; }
        private set { m_DiamondLotteryNumber = value; }
    }

    //从网络获取数据
    public void TestGetNetData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetEggbeaterData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            Debug.Log("扭蛋机数据Get : " + content);
        });
    }

    public void TestPutNetData()
    {
        // Replaces the live counters with fixed test values before sending them, so the current
        // counts are overwritten.
        m_EggbeaterData = new EggbeaterData();
        m_EggbeaterData.number = 1;
        m_EggbeaterData.dailyNumber = 2;
        Singleton<NetManager>.Instance.SendEggbeaterData(JsonUtility.ToJson(m_EggbeaterData));
    }

    public void TestInitData()
    {
        m_EggbeaterData = new EggbeaterData();
        m_EggbeaterData.number = 0;
        m_EggbeaterData.dailyNumber = 0;

        TwistedEggCostTable table1 = Singleton<TableManager>.Instance.GetTableById<TwistedEggCostTable>(ExpendCoinOneTimeId);
        ExpendCoinOneTime = table1.Cost;
        CoinLotteryNumber = table1.Num;

        TwistedEggCostTable table2 = Singleton<TableManager>.Instance.GetTableById<TwistedEggCostTable>(ExpendDiamondOneTimeId);
        ExpendDiamondOneTime = table2.Cost;
        DiamondLotteryNumber = table2.Num;

        List<DragonEggTable> dragonEggTables = Singleton<TableManager>.Instance.GetTables<DragonEggTable>();
        for (int i = 0; i < dragonEggTables.Count; i++)
        {
            EggData eggData = new EggData(dragonEggTables[i]);
            AllEggDataList.Add(eggData);
        }
    }

    //初始化数据
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetEggbeaterData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, content =>
        {
            OnInit(content);
            // The callback runs only after OnInit has filled the data, so callers can read the
            // counters inside it.
            Tools.Notify(callBack);
        });
    }

    //扭蛋机数据解析
    void OnInit(string initData)
    {
        m_EggbeaterData = NetHelper.GetObject<EggbeaterData>(initData);
        // The parsed object's guid is overwritten with the current player's, so the JSON written
        // by SaveData carries it.
        m_EggbeaterData.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;

        // Each cost row gives a unit Cost and a count Num; the draw methods charge Num times Cost
        // and add Num to both counters.
        TwistedEggCostTable table1 = Singleton<TableManager>.Instance.GetTableById<TwistedEggCostTable>(ExpendCoinOneTimeId);
        ExpendCoinOneTime = table1.Cost;
        CoinLotteryNumber = table1.Num;

        TwistedEggCostTable table2 = Singleton<TableManager>.Instance.GetTableById<TwistedEggCostTable>(ExpendDiamondOneTimeId);
        ExpendDiamondOneTime = table2.Cost;
        DiamondLotteryNumber = table2.Num;

        List<DragonEggTable> dragonEggTables = Singleton<TableManager>.Instance.GetTables<DragonEggTable>();
        for (int i = 0; i < dragonEggTables.Count; i++)
        {
            EggData eggData = new EggData(dragonEggTables[i]);
            AllEggDataList.Add(eggData);
        }
        // Hooks the player's reset event so the daily count returns to zero through the notifying
        // setter.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnResetNotify += ResetDailyNumber;
    }

    //数据保存
    public void SaveData()
    {
        string json = JsonUtility.ToJson(m_EggbeaterData);
        Debug.Log(" Turnttable saveData == " + json);
        Singleton<NetManager>.Instance.SendEggbeaterData(json);
    }
    //钻石扭蛋
    public bool DiamondDraw()
    {
        // For example, a Num of 10 and a Cost of 20 needs 200 diamonds; when the player has fewer,
        // nothing is charged or counted and false is returned.
        int expendNum = DiamondLotteryNumber * ExpendDiamondOneTime;
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.Diamonds < expendNum)
        {
            return false;
        }

        SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(-expendNum);
        DailyNumber += DiamondLotteryNumber;
        Number += DiamondLotteryNumber;
        return true;
    }


    //金币转蛋
    public bool GoldDraw()
    {
        // Follows the same pattern as DiamondDraw but charges coins, using the coin cost row.
        int expendNum = CoinLotteryNumber * (ExpendCoinOneTime);
        if (SingleDataMgr<WordManager>.Instance.CurPlayer.Coins < expendNum)
        {
            return false;
        }

        SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(-expendNum);
        DailyNumber += CoinLotteryNumber;
        Number += CoinLotteryNumber;
        return true;
    }

    public Action<List<EggData>> OnLotteryResultsNotify;

    /// <summary>
    /// 根据抽取的数量生成蛋数据
    /// </summary>
    public void GetReward(int GetNum)
    {
        List<EggData> rewardEggList = new List<EggData>();
        // Each roll that matches no range yields null and is skipped, so the list can hold fewer
        // than GetNum eggs, and it is reported even when empty.
        for (int i = 0; i < GetNum; i++)
        {
            EggData eggData = RandomEggId();
            if (eggData != null)
            {
                rewardEggList.Add(eggData);
            }
        }
        Tools.Notify(OnLotteryResultsNotify, rewardEggList);
    }

    /// <summary>
    /// 测试用
    /// </summary>
    /// <param name="eggId"></param>
    public void GetAssignReward(int eggId)
    {
        List<EggData> rewardEggList = new List<EggData>();
        // Test helper; when the id is not in the list the egg is built from the table.
        EggData eggData = AllEggDataList.Find(a => a.EggId == eggId);
        if (eggData != null)
        {
            rewardEggList.Add(eggData);
        }
        else
        {
            eggData = new EggData(Singleton<TableManager>.Instance.GetTableById<DragonEggTable>(eggId));
            rewardEggList.Add(eggData);
        }
        Tools.Notify(OnLotteryResultsNotify, rewardEggList);
    }


    /// <summary>
    /// 随机一个蛋数据
    /// </summary>
    private EggData RandomEggId()
    {
        EggData eggData = null;
        // The roll uses only the first egg's MaxRate as its bound, so the list must be non-empty;
        // integer Random.Range returns 0 up to maxRate minus 1.
        int maxRate = AllEggDataList[0].MaxRate;
        int randomValue = UnityEngine.Random.Range(0, maxRate);
        for (int i = 0; i < AllEggDataList.Count; i++)
        {
            EggData candidate = AllEggDataList[i];
            // Only two-entry rates are checked, as the half-open range from Rate[0] up to but not
            // including Rate[1], and the first match wins. With MaxNum 100, egg A at 0–70 and egg
            // B at 70–100, a roll of 85 or of 70 picks B.
            if (candidate.Rate.Length == 2)
            {
                float minRate = candidate.Rate[0];
                float maxRate2 = candidate.Rate[1];
                if (randomValue >= minRate && randomValue < maxRate2)
                {
                    eggData = candidate;
                    break;
                }
            }
        }
        return eggData;
    }

    //重置当日抽取数量
    void ResetDailyNumber()
    {
        // Assigning through the property also fires OnDailyNumberNotify with 0.
        DailyNumber = 0;
    }
}
