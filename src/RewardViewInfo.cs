/*
 * Pairs a reward id and amount with its RewardTable row, which the constructor looks up once;
 * type, type id and icon path are read from that row.
 */
using System;
using UnityEngine;
/// <summary>
/// 获得奖励界面需要的数据信息
/// </summary>
public class RewardViewInfo
{
    private RewardTable tabCnf;

    public int rewardId;//Reward表中对应的 奖励Id(Reward 表对应的id)
    public int rewardNum;//奖励数量
    public string content;//属性获得提醒
    /// <summary>
    /// The setters are empty, so an assignment is ignored and the value always comes from the table
    /// row.
    /// </summary>
    public int RewardType { get { return tabCnf.Type; } private set { } }
    public int TypeId { get { return tabCnf.TypeId; } private set { } }
    public string RewardIconPath { get { return tabCnf.Path; } private set { } }

    public RewardViewInfo(int id, int num, string content = "")
    {
        this.rewardId = id;
        this.rewardNum = num;
        this.content = content;
        tabCnf = Singleton<TableManager>.Instance.GetTableById<RewardTable>(this.rewardId);
    }
}
