#region Header
/**
 * 名称：龙的数据类
 
 * 日期：2024.10.7
 * 描述：龙的数据类
**/
#endregion
[System.Serializable]
public class DragonData
{
    public int dragonId;//龙战士的ID
    public int dragonLv;//龙战士的等级
    public int dragonGridIndex;//龙战士的格子
    /// <summary>
    /// Takes -1 when the caller does not pass it, and every constructor call shown here leaves it
    /// out.
    /// </summary>
    public int scenePosIndex;//场景中的定位索引
    /// <summary>
    /// Leaves every field at 0, including scenePosIndex, unlike the other constructor's default of
    /// -1.
    /// </summary>
    public DragonData ()
    { 
    }
    public DragonData(int id, int lv,int index ,int scenePosIndex = -1)
    {
        dragonId = id;
        dragonLv = lv;
        dragonGridIndex = index;
        this.scenePosIndex = scenePosIndex;
    }
}
