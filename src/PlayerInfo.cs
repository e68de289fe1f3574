using UnityEngine;
using System;

/// <summary>
/// Field names must match the server JSON, since JsonUtility maps by field name.
/// </summary>
[Serializable]
public class PlayerInfo
{
	public int ads;
	public int curAds;
	public int signDays;
	public int loginTime;
	public int days;
	public string headPortrait;
	public string wXName;
	public string guid;// 唯一身份标识
	public int coins;  // 金币
	public int diamonds; // 钻石
	public int level; //用户等级  -1表示 没输入过数据 创建界面，  0表示输入姓名了，没选头像
	public int exp;  //当前等级经
	public int guideState;   //0表示新手引导未结束  1表示已结束
	/// <summary>
	/// Seconds-style timestamps kept as int; Player subtracts this from curOnlineTime to get
	/// offline time.
	/// </summary>
	public int lastOfflineTime;  //上次离线时间，离线超过1天结算收益，不到一天则不需要
	public int curOnlineTime;    // 挂机播放当前时间
	public int sceneLevel;
	public PlayerInfo() { }
	public PlayerInfo(string guid)
	{
		this.guid = guid;
	}

}
