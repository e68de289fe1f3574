/*
 * Holds the player's hatch bag as a BagDataInfos record. InitData fetches it from the server,
 * OnInit pads it with zero-count entries for missing egg table ids, AddEggToBag adds eggs and
 * notifies, and SaveHatchBagData sends it back as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 孵化袋数据管理
/// </summary>
public class HatchBagDataMgr : SingleDataMgr<HatchBagDataMgr>
{
    /// <summary>
    /// Boot蛋数量发生改变（0蛋生成新的蛋，>0蛋数量发生变化）
    /// </summary>
    public Action OnChangeEggNumNotify;

    BagDataInfos m_BagInfs;
    List<BagEggData> m_BagEggDatas = new List<BagEggData>();
    /// <summary>
    /// Each read clears the list and rebuilds it with new wrappers over the same BagDataInfo
    /// entries, so count changes made through a wrapper land in m_BagInfs. Before any load it
    /// returns the list empty.
    /// </summary>
    public List<BagEggData> BagEggDatas
    {
        get
        {
            if (m_BagInfs == null)
            {
                return m_BagEggDatas;
            }
            m_BagEggDatas.Clear();
            for (int i = 0; i < m_BagInfs.bagDataList.Count; i++)
            {
                BagDataInfo item = m_BagInfs.bagDataList[i];
                m_BagEggDatas.Add(new BagEggData(item));
            }
            return m_BagEggDatas;
        }
        private set { }
    }

    /// <summary>
    /// 测试用/等接口测
    /// </summary>
    public void TestInitData()
    {
        // Builds a local bag holding nine of each egg in the egg table, without the server.
        m_BagInfs = new BagDataInfos();
        List<DragonEggTable> tables = Singleton<TableManager>.Instance.GetTables<DragonEggTable>();
        for (int i = 0; i < tables.Count; i++)
        {
            BagDataInfo eggData = new BagDataInfo(tables[i].Id, 9);
            m_BagInfs.bagDataList.Add(eggData);
        }
    }
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetHatchBagData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
          {
              OnInit(content);
              Tools.Notify(callBack);
          });
    }


    /// <summary>
    /// 服务器下载
    /// </summary>
    /// <param name="initData"></param>
    void OnInit(string initData)
    {
        m_BagInfs = NetHelper.GetObject<BagDataInfos>(initData);
        m_BagInfs.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        List<DragonEggTable> tables = Singleton<TableManager>.Instance.GetTables<DragonEggTable>();
        for (int i = 0; i < tables.Count; i++)
        {
            DragonEggTable item = tables[i];
            BagDataInfo eggData = m_BagInfs.bagDataList.Find((a) => { return a.eggId == item.Id; });
            if (eggData == null)
            {
                eggData = new BagDataInfo(item.Id, 0);
                // Inserting at index i keeps table order. For example, a server list [B] with a
                // table [A, B] gets A inserted at 0, giving [A, B].
                m_BagInfs.bagDataList.Insert(i, eggData);
            }
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void SaveHatchBagData()
    {
        Singleton<NetManager>.Instance.SendHatchBagData(JsonUtility.ToJson(m_BagInfs));
    }
    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="eggIdArray"></param>
    public void AddEggToBag(int[] eggIdArray)
    {
        for (int i = 0; i < eggIdArray.Length; i++)
        {
            int eggId = eggIdArray[i];
            // Ids of zero or below are skipped, and each other id adds one egg. For example, [3,
            // 3, 0] adds two to egg 3. Unknown ids are appended with a count of 1.
            if (eggId > 0)
            {
                BagDataInfo eggData = m_BagInfs.bagDataList.Find((a) => { return a.eggId == eggId; });
                if (eggData != null)
                {
                    eggData.eggNum += 1;
                }
                else
                {
                    m_BagInfs.bagDataList.Add(new BagDataInfo(eggId, 1));
                }
            }
        }

        // Fires once after the whole array, even if nothing was added. Saving to the server is
        // left to SaveHatchBagData.
        Tools.Notify(OnChangeEggNumNotify);
    }
}


/// <summary>
/// 袋子数据
/// </summary>
[Serializable]
public class BagDataInfos
{
    public string guid;
    public List<BagDataInfo> bagDataList;
    public BagDataInfos()
    {
        bagDataList = new List<BagDataInfo>();
    }
}
/// <summary>
/// 袋子数据
/// </summary>
[Serializable]
public class BagDataInfo
{
    public int eggId;
    public int eggNum;
    public BagDataInfo(int _eggId = 0, int _num = 1)
    {
        eggId = _eggId;
        eggNum = _num;
    }
}
