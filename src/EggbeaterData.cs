using System;

/// <summary>
/// Fields must stay public for JsonUtility to serialize them to the server.
/// </summary>
[Serializable]
public class EggbeaterData
{
    public String guid;
    /// <summary>
    /// 当日抽取数量
    /// </summary>
    public int dailyNumber;

    /// <summary>
    /// 总计抽取数量
    /// </summary>
    public int number;
}
