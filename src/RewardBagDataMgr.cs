/*
 * Tracks a chain of timed reward bags plus a separate diamond bag with id 38004, kept on the
 * server as a RewardBagInfo holding the received bag id and the remaining time. InitData fetches
 * that record. OnInit rebuilds the current bag from the matching table row, resumes its countdown
 * minus the time spent offline, and starts the diamond bag's full cooldown. Bag display changes go
 * out through the two notify actions. UpdateRewardBag moves to the next id after a claim, and
 * SaveData uploads NetInfo as JSON. The Test methods build or upload a local record without
 * fetching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励礼包
/// </summary>
public class RewardBagDataMgr : SingleDataMgr<RewardBagDataMgr>
{
    /// <summary>
    /// Raised through IsShowRewardBag and IsShowDiamondRewardBag with true to show a bag and false
    /// to hide it.
    /// </summary>
    public Action<bool> OnShowRewardBagNotify;
    public Action<bool> OnShowDiamondRewardBagNotify;
    private List<RewardBagTable> m_TableS = new List<RewardBagTable>();
    private List<RewardBagData> RewardBagDatas = new List<RewardBagData>();
    private List<RewardBagData> OneRewardBagDatas = new List<RewardBagData>();
    /// <summary>
    /// A receivedId below zero means no bag is running.
    /// </summary>
    private RewardBagInfo NetInfo;//奖励礼包跟安装信息
    /// <summary>
    /// 钻石礼包 ID
    /// </summary>
    private const int DiamondRewardBagId = 38004;
    private DiamondRewardBagData m_DiamondRewardBagData;
    /// <summary>
    /// 钻石礼包数据对象
    /// </summary>
    public DiamondRewardBagData DiamondRewardBagData
    { get { return m_DiamondRewardBagData; } private set { m_DiamondRewardBagData = value; } }


    private RewardBagData m_CurRewardBagData;

    /// <summary>
    /// Setting null marks the chain as finished by writing -1 to both server fields, so NetInfo has
    /// to exist before any assignment.
    /// </summary>
    public RewardBagData CurRewardBagData
    { get { return m_CurRewardBagData; } private set { m_CurRewardBagData = value; 
            if(m_CurRewardBagData == null)
            {
                NetInfo.receivedId = -1;
                NetInfo.times = -1;
            }
        }
    }

    public void TestGetNetData()
    {
        RewardBagDatas.Clear();
        OneRewardBagDatas.Clear();
        NetInfo = new RewardBagInfo();
        NetInfo.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;//guid

        // Time since the last session, subtracted from the saved remaining time further down.
        int OfflineTime = SingleDataMgr<WordManager>.Instance.CurPlayer.CurOnlineTime - SingleDataMgr<WordManager>.Instance.CurPlayer.LastOfflineTime;
        Debug.Log("RewardBag 离线时长 == " + OfflineTime);
        // The bag chain is looked up by Id in this table; 38004 is reserved for the diamond bag.
        m_TableS = Singleton<TableManager>.Instance.GetTables<RewardBagTable>();
        if (NetInfo.receivedId >= 0)
        {
            var info = m_TableS.Find(a => a.Id == NetInfo.receivedId);
            if (info != null)
            {
                CurRewardBagData = new RewardBagData(info);
            }
            else
            {
                CurRewardBagData = new RewardBagData(m_TableS[0]);
                NetInfo.receivedId = CurRewardBagData.id;
            }
            CurRewardBagData.StartCountDown(NetInfo.times - OfflineTime);
            CurRewardBagData.OnIsShowBagNotify += IsShowRewardBag;
        }
        else
        {
            CurRewardBagData = null;
        }

        var Item = m_TableS.Find(a => a.Id == DiamondRewardBagId);  // 钻石礼包
        DiamondRewardBagData = new DiamondRewardBagData(Item);
        DiamondRewardBagData.StartCountDown(DiamondRewardBagData.CdTime);
        DiamondRewardBagData.OnIsShowBagNotify += IsShowDiamondRewardBag;
    }

    public void TestPutNetData()
    {
        NetInfo = new RewardBagInfo();
        NetInfo.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;//guid

        // Writes a fixed record (id 1, 100 time units) and uploads it at once.
        NetInfo.receivedId = 1;
        NetInfo.times = 100;
        SaveData();
    }

    /// <summary>
    /// Get初始化
    /// </summary>
    /// <param name="callBack"></param>
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetRewardBagData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            // State is rebuilt before the caller's callback runs, so the callback sees the loaded
            // bags.
            OnInit(content);
            Tools.Notify(callBack);
            Debug.Log("RewardBag 数据Get : " + content);
        });
    }
    /// <summary>
    /// Put上传
    /// </summary>
    public void SaveData()
    {
        // JsonUtility writes only the fields Unity can serialize on RewardBagInfo.
        var info = JsonUtility.ToJson(NetInfo);
        Debug.Log("RewardBag saveData == " + info);
        Singleton<NetManager>.Instance.SendRewardBagData(info);
    }

    private void OnInit(string initData)
    {
        RewardBagDatas.Clear();
        OneRewardBagDatas.Clear();
        // Unlike TestGetNetData, the record comes from the server response.
        NetInfo = NetHelper.GetObject<RewardBagInfo>(initData);
        NetInfo.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;//guid

        int OfflineTime = SingleDataMgr<WordManager>.Instance.CurPlayer.CurOnlineTime - SingleDataMgr<WordManager>.Instance.CurPlayer.LastOfflineTime;
        Debug.Log("RewardBag 离线时长 == " + OfflineTime);
        m_TableS = Singleton<TableManager>.Instance.GetTables<RewardBagTable>();
        if (NetInfo.receivedId >= 0)
        {
            var info = m_TableS.Find(a => a.Id == NetInfo.receivedId);
            if (info != null)
            {
                CurRewardBagData = new RewardBagData(info);
            }
            else
            {
                // An id with no table row falls back to the first row, and the record is corrected
                // to that row's id.
                CurRewardBagData = new RewardBagData(m_TableS[0]);
                NetInfo.receivedId = CurRewardBagData.id;
            }
            // The server record follows the restored countdown, as it follows a claimed bag's.
            CurRewardBagData.OnCountDownNotify += (time) => NetInfo.times = time;
            // For example, saved times 300 with 120 offline resumes at 180.
            CurRewardBagData.StartCountDown(NetInfo.times - OfflineTime);
            CurRewardBagData.OnIsShowBagNotify += IsShowRewardBag;
        }
        else
        {
            CurRewardBagData = null;
        }

        var Item = m_TableS.Find(a => a.Id == DiamondRewardBagId);  // 钻石礼包
        DiamondRewardBagData = new DiamondRewardBagData(Item);
        // The diamond bag always restarts its full cooldown on load; none of its time is restored.
        DiamondRewardBagData.StartCountDown(DiamondRewardBagData.CdTime);
        DiamondRewardBagData.OnIsShowBagNotify += IsShowDiamondRewardBag;
    }

    /// <summary>
    /// 是否更改钻石显示状态
    /// </summary>
    /// <param name="isShow"></param>
    public void IsShowDiamondRewardBag(bool isShow)
    {
        // The diamond bag notice only goes out while the normal bag's countdown has finished. The
        // diamond bag then takes the normal bag's button, so hiding it shows the normal bag again.
        if(CurRewardBagData != null && CurRewardBagData.CountDown <= 0)
        {
            Tools.Notify(OnShowDiamondRewardBagNotify, isShow);
            if (!isShow) IsShowRewardBag(true);
        }
    }

    /// <summary>
    /// 是否更改显示状态
    /// </summary>
    /// <param name="isShow"></param>
    public void IsShowRewardBag(bool isShow)
    {
        Tools.Notify(OnShowRewardBagNotify, isShow);
    }
    /// <summary>
    /// Restarts the diamond cooldown from full, for example after it is claimed or when the normal
    /// bag advances.
    /// </summary>
    public void UpdateDiamondRewardBagData()
    {
        DiamondRewardBagData.StartCountDown(DiamondRewardBagData.CdTime);
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpdateRewardBag()
    {
        // Only ids below the diamond id step forward, so 38001 moves to 38002; a negative id or
        // one of 38004 and up ends the chain.
        if (NetInfo.receivedId >= 0 && NetInfo.receivedId < DiamondRewardBagId)
        {
            int nextId = NetInfo.receivedId + 1;
            var info = m_TableS.Find(a => a.Id == nextId);

            if(info != null) 
            {
                // The record takes the new id only when this bag's countdown notifies, so NetInfo
                // keeps the old id until then.
                CurRewardBagData = new RewardBagData(info);
                CurRewardBagData.OnIsShowBagNotify += IsShowRewardBag;
                CurRewardBagData.OnCountDownNotify += (time) =>
                {//重启倒计时是更改服务器时间
                    NetInfo.receivedId = CurRewardBagData.id;
                    NetInfo.times = time;
                };
            }
            // If the next row does not exist, the current bag object restarts its full countdown
            // instead.
            CurRewardBagData.StartCountDown(CurRewardBagData.CdTime);

            UpdateDiamondRewardBagData();
        }
        else
        {
            // Goes through the setter, which writes -1 to both record fields.
            CurRewardBagData = null;
        }
    }
}
