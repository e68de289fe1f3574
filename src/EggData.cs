/*
 * Wraps one DragonEggTable row and exposes its id, path, type and colour. The drop-rate range and
 * its maximum are looked up in RateTable by RateId on every read.
 */
using UnityEngine;

public class EggData
{
    private DragonEggTable eggTable;

    public int EggId
    {
        get { return eggTable.Id; }
        private set { }
    }

    public string EggPath
    {
        get { return eggTable.Path.ToString(); }
        private set { }
    }

    public int[] Rate
    {
        get { return Singleton<TableManager>.Instance.GetTableById<RateTable>(eggTable.RateId).Rate; }
        private set { }
    }

    public int MaxRate
    {
        get { return Singleton<TableManager>.Instance.GetTableById<RateTable>(eggTable.RateId).MaxNum; }
        private set { }
    }

    /// <summary>
    /// 种族类型
    /// </summary>
    public GlobalEnum.DragonType EggType
    {
        get { return (GlobalEnum.DragonType)eggTable.Type; }
    }

    /// <summary>
    /// Scales each 0–255 channel to 0–1, so Color entries 255, 128, 0, 255 give roughly (1, 0.502,
    /// 0, 1); the row needs at least four entries.
    /// </summary>
    public Color IconColor
    {
        get
        {
            float r = eggTable.Color[0] / 255.0f;
            float g = eggTable.Color[1] / 255.0f;
            float b = eggTable.Color[2] / 255.0f;
            float a = eggTable.Color[3] / 255.0f;
            return new Color(r,g,b,a);
        }
        private set { }
    }

    public EggData(DragonEggTable _eggTable)
    {
        eggTable = _eggTable;
    }
}
