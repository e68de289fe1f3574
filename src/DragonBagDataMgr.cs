#region Header
/**
 * 名称：龙战士背包数据管理类
 * 日期：2024.10.7
 * 描述：龙战士背包数据管理类
**/
#endregion

using System;
using System.Collections.Generic;
using UnityEngine;
public class DragonBagDataMgr : SingleDataMgr<DragonBagDataMgr>
{
    public Action DragonsDataUpdate;//龙战士背包数据更新
    public Action DragonsBagListUpdate;//龙战士背包格子数据更新
    public Action<bool, DragonActor> DragonEntityToItem;//龙战士实体转道具
    public Action<bool, DragonActor> DragonItemToEntity;//龙战士道具转实体
    //背包数据
    private Dictionary<int, DragonActor> m_DragonDatas = new Dictionary<int, DragonActor>();
    //分行数据
    private Dictionary<int, int> m_GuidToDragonIdDics = new Dictionary<int, int>();
    //龙的默认等级
    private const int DEFAULTLEVEL = 1;
    //初始化背包数据
    public void InitData(Action callBack)
    {
        #region 从网络上获取
        // Asks the server for the current player's dragons. The callback deserializes the reply
        // and builds the actors, and only then invokes callBack, so callers must wait for callBack
        // before reading the bag.
        Singleton<NetManager>.Instance.GetDragonDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) => 
        {
            List<DragonData> dragonDataList = NetHelper.GetObject<DragonDatas>(content).myDragonDatas;
            InitDragonDatas(dragonDataList);
            Tools.Notify(callBack);
        });
        #endregion
    }
    /// <summary>
    /// Fills the bag without the server: one dragon per DragonsTable row, at that row's level, with
    /// a grid index equal to the row's position in the list.
    /// </summary>
    public void TestInit()
    {
        List<DragonData> dragonDataList = new List<DragonData>();
        List<DragonsTable> tables = Singleton<TableManager>.Instance.GetTables<DragonsTable>();
        for (int i = 0; i < tables.Count; ++i)
        {
            DragonData dragonData = new DragonData(tables[i].Id, tables[i].Level, i);
            dragonDataList.Add(dragonData);
        }
        InitDragonDatas(dragonDataList);
    }
    //初始化龙战士数据
    private void InitDragonDatas(List<DragonData> dataList)
    {
        // Dictionary.Add throws on a repeated dragonId or Guid, so running this twice, or after
        // AddDragon with the same ids, raises ArgumentException.
        for (int i = 0; i < dataList.Count; ++i)//枚举
        {
            // The bag is keyed by dragonId, so it holds one entry per dragon kind; AddDragon turns
            // later gains into level-ups.
            int index = dataList[i].dragonId;//每一个龙的数据
            DragonActor actor = NewActor(dataList[i]);
            actor.OnActorChangeNotify += OnActorChange;//委托注册
            m_DragonDatas.Add(index,actor);
            // The second map links the generated Guid to the table Id, which lets
            // GetDragonActorByGuid reach the same actor.
            m_GuidToDragonIdDics.Add(actor.Guid, actor.Id);

        }
    }

    /// <summary>
    /// Only InBag changes are handled here: they are logged and then raise DragonsBagListUpdate so
    /// the bag slots redraw. Level and other change kinds are ignored.
    /// </summary>
    private void OnActorChange(Actor actor, GlobalEnum.ParamsType paramsType)
    {
        if (paramsType == GlobalEnum.ParamsType.InBag)
        {
            if (actor is DragonActor)
            {
                Debug.Log("龙的背包状态：" + ((DragonActor)actor).InBag + " id:" + actor.Id);
            }
        }
        //当前数据发生变化状态且背包格子刷新
        if (paramsType == GlobalEnum.ParamsType.InBag)
        {
            Tools.Notify(DragonsBagListUpdate);
        }
    }

    //创建新的角色演员
    private DragonActor NewActor(DragonData data)
    {
        if (data == null)
        {
            return null;
        }
        DragonsTable dragonsTable = Singleton<TableManager>.Instance.GetTableById<DragonsTable>(data.dragonId);
        // Each new actor gets a new Guid from WordManager, so the same DragonData built twice
        // would get two different Guids.
        int guid = SingleDataMgr<WordManager>.Instance.GenerateGuid();
        return new DragonActor(dragonsTable, guid, data); 
    }
    //发送保存数据
    public void SendSaveDragonsData()
    {
        DragonDatas dragonDatas = new DragonDatas();
        dragonDatas.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        List<DragonData> list = new List<DragonData>();
        foreach (var actor in m_DragonDatas.Values)
        {
            // Each actor's current Level is copied into its DragonData before it is listed, so the
            // saved dragonLv matches the live level. The whole DragonDatas object is then sent as
            // JSON.
            actor.DragonData.dragonLv = actor.Level;
            list.Add(actor.DragonData);
        }
        dragonDatas.myDragonDatas = list;
        Singleton<NetManager>.Instance.SendDragonDatas(JsonUtility.ToJson(dragonDatas));
    }

    //获得龙战士数据根据ID
    public DragonActor GetDragonDataById(int dragonId)
    {
        DragonActor actor = null;
        // TryGetValue leaves actor null when the id is missing, so an unknown id returns null
        // instead of throwing.
        m_DragonDatas.TryGetValue(dragonId,out actor);
        return actor;
    }
    //添加龙
    public void AddDragon(int dragonId)//添加龙，通过ID获得
    {
        // An owned dragon is never duplicated. A repeat gain raises its level by one through
        // ChangeParams and fires DragonsDataUpdate. A new dragon starts at level 1 in the next
        // grid slot and fires DragonsBagListUpdate.
        if (m_DragonDatas.ContainsKey(dragonId))
        {
            int level = m_DragonDatas[dragonId].Level;
            m_DragonDatas[dragonId].ChangeParams(level + 1, -10000, -10000, -10000, -10000);
            Tools.Notify(DragonsDataUpdate);
        }
        else
        {
            DragonData dragonData = new DragonData(dragonId, DEFAULTLEVEL, GetNewGridIndex());
            DragonActor actor = NewActor(dragonData);
            actor.OnActorChangeNotify += OnActorChange;//委托注册
            m_DragonDatas.Add(dragonId, actor);
            m_GuidToDragonIdDics.Add(actor.Guid, actor.Id);
            Tools.Notify(DragonsBagListUpdate);
        }
        // Both branches leave the dragon in m_DragonDatas, so its CombatValue is added to the
        // player's ranking fight number on every gain, level-ups included.
        SingleDataMgr<RankingListPanelDataMgr>.Instance.AddPlayerFightNum(m_DragonDatas[dragonId].CombatValue);
    }
    //获得新的格子索引(格子索引时一开始战斗时，会发送给服务器记录布阵)
    private int GetNewGridIndex()//获得，需要遍历
    {
        // The new index is one past the largest one in use, not the first gap: indices 0, 1 and 5
        // give 6, and an empty bag gives 1.
        int index = 0;
        foreach (var actor in m_DragonDatas.Values)
        {
            if (actor.DragonData.dragonGridIndex> index)
            {
                index = actor.DragonData.dragonGridIndex;
            }
        }
        return index + 1;
    }
    //背包中是否拥有该些龙
    public bool IsHasDragonInBag(int dragonId)
    {
        bool hasDragonInBag = false;//没有龙
        if (GetDragonDataById(dragonId)!=null)
        {
            hasDragonInBag = true;//有龙
        }
        return hasDragonInBag;

    }
    //通过Guid获取龙的数据
    public DragonActor GetDragonActorByGuid(int guid)
    {
        // The lookup goes from Guid to Id and then through the main dictionary; an unknown Guid
        // returns null.
        if (m_GuidToDragonIdDics.ContainsKey(guid))
        {
            return m_DragonDatas[m_GuidToDragonIdDics[guid]];
        }
        return null;
    }
    //测试
    public DragonActor pushTest()
    {
        //只检查第一条数据
        foreach (var actor in m_DragonDatas.Values)
        {
            if (actor.InBag)
            {
                return actor;
            }
            break;
        }
        return null;
    }
    //获得背包中龙的数量
    public int DragonNum
    {
        get
        {
            return m_DragonDatas.Count;
        }
    }

    //返回指定类型的Type
    public int GetDragonNumByType(GlobalEnum.DragonType dragonType)
    {
        int sum = 0;
        foreach (var actor in m_DragonDatas.Values)
        {
            if (actor.Type == dragonType)
            {
                sum++;
            }
        }
        return sum;
    }//获取某种类型的龙总和
    //总升级次数
    public int GetDragonTotalLvUpTimes()
    {
        int sum = 0;
        foreach (var actor in m_DragonDatas.Values)
        {
            // Each dragon counts only its levels above 1, so dragons at levels 1, 3 and 4 give 0 +
            // 2 + 3 = 5.
            sum = sum + (actor.Level - 1);
        }
        return sum;
    }
    //分类排序获得数据
    public List<DragonActor> GetSortingDragonDatas()
    {
        // Dragons that are out of the bag are left out before sorting.
        List<DragonActor> actors = new List<DragonActor>();
        foreach (var actor in m_DragonDatas.Values)
        {
            if (actor.InBag)
            {
                actors.Add(actor);
            }
        }

        // Sorts in descending order by Type value, then by Level, then by table Id: type 2 comes
        // before type 1, and among type-1 dragons, level 5 comes before level 3.
        actors.Sort((DragonActor data1, DragonActor data2) =>
        {
            if (data1.Type != data2.Type)
            {
                return ((int)data2.Type).CompareTo((int)data1.Type);
            }
            if (data1.Level != data2.Level)
            {
                return (data2.Level).CompareTo(data1.Level);
            }
            return (data2.Id).CompareTo(data1.Id);
        });
        return actors;
    }
        //龙战士道具转实体（场景中的龙战士实体创建成功之后回调）
    public void OnDragonItemToEntity(bool sucess,DragonActor actor)
    {
        // Only passes the scene's result on to DragonItemToEntity listeners; the bag data is not
        // changed here or in OnDragonEntityToItem.
        Tools.Notify(DragonItemToEntity, sucess,actor);
    }
    //龙战士实体转道具（场景中的龙战士实体销毁成功之后回调）
    public void OnDragonEntityToItem(bool sucess, DragonActor actor)
    {
        Tools.Notify(DragonEntityToItem, sucess, actor);
    }

    /// <summary>
    /// Only logs the raw server reply; the local bag is left as it is.
    /// </summary>
    public void TestGetNetData() 
    {
        Singleton<NetManager>.Instance.GetDragonDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid,(content) =>
        {
            Debug.Log("龙战士背包数据Get : "+ content);
        });
    }

    public void TestPushData() //实例化假数据 
    {
        DragonDatas dragonDatas = new DragonDatas();
        dragonDatas.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        List<DragonData> list = new List<DragonData>();
        // Sends ten dragons to the server with consecutive ids starting here, each at level 1 with
        // grid indices 0 to 9. The local bag is not touched.
        int startIndex = 11001;
        for (int i = 0; i < 10; ++i)
        {
            DragonData data = new DragonData(startIndex+i, 1, i);
            list.Add(data);
        }
        dragonDatas.myDragonDatas = list;
        Singleton<NetManager>.Instance.SendDragonDatas(JsonUtility.ToJson(dragonDatas));
    }
}
