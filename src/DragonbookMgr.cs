/*
 * Keeps a dragon codex with one DragonbookInfo per DragonsTable row, each locked until the dragon
 * bag holds a dragon with the same id. InitData builds the list, hooks DragonDataChange to the
 * bag's DragonsDataUpdate, and notifies listeners. Each later bag update rescans the list and
 * notifies again. Entries only move from locked to unlocked; none is locked again when a dragon
 * leaves the bag.
 */
using UnityEngine;
using System.Collections.Generic;


public class DragonbookMgr : Singleton<DragonbookMgr>
{
    #region Event + delegate

    public System.Action<List<DragonbookInfo>> OnDragonbookUpdateNotify;

    #endregion
    public List<DragonbookInfo> DragonbookInfo { get { return m_DragonbookInfo; } }


    private List<DragonbookInfo> m_DragonbookInfo;

    // 在游戏开始进度条读取完毕时才进行初始化
    // 只需要初始一遍数据，其他时间只需要知道数据什么时候进行行改变
    public void InitData()
    {
        SingleDataMgr<DragonBagDataMgr>.Instance.DragonsDataUpdate += DragonDataChange;

        List<DragonsTable> datas = Singleton<TableManager>.Instance.GetTables<DragonsTable>();

        // Capacity matches the row count, and entries follow the order GetTables returns.
        m_DragonbookInfo = new List<DragonbookInfo>(datas.Count);
        for (int i = 0; i < datas.Count; i++)
        {
            DragonbookInfo info = new DragonbookInfo(datas[i]);

            // 查询背包是否有该战龙数据
            if (info.Lock && SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(info.Id) != null)
            {
                info.UnLock();
            }

            m_DragonbookInfo.Add(info);
        }

        Tools.Notify(OnDragonbookUpdateNotify, m_DragonbookInfo);
    }

    /// <summary>
    /// 每当背包里的数据改变时检测从新判断已经解锁的战龙
    /// </summary>
    void DragonDataChange()
    {
        // Relies on InitData having built the list; before that DragonbookInfo is null.
        for (int i = 0; i < DragonbookInfo.Count; i++)
        {
            DragonbookInfo info = DragonbookInfo[i];

            // 查询背包是否有该战龙数据
            if (info.Lock && SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(info.Id) != null)
            {
                info.UnLock();
            }

        }
        // Notifies even when nothing changed, passing the same list instance.
        Tools.Notify(OnDragonbookUpdateNotify, m_DragonbookInfo);
    }
}















/// <summary>
/// 该类用于存储已经解锁的战龙的信息
/// </summary>
public class DragonbookInfo
{
    /// <summary>
    /// Every entry starts locked; only UnLock clears the flag.
    /// </summary>
    public DragonbookInfo(DragonsTable mTable)
    {
        this.m_Table = mTable;
        m_lock = true;
    }
    public void UnLock()
    {
        m_lock = false;
    }
    private DragonsTable m_Table;
    /// <summary>
    /// 是否已经解锁
    /// </summary>
    private bool m_lock;
    public int Id
    {
        get { return m_Table.Id; }
    }
    private DragonsTable DragonsMTable
    {
        get { return m_Table; }
    }

    /// <summary>
    /// 获取龙的类型
    /// </summary>
    public GlobalEnum.DragonType DragonType
    {
        // Casts the row's numeric Type straight to the enum with no range check.
        get { return (GlobalEnum.DragonType)(m_Table.Type); }
    }

    /// <summary>
    /// 获取他是否以及解锁状态
    /// </summary>
    public bool Lock
    {
        get { return m_lock; }
    }

    /// <summary>
    /// 获取龙的名称
    /// </summary>
    public string DragonName
    {
        get { return m_Table.Name; }
    }

    /// <summary>
    /// 获取龙在图鉴打开详细信息界面时的预制体路径
    /// </summary>
    public string DollPath
    {
        get { return m_Table.DollPath; }
    }

    /// <summary>
    /// 获取龙的原画路径
    /// </summary>
    public string BestPath
    {
        get
        {
            return m_Table.BestPath;
        }
    }

    /// <summary>
    /// 获取龙在背包里的预制体路径
    /// </summary>
    public string Path
    {
        get
        {
            // Reads CardPath from the row.
            return m_Table.CardPath;
        }
    }
}
