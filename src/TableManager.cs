/*
 * Loads every game table at start and serves rows by type and id. Init reads Jsons/TableConfig for
 * row type names. For each name, it reads Jsons/<name> into the container type named with an added
 * "s", lets the container fill DataArray, and stores it keyed by that type. GetTables and
 * GetTableById rebuild the same name from T, so every row type and its container must follow this
 * naming.
 */
using System.Collections.Generic;
using UnityEngine;


public class TableManager : Singleton<TableManager>
{
    private Dictionary<System.Type, BaseTable> allTables = new Dictionary<System.Type, BaseTable>();
    #region Mono

    /// <summary>
    /// 初始化Table数据
    /// </summary>
    public void Init()
    {
        IResourceMgr resourceMgr = ResourceMgr.GetManager(LoadType.Resource);
        TextAsset tableStr = resourceMgr.Load<TextAsset>("Jsons/TableConfig", AssetType.TextAsset);
        // A missing or empty config loads nothing and logs nothing.
        if (tableStr != null && tableStr.text != "")
        {
            TableConfig tables = JsonUtility.FromJson<TableConfig>(tableStr.text);
            if (tables == null)
            {
                Debug.LogError("Config 初始化失败！");
                return;
            }
            allTables.Add(typeof(TableConfig), tables);

            for (int i = 0; i < tables.tables.Length; i++)
            {
                string typeName = tables.tables[i];
                // The row type name plus "s" names the container: AchieveTaskTable becomes
                // AchieveTaskTables.
                System.Type type = System.Type.GetType(typeName + "s");
                if (type == null)
                {
                    // Any failure stops the loop: tables already added stay, and later ones are
                    // absent.
                    Debug.LogError(typeName + " 类型转换异常，找不到对应的类！-->" + typeName);
                    return;
                }
                TextAsset tableAsset = resourceMgr.Load<TextAsset>("Jsons/" + typeName, AssetType.TextAsset);
                if (tableAsset == null)
                {
                    Debug.LogError(typeName + " 初始化失败！");
                    return;
                }
                BaseTable table = JsonUtility.FromJson(tableAsset.text, type) as BaseTable;
                if (table == null)
                {
                    Debug.LogError(type + " 反序列化失败！");
                    return;
                }
                table.Init();
                // A name listed twice makes Dictionary.Add throw.
                allTables.Add(type, table);
            }
        }
    }

    /// <summary>
    /// 销毁对象
    /// </summary>
    protected override void OnDestroy()
    {
        allTables.Clear();
        base.OnDestroy();
    }
    #endregion
    #region 对外公开接口
    System.Type GetType<T>() where T : BaseTable
    {
        return System.Type.GetType(typeof(T) + "s");
    }

    /// <summary>
    /// 获取表T的所有的数据
    /// </summary>
    public List<T> GetTables<T>() where T : BaseTable
    {
        System.Type type = GetType<T>();
        if (type == null)
        {
            Debug.LogError(" 没有此类型的Table：" + typeof(T));
            return null;
        }
        if (allTables.ContainsKey(type))
        {
            List<T> list = new List<T>();
            // Builds a new list on each call, so callers may change it without touching the stored
            // rows.
            for (int i = 0, dataAmount = allTables[type].DataArray.Count; i < dataAmount; i++)
            {
                list.Add(allTables[type].DataArray[i] as T);
            }
            return list;
        }

        return null;
    }
    /// <summary>
    /// 获取表T的指定Id的数据
    /// </summary>
    public T GetTableById<T>(int id) where T : BaseTable
    {
        System.Type type = GetType<T>();
        if (allTables.ContainsKey(type))
        {
            // Linear scan; the first row with that Id wins.
            BaseTable baseTable = allTables[type].DataArray.Find(a => a.Id == id);
            if (baseTable != null)
            {
                return baseTable as T;
            }
            else
            {
                Debug.LogError(type + "表没有找到 Id：" + id);
            }
        }
        // Null when the type is not loaded or the id is absent; only the absent id is logged.
        return default(T);
    }
    #endregion



    private void Awake()
    {
        // Keeps the loaded tables across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
}
