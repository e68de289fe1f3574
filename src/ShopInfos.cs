/*
 * Serializable upload wrapper: a player guid and the list of shop entries.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class ShopInfos
{
    public string guid;
    public List<ShopInfo> infoDatas;
}
