/*
 * Serializable list of TreeInfo entries under a guid, starting as an empty list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TreeInfos
{
    public string Guid;
    public List<TreeInfo> CurPlayeTreeInfos;
    public TreeInfos() {
        CurPlayeTreeInfos = new List<TreeInfo>();
    }
}
