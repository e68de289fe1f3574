/*
 * Singleton holding the local player and the monster actors of the current level. ReceiveNetData
 * must run first, because it initialises the tables, builds the level list and the monster
 * dictionary, and creates the player. InitData then initialises the player and loads its scene
 * level. Setting CurLevelData clears the monsters and regenerates them from the level's monster
 * group before it notifies listeners. DeleteActor removes a monster and raises OnMonsterDiedNotify
 * with that monster's type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏世界管理
/// </summary>
public class WordManager : SingleDataMgr<WordManager>
{
    public Action<GlobalEnum.MonsterType> OnMonsterDiedNotify;
    public Action<LevelData> OnLevelChangeNotify;
    public Action<Player> OnPlayerChangeNotify;
    /// <summary>
    /// 游戏关卡数据(本地)
    /// </summary>
    private List<LevelData> m_GameLevelDatas;

    /// <summary>
    /// 玩家的当前祖宗玩家数据
    /// </summary>
    private Player m_CurPlayer;

    /// <summary>
    /// guid->Monster字典
    /// </summary>
    private Dictionary<int, Actor> m_CurMonsterActorDics;

    /// <summary>
    /// 当前关卡数据
    /// </summary>
    private LevelData m_CurLevelData;

    /// <summary>
    /// 获取数据Guid起始值
    /// </summary>
    private int GUIDSTART = 100000;

    /// <summary>
    /// This is the network payload kept by ReceiveNetData, and InitPlayerData builds the player
    /// from it.
    /// </summary>
    private LoadData m_LoadData;

    /// <summary>
    /// 当前玩家数据
    /// </summary>
    public Player CurPlayer
    {
        get { return m_CurPlayer; }
        private set
        {
            m_CurPlayer = value;
            // Every assignment notifies listeners with the new player.
            Tools.Notify(OnPlayerChangeNotify, m_CurPlayer);
        }
    }

    /// <summary>
    /// 怪物Actor数据字典
    /// </summary>
    public Dictionary<int, Actor> CurMonsterActorDics
    {
        get { return m_CurMonsterActorDics; }
    }

    /// <summary>
    /// 当前场景数据
    /// </summary>
    public LevelData CurLevelData
    {
        get { return m_CurLevelData; }
        set
        {
            // Monsters are generated before OnLevelChangeNotify, so listeners already see the full
            // dictionary for the new level.
            m_CurLevelData = value;
            // 生成当前场景怪物
            GenerateSceneMonsters(m_CurLevelData);
            Tools.Notify(OnLevelChangeNotify, m_CurLevelData);
        }
    }

    /// <summary>
    /// 初始化本地表格数据
    /// </summary>
    private void InitTable()
    {
        var tables = TableManager.Instance.GetTables<GameLevelTable>(); 
        // Levels keep the table's order, and GetSceneLevelData searches them by Level.
        m_GameLevelDatas = new List<LevelData>(tables.Count);
        for (var i = 0; i < tables.Count; i++)
        {
            m_GameLevelDatas.Add(new LevelData(tables[i]));
        }
    }

    /// <summary>
    /// 接受网络传入的Player数据
    /// </summary>
    public void ReceiveNetData(LoadData data)
    {
        m_LoadData = data;
        // Each call replaces the dictionary, so monsters from an earlier load are dropped.
        m_CurMonsterActorDics = new Dictionary<int, Actor>();
        // Tables are initialised before InitTable reads GameLevelTable from them.
        TableManager.Instance.Init();
        InitTable();
        InitPlayerData();
    }
    public void InitData()
    {
        // Must run after ReceiveNetData, which creates the dictionary and the level list that
        // ChangeSceneLevel uses.
        if (CurPlayer != null)
        {
            CurPlayer.Init();
            ChangeSceneLevel(CurPlayer.SceneLv);
        }
    }
    /// <summary>
    /// 初始化玩家数据
    /// </summary>
    private void InitPlayerData()
    {
        if (m_LoadData == null)
        {
            return;
        }

        // Assigning through the property fires OnPlayerChangeNotify, and that happens before the
        // scene-level handler is attached.
        CurPlayer = new Player(m_LoadData.PlayerInfo);
        // Scene-level changes raised by the player are routed to ChangeSceneLevel, which rebuilds
        // the monsters.
        CurPlayer.OnPlayerSceneLvChangeNotify += ChangeSceneLevel;
    }

    /// <summary>
    /// 生成怪物列表
    /// </summary>
    private void AddMonsterList(int groupId)
    {
        var monsterGroupTable = TableManager.Instance.GetTableById<MonsterGroupTable>(groupId);
        if (monsterGroupTable == null)
        {
            Debug.LogError("怪物组表中找不到怪物组id:" + groupId);
            return;
        }

        // The loop reads MonsterGroup at indices 0 to 4, so the group needs at least five entries.
        // Ids that are not found are skipped, which can leave fewer than five monsters.
        for (var i = 0; i < GameConfig.ENEMYMAX; i++)
        {
            var table = TableManager.Instance.GetTableById<MonsterTable>(monsterGroupTable.MonsterGroup[i]);
            if (table == null)
            {
                Debug.LogError("怪物表中找不到怪物id:" + monsterGroupTable.MonsterGroup[i]);
                continue;
            }
            var guid = GenerateGuid();
            Debug.Log("生成怪物guid:" + guid + " id->" + table.Id);
            var actor = new MonsterActor(table, guid);
            // Dictionary.Add throws on a duplicate key, and each guid comes from a counter that
            // only increases.
            m_CurMonsterActorDics.Add(guid, actor);
        }
    }

    /// <summary>
    /// 清空当前怪物数组,并根据场景关卡数据，生成数据
    /// </summary>
    private void GenerateSceneMonsters(LevelData levelData)
    {
        m_CurMonsterActorDics.Clear();
        AddMonsterList(levelData.MonsterGroup);
    }

    /// <summary>
    /// 根据场景Id获取场景表格数据
    /// </summary>
    /// <param name="level"></param>
    private LevelData GetSceneLevelData(int level)
    {
        // Find returns the first level with a matching Level, or null, which is logged here and
        // left for the caller to handle.
        var data = m_GameLevelDatas.Find(a => a.Level == level);
        if (data == null)
        {
            Debug.LogError("场景表中找不到场景id:" + level);
        }

        return data;
    }

    /// <summary>
    /// 玩家当前场景等级发生改变
    /// </summary>
    private void ChangeSceneLevel(int level)
    {
        m_CurMonsterActorDics.Clear();
        // A level past the table's end (the last one won) fights the last level again.
        CurLevelData = GetSceneLevelData(level) ?? m_GameLevelDatas[m_GameLevelDatas.Count - 1];
    }

    /// <summary>
    /// 删除Actor数据
    /// </summary>
    public bool DeleteActor(int guid)
    {
        // The notification is raised before Remove, so handlers can still look the actor up by its
        // guid.
        if (m_CurMonsterActorDics.ContainsKey(guid))
        {
            Tools.Debug(GlobalEnum.DebugColor.Green, "MonsterActor数据删除成功 guid:" + guid);
            if (m_CurMonsterActorDics.ContainsKey(guid))
            {
                // Actors that are not a MonsterActor are removed without raising any notification.
                var monsterActor = m_CurMonsterActorDics[guid] as MonsterActor;
                if (monsterActor != null)
                    Tools.Notify(OnMonsterDiedNotify, monsterActor.Type);
            }

            return m_CurMonsterActorDics.Remove(guid);
        }
        Tools.Debug(GlobalEnum.DebugColor.Red, "MonsterActor数据删除失败：不包含guid:" + guid);

        return false;
    }

    public T GetActorByGuId<T>(int guid) where T : Actor
    {
        if (m_CurMonsterActorDics.ContainsKey(guid))
        {
            // A missing guid returns null, but an actor that exists and is not of type T throws
            // InvalidCastException.
            return (T) m_CurMonsterActorDics[guid];
        }

        return null;
    }

    public int GenerateGuid()
    {
        // The prefix increment returns the new value, so the first guid is 100001.
        return GUIDSTART += 1;
    }
}
