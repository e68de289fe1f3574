/*
 * Serializable pair of an item id and a rank, settable together through the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class GanerrayInfo
{
    public int ItemId;
    public int Rank;

    public GanerrayInfo() { }
    public GanerrayInfo(int itemId, int rank)
    {
        ItemId = itemId;
        Rank = rank;
    }

}
