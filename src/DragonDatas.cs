/*
 * Serializable record of one guid and its list of DragonData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class DragonDatas
{
    public string guid;
    public List<DragonData> myDragonDatas;
}
