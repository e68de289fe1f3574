/*
 * Holds one leaderboard entry. PlayerRankData wraps a RankInfo received from the server and reads
 * and writes guid, show id, fighting value and reward flag through it, so GetNetInfo sends back
 * any changes as JSON. The rank numbers and the reward list exist only locally. Setting a rank
 * looks up the RankingTable row whose range holds it and rebuilds RewardList from that row. The
 * serializable classes below are the JSON shapes of the rank messages.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRankData
{
    public string Guid
    {
        get
        {
            return Info.guid;
        }
    }

    public string ShowId
    {
        get
        {
            return Info.showId;
        }
    }

    /// <summary>
    /// Shared with whoever built this object, and FightNum and IsReward write straight into it. A
    /// null Info makes Guid, ShowId, FightNum and IsReward throw.
    /// </summary>
    private RankInfo Info;

    private int m_YesterdayRankNum;
    public int YesterdayRankNum
    {
        get
        {
            return m_YesterdayRankNum;
        }
        private set
        {
            m_YesterdayRankNum = value;
        }
    }

    private int m_RankNum;
    public int RankNum
    {
        get
        {
            return m_RankNum;
        }
        private set
        {
            m_RankNum = value;
        }
    }

    private List<RewardBagInfoData> m_RewardList = new List<RewardBagInfoData>();
    public List<RewardBagInfoData> RewardList
    {
        get
        {
            return m_RewardList;
        }
        private set
        {
            m_RewardList = value;
        }
    }


    public int FightNum
    {
        get
        {
            return Info.fighting;
        }
        private set
        {
            Info.fighting = value;
        }
    }

    public int IsReward
    {
        get
        {
            return Info.isReward;
        }
        private set
        {
            Info.isReward = value;
        }
    }
    public PlayerRankData(RankInfo _info)
    {
        Info = _info;
    }

    /// <summary>
    /// 1 marks the reward as claimed and 0 as unclaimed.
    /// </summary>
    public void SetReward()
    {
        IsReward = 1;
    }

    public void SetFightNum(int num)
    {
        FightNum = num;
    }

    public void SetYesterdayRankNum(int yesterdayRank)
    {
        YesterdayRankNum = yesterdayRank;
        // A row matches when CombatRanking[0] < rank <= CombatRanking[1]. A row of [3, 10] covers
        // ranks 4 to 10, so rank 3 falls to the row that ends at 3.
        RankingTable rankTable = Singleton<TableManager>.Instance.GetTables<RankingTable>().Find((a) => { return YesterdayRankNum > a.CombatRanking[0] && YesterdayRankNum <= a.CombatRanking[1]; });
        if (rankTable != null)
        {
            // The list is cleared only when a row matches. With no match, the previous rewards
            // stay.
            RewardList.Clear();
            for (int i = 0; i < rankTable.CombatReward.Length; i++)
            {
                // CombatReward and CombatRewardNum are read as parallel arrays by index.
                RewardList.Add(new RewardBagInfoData(rankTable.CombatReward[i], rankTable.CombatRewardNum[i]));
            }
        }
    }

    /// <summary>
    /// This uses the same lookup and the same RewardList as SetYesterdayRankNum, so whichever of
    /// the two runs last decides the rewards.
    /// </summary>
    public void SetRank(int rank)
    {
        RankNum = rank;
        RankingTable rankTable = Singleton<TableManager>.Instance.GetTables<RankingTable>().Find((a) => { return RankNum > a.CombatRanking[0] && RankNum <= a.CombatRanking[1]; });
        if (rankTable != null)
        {
            RewardList.Clear();
            for (int i = 0; i < rankTable.CombatReward.Length; i++)
            {
                RewardList.Add(new RewardBagInfoData(rankTable.CombatReward[i], rankTable.CombatRewardNum[i]));
            }
        }
    }

    public string GetNetInfo()
    {
        // Serializes the wrapped RankInfo, including changes made through SetFightNum and
        // SetReward.
        return JsonUtility.ToJson(Info);
    }
}


/// <summary>
/// JsonUtility needs the Serializable attribute and public fields, and the field names have to
/// match the JSON keys.
/// </summary>
[System.Serializable]
public class YesterdayRankListInfos
{
    public List<RankInfo> yesterdayTopTen;
    public YesterdayRankListInfos()
    {
        yesterdayTopTen = new List<RankInfo>();
    }
}

[System.Serializable]
public class NowRankingListInfos
{
    public List<RankInfo> topTen;
    public NowRankingListInfos()
    {
        topTen = new List<RankInfo>();
    }
}

[System.Serializable]
public class RankInfo
{
    public string guid;
    public string showId;
    public int fighting;
    public int isReward;

    public RankInfo(int _fighting)
    {
        fighting = _fighting;
    }
}
