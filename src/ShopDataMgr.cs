/*
 * Keeps per-shop-row counters, getTimes and lookTimes, for the current player. InitData fetches
 * them from the server, falls back to one zeroed entry per ShopTable row, and hooks the player's
 * daily reset. That reset zeroes all counters and raises ShopInfoReset. Callers read entries by
 * shop id and edit them in place or through UpdateShopInfo. SendSaveShopDatas uploads the list
 * with the player's guid.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopDataMgr : SingleDataMgr<ShopDataMgr>
{
    public Action ShopInfoReset;

    public void InitData(System.Action callBack)
    {

        Singleton<NetManager>.Instance.GetShopDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            m_ShopInfos = NetHelper.GetObject<ShopInfos>(content)?.infoDatas;


            // An empty server list, or a failed reply, is seeded with one zeroed entry per
            // ShopTable row.
            if (m_ShopInfos == null || m_ShopInfos.Count <= 0) Init();
            Tools.Notify(callBack);
        });
        // Subscribed when the request is made, not in the reply, so a reset before the reply
        // clears the empty starting list.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnResetNotify += OnReset;
    }

    public void Init()
    {
        m_ShopInfos = new List<ShopInfo>();
        var shopInfos = Singleton<TableManager>.Instance.GetTables<ShopTable>();
        for (int i = 0; i < shopInfos.Count; i++)
        {
            m_ShopInfos.Add(new ShopInfo(shopInfos[i].Id, 0, 0));
        }
    }

    private void OnReset()
    {
        for (int i = 0; i < m_ShopInfos.Count; i++)
        {
            m_ShopInfos[i].getTimes = 0;
            m_ShopInfos[i].lookTimes = 0;
        }
        Tools.Notify(ShopInfoReset);
    }

    public void SendSaveShopDatas()
    {


        ShopInfos data = new ShopInfos();
        data.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        data.infoDatas = m_ShopInfos;
        Singleton<NetManager>.Instance.SendShopDatas(JsonUtility.ToJson(data));
    }

    public void UpdateShopInfo(ShopInfo info)
    {
        foreach (ShopInfo item in m_ShopInfos)
        {
            if (item.shopId == info.shopId)
            {
                // Copies counts onto the first matching entry; an id not in the list is ignored,
                // not added.
                item.lookTimes = info.lookTimes;
                item.getTimes = info.getTimes;
                return;
            }
        }
    }

    public ShopInfo GetShopItemInfosByShopid(int shopid)
    {
        foreach (var shopInfo in m_ShopInfos)
        {
            if (shopInfo.shopId == shopid)
            {
                // Returns the stored entry itself, so edits made to it are saved without
                // UpdateShopInfo.
                return shopInfo;
            }
        }
        // A row the server's list lacks gets a zeroed entry, kept and saved with the others.
        ShopInfo info = new ShopInfo(shopid, 0, 0);
        m_ShopInfos.Add(info);
        return info;
    }

    public void TestGetNetData()
    {

        Singleton<NetManager>.Instance.GetShopDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            Debug.Log("商店数据Get : " + content);
        });
    }

    public void TestPushData()
    {

        // Replaces the live list with zeroed entries before sending it.
        Init();
        ShopInfos data = new ShopInfos();
        data.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        data.infoDatas = m_ShopInfos;
        Singleton<NetManager>.Instance.SendShopDatas(JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Starts empty, so lookups and resets before the reply work on an empty list.
    /// </summary>
    private List<ShopInfo> m_ShopInfos = new List<ShopInfo>();
}
