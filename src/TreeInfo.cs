/*
 * Serializable state of one tree. The two-argument constructor leaves SelectState and LockState at
 * 0, meaning on shelf and unlocked.
 */
using UnityEngine;
using System;

[Serializable]
public class TreeInfo 
{
    //机关树Id
    public int TreeId;
    //机关树等级
    public int Level;
    //机关树上下架状态（0上，1下）
    public int SelectState;
    //机关树解锁状态（0解锁，1未解锁）
    public int LockState;

    public TreeInfo() { }

    public TreeInfo(int TreeId,int Level)
    {
        this.TreeId = TreeId;
        this.Level = Level;
    }
}
