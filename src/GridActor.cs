#region Header
/**
 * 名称：网格角色类
 * 日期：2024.10.7
 * 描述：网格角色类
**/
#endregion

using System;

public class GridActor : Actor
{
    public GridActor(BaseTable table, int guid) : base(table, guid)
    {

    }
    /// <summary>
    /// Raised from the DragonActor setter with the newly assigned actor, null included, so
    /// listeners see both placements and removals.
    /// </summary>
    public System.Action<DragonActor> GridChangeNotify;
    private bool m_Empty;
    public bool Empty 
    {
         get => m_Empty; 
        private set => m_Empty = value;
    }
    private DragonActor m_DragonActor;
    public DragonActor DragonActor
    {
        get=> m_DragonActor;
        set 
        { 
            // Every assignment notifies, even when the same actor is assigned again.
            m_DragonActor = value;
            Empty = m_DragonActor != null;
            Tools.Notify<DragonActor>(GridChangeNotify, value);
        }
    }
}
