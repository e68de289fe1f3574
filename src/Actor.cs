#region Header
/**
 * 名称：角色实体类
 * 日期：2024.8.6
 * 描述：角色实体类
**/
#endregion
using System;

public class Actor
{
    public Actor()
    { 
        
    }
    /// <summary>
    /// Guid is the instance id passed in by the creator, while Id reads from the table, so Id only
    /// works after this constructor has stored a table.
    /// </summary>
    public Actor(BaseTable table,int guid)
    {
        Guid = guid;
        m_BaseTable = table;
    }
    public int Guid { get; protected set; }
    public int Id => m_BaseTable.Id;
    protected string m_Path;
    public string Path 
    { 
        get => m_Path;
        set { m_Path = value; }
    }
    protected BaseTable m_BaseTable;

    /// <summary>
    /// Subclasses raise this through Tools.Notify with the kind of change, and DragonBagDataMgr
    /// subscribes to it for every dragon it creates.
    /// </summary>
    public Action<Actor, GlobalEnum.ParamsType> OnActorChangeNotify;
}
