/*
 * Serializable list of GanerrayInfo entries under a guid; the list starts empty after
 * construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GanerrayInfos
{
    public string Guid;
    public List<GanerrayInfo> CurPlayeGanerrayInfos;
    public GanerrayInfos()
    {
        CurPlayeGanerrayInfos = new List<GanerrayInfo>();
    }
}
