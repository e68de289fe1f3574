/*
 * Serializable counters for one shop row: its id, getTimes and lookTimes. ShopDataMgr zeroes the
 * counters on the daily reset.
 */
using System;

[Serializable]
public class ShopInfo
{
    public int shopId;
    public int getTimes;
    public int lookTimes;
    public ShopInfo() { }
    public ShopInfo(int id, int getTimes, int lookTimes)
    {
        this.shopId = id;
        this.getTimes = getTimes;
        this.lookTimes = lookTimes;
    }
}
