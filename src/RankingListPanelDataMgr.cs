/*
 * Keeps the leaderboard state for the current player and fetches it from the server.
 * InitPlayerRankData loads the player's own RankInfo into CurRankData, syncs the fighting value
 * and starts a one-second countdown task. InitYesterdayRankData and InitToDayRankData fetch the
 * top lists, give each entry its 1-based rank and work out the player's rank, and the today fetch
 * then opens RankingListPanel. Entries are matched to the player by Guid, so the player's own
 * fetch needs to finish first. Fighting changes go through PlayerFightNum, which also writes
 * CurRankData and notifies listeners, and SavePlayerRankData sends CurRankData back.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingListPanelDataMgr : SingleDataMgr<RankingListPanelDataMgr>
{
    private List<PlayerRankData> m_YesterdayRankingList = new List<PlayerRankData>();
    /// <summary>
    /// A placeholder with fighting 0 and no guid until OnPlayerInit replaces it.
    /// </summary>
    private PlayerRankData m_CurRankData = new PlayerRankData(new RankInfo(0));
    private List<PlayerRankData> m_RankingList = new List<PlayerRankData>();

    public System.Action<int> OnFightingChangeNotify;
    public System.Action<int> OnCountDownNotify;

    #region 属性
    private int m_PlayerFightNum;
    public int PlayerFightNum
    {
        get
        {
            return m_PlayerFightNum;
        }
        // Every change is mirrored into CurRankData, so a later SavePlayerRankData sends it, and
        // OnFightingChangeNotify fires with the new total.
        private set
        {
            m_PlayerFightNum = value;
            CurRankData.SetFightNum(m_PlayerFightNum);
            Tools.Notify(OnFightingChangeNotify, m_PlayerFightNum);
        }
    }

    private const int dayTimes = 24 * 60 * 60;
    private int m_CountDown;
    public int CountDown
    {
        get
        {
            return m_CountDown;
        }
        private set
        {
            // Reaching 0 or below removes the tick task, which stops the countdown. Listeners are
            // notified on every change, including the final one.
            m_CountDown = value;
            if (m_CountDown <= 0)
            {
                Singleton<TimeMgr>.Instance.RemoveTask(Timer);
            }
            Tools.Notify(OnCountDownNotify, m_CountDown);
        }
    }

    public List<PlayerRankData> YesterdayRankingList
    {
        get
        {
            return m_YesterdayRankingList;
        }
        private set
        {
            m_YesterdayRankingList = value;
        }
    }

    public PlayerRankData CurRankData
    {
        get
        {
            return m_CurRankData;
        }
        private set
        {
            m_CurRankData = value;
        }
    }

    public List<PlayerRankData> RankingList
    {
        get
        {
            return m_RankingList;
        }
        private set
        {
            m_RankingList = value;
        }
    }

    public bool IsGetRankReward
    {
        get
        {
            return false;
        }
        private set
        {
        }
    }
    #endregion
    //测试
    public void TestNetGetData()
    {
        InitPlayerRankData(null);
    }

    public void TestNetSetData()
    {
        // Sends a fixed fighting value under the current player's guid, in the same JSON form that
        // GetNetInfo produces.
        RankInfo info = new RankInfo(1234567);
        info.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        info.isReward = 0; //不领  1领
        string content = JsonUtility.ToJson(info);
        Debug.Log("SendSelfRankData == " + content);
        Singleton<NetManager>.Instance.SendSelfRankDataToNet(content);
    }

    #region 数据请求
    /// <summary>
    /// 初始化昨日排行榜
    /// </summary>
    /// <param name="callBack"></param>
    public void InitYesterdayRankData(System.Action callBack)
    {
        // The callback runs only after the response has been parsed into YesterdayRankingList.
        Singleton<NetManager>.Instance.GetRankYesterdayNetData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnYesterdayInit(content);
            Tools.Notify(callBack);
        });
    }

    private void OnYesterdayInit(string initData)
    {
        Debug.Log("Yesterday initData == " + initData);
        YesterdayRankingList.Clear();
        YesterdayRankListInfos YesterdayList = NetHelper.GetObject<YesterdayRankListInfos>(initData);
        // With an empty list the reward is marked claimed, and the player's yesterday rank and
        // rewards stay as they were.
        if (YesterdayList.yesterdayTopTen.Count > 0)
        {
            for (int i = 0; i < YesterdayList.yesterdayTopTen.Count; i++)
            {
                PlayerRankData temp = new PlayerRankData(YesterdayList.yesterdayTopTen[i]);
                int index = i + 1;
                // Each entry's rank is its 1-based position in the server list. A Guid match also
                // gives CurRankData this yesterday rank and the matching rewards.
                temp.SetRank(index);
                if (temp.Guid == CurRankData.Guid)
                {
                    CurRankData.SetYesterdayRankNum(index);
                }
                YesterdayRankingList.Add(temp);
            }

            PlayerRankData playerRankData = YesterdayRankingList.Find(a => a.Guid == CurRankData.Guid);
            if (YesterdayRankingList.Count > 0 && playerRankData == null)
            {
                // If the list ends with an entry at zero fighting, the missing player takes the
                // position of the first zero entry instead. Example: entries 1 to 6 with fighting
                // and entry 7 at 0 gives rank 7, while 10 entries all with fighting gives rank 11.
                if (YesterdayRankingList[YesterdayRankingList.Count - 1].FightNum != 0)
                {
                    // A player outside the list ranks after it.
                    int LastRank = YesterdayRankingList.Count + 1;
                    CurRankData.SetYesterdayRankNum(LastRank);
                }
                else
                {
                    for (int i = 0; i < YesterdayRankingList.Count; i++)
                    {
                        if (YesterdayRankingList[i].FightNum == 0)
                        {
                            int LastRank = i + 1;
                            CurRankData.SetYesterdayRankNum(LastRank);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            CurRankData.SetReward();
        }
    }

    /// <summary>
    /// 初始化当前排行榜
    /// </summary>
    public void InitToDayRankData()
    {
        Singleton<NetManager>.Instance.GetRankTodayNetData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnTodayInit(content);
        });
    }

    private void OnTodayInit(string initData)
    {
        Debug.Log("Today initData == " + initData);
        RankingList.Clear();
        NowRankingListInfos temp = NetHelper.GetObject<NowRankingListInfos>(initData);
        if (temp.topTen.Count > 0)
        {
            for (int i = 0; i < temp.topTen.Count; i++)
            {
                PlayerRankData playerData = new PlayerRankData(temp.topTen[i]);
                int index = i + 1;
                // CurRankData gets the same rank, while the list keeps its own separate object for
                // the player's entry.
                playerData.SetRank(index);
                if (playerData.Guid == CurRankData.Guid)
                {
                    CurRankData.SetRank(index);
                }
                RankingList.Add(playerData);
            }
        }

        PlayerRankData playerRankData = RankingList.Find(a => a.Guid == CurRankData.Guid);
        // The same placement applies for today. With no entries at all, CurRankData keeps its
        // current rank.
        if (RankingList.Count > 0 && playerRankData == null)
        {
            if (RankingList[RankingList.Count - 1].FightNum != 0)
            {
                int LastRank = RankingList.Count + 1;
                CurRankData.SetRank(LastRank);
            }
            else
            {
                for (int i = 0; i < RankingList.Count; i++)
                {
                    if (RankingList[i].FightNum == 0)
                    {
                        int LastRank = i + 1;
                        CurRankData.SetRank(LastRank);
                        break;
                    }
                }
            }
        }
        // Opening the panel here means it appears only after the list has been rebuilt.
        Singleton<UIManager>.Instance.GetPanel<RankingListPanel>().Open();

    }

    /// <summary>
    /// 更新自己战力和排行榜
    /// </summary>
    public void InitPlayerRankData(System.Action callBack)
    {
        Singleton<NetManager>.Instance.GetSelfRankNetData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnPlayerInit(content);
            Tools.Notify(callBack);
        });
    }

    private void OnPlayerInit(string initData)
    {
        Debug.Log("initData == " + initData);
        RankInfo Info = NetHelper.GetObject<RankInfo>(initData);
        // CurRankData is replaced rather than updated, so ranks and rewards set by earlier list
        // fetches are not carried over, and the list fetches should follow this one.
        CurRankData = new PlayerRankData(Info);
        // Goes through the PlayerFightNum setter, so m_PlayerFightNum matches the server value and
        // listeners are notified.
        SetPlayerFightNum(CurRankData.FightNum);
        CountDown = Tools.GetMorrowLerpTimes(SingleDataMgr<WordManager>.Instance.CurPlayer.CurOnlineTime);
        // A call again replaces the one-second repeating task. If the countdown was already at or
        // below 0, it stops again only when the next tick runs.
        Singleton<TimeMgr>.Instance.RemoveTask(Timer);
        Singleton<TimeMgr>.Instance.AddTask(1, true, Timer, false);
    }
    #endregion
    #region 数据发送

    /// <summary>
    /// 发送战力和领奖状态
    /// </summary>
    public void SavePlayerRankData()
    {
        // Sends the JSON of CurRankData's RankInfo, which carries the fighting value and the
        // reward flag.
        Singleton<NetManager>.Instance.SendSelfRankDataToNet(CurRankData.GetNetInfo());
    }

    #endregion

    /// <summary>
    /// 增加战力
    /// </summary>
    /// <param name="num"></param>
    public void AddPlayerFightNum(int num)
    {
        // Adds to the stored total through the setter, so CurRankData and listeners see the new
        // sum. A negative num lowers it.
        PlayerFightNum += num;
    }

    /// <summary>
    /// 设定战力
    /// </summary>
    /// <param name="num"></param>
    public void SetPlayerFightNum(int num)
    {
        PlayerFightNum = num;
    }

    /// <summary>
    /// Runs once a second from the task added in OnPlayerInit, and each tick goes through the
    /// CountDown setter.
    /// </summary>
    private void Timer()
    {
        CountDown -= 1;
    }
}
