/*
 * Wraps the player's PlayerInfo save record and routes changes through private setters, most of
 * which write the record and then raise a notify event. The constructor derives the login day and
 * the offline time. For a player still in the Running guide state, it overwrites the starting
 * values from InitConfigTable. Init starts a timer whose TimeTick triggers one daily reset per day
 * change, clearing current ads. SavePlayerInfo sends the whole record as JSON.
 */
using UnityEngine;
using System;


public class Player
{
	#region Notify

	public System.Action<int, bool> OnDiamondsChangeNotify;
	public System.Action<int> OnCoinsChangeNotify;
	public System.Action<PlayerInfoData> OnPlayerLvChangeNotify;
	public System.Action<int> OnPlayerExpChangeNotify;
	public System.Action OnResetNotify;
	public System.Action<int> OnAdsNotify;
	public System.Action<int> OnCurAdsNotify;
	public System.Action<int> OnPlayerSceneLvChangeNotify;
	#endregion
	PlayerInfo PlayerInfo;

	public int Coins
	{
		get { return PlayerInfo.coins; }
		private set
		{
			PlayerInfo.coins = value;
			Tools.Notify(OnCoinsChangeNotify, value);
		}
	}
	public int Diamonds
	{
		get { return PlayerInfo.diamonds; }
		private set
		{
			var change = value > PlayerInfo.diamonds;
			// Listeners run before the store, so Diamonds still reads the old value inside them;
			// the flag is true only for a rise.
			Tools.Notify(OnDiamondsChangeNotify, value, change);
			PlayerInfo.diamonds = value;
		}
	}
	public int GuideState
	{
		get { return PlayerInfo.guideState; }
		private set
		{
			PlayerInfo.guideState = value;
		}
	}
	public int SceneLv
	{
		get { return PlayerInfo.sceneLevel; }
		private set
		{
			PlayerInfo.sceneLevel = value;
			Tools.Notify(OnPlayerSceneLvChangeNotify, value);
		}
	}
	public int LastOfflineTime { get { return PlayerInfo.lastOfflineTime; } }
	public int CurOnlineTime { get { return PlayerInfo.curOnlineTime; } }
	public PlayerInfoData InfoData { get; private set; }
	public int OffLineTime { get; private set; }
	public int Exp
	{
		get { return PlayerInfo.exp; }
		private set
		{

			// Levels up when exp reaches the current threshold. With thresholds 100 then 150 and
			// exp 0, adding 280 gives level 2 with 180; the recursion then gives level 3 with 30,
			// and a single exp notify for 30.
			if (value >= InfoData.m_ExpNum)
			{
				//升级
				PlayerInfo.exp = (value - InfoData.m_ExpNum);
				PlayerInfo.level += 1;
				InfoData = new PlayerInfoData(PlayerInfo.level);
				Tools.Notify(OnPlayerLvChangeNotify, InfoData);
				// Exp left past the new level's threshold goes on to the level after it.
				if (PlayerInfo.exp >= InfoData.m_ExpNum)
				{
					// The recursive call sends the exp notify, so this path returns to avoid
					// sending a second one.
					Exp = PlayerInfo.exp;
					return;
				}
			}
			else
			{
				PlayerInfo.exp = (value);
			}
			Tools.Notify(OnPlayerExpChangeNotify, PlayerInfo.exp);
		}
	}
	public string WXName { get { return PlayerInfo.wXName; } }
	public int Ads
	{
		get { return PlayerInfo.ads; }
		private set
		{
			PlayerInfo.ads = value;
			Tools.Notify(OnAdsNotify, value);
		}
	}
	public int CurAds
	{
		get { return PlayerInfo.curAds; }
		private set
		{
			PlayerInfo.curAds = value;
			Tools.Notify(OnCurAdsNotify, value);
		}
	}
	public int LoginTime { get { return PlayerInfo.loginTime; } }
	public bool ReSetCurDayData
	{
		set
		{
			if (value)
			{
				// GlobalGameData.ResetData lets the reset fire once, not on every tick while the
				// day differs.
				if (!GlobalGameData.ResetData)
				{
					CurAds = 0;
					GlobalGameData.ResetData = true;
					Tools.Notify(OnResetNotify);
				}
			}
		}
	}
	public string HeadUrl { get { return PlayerInfo.headPortrait; } }
	public string Guid { get { return PlayerInfo.guid; } }


	public Player(PlayerInfo playerInfo)
	{
		this.PlayerInfo = playerInfo;
		// Keeps only the day of the month, which TimeTick compares with DateTime.Now.Day.
		this.PlayerInfo.loginTime = Tools.GetDateTime(CurOnlineTime.ToString()).Day;
		var nowTime = CurOnlineTime;
		var lastOfflineTime = playerInfo.lastOfflineTime;
		OffLineTime = nowTime - lastOfflineTime;


		// Fields are written directly here, so no notify event fires during construction.
		if (this.PlayerInfo.guideState == (int)GlobalEnum.GuideState.Running)
		{
			this.PlayerInfo.coins = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITCOIN).Num;
			this.PlayerInfo.diamonds = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITDIAMOND).Num;
			this.PlayerInfo.level = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITLEVEL).Num;
			this.PlayerInfo.exp = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITEXP).Num;
			this.PlayerInfo.sceneLevel = Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.INITLEVEL).Num;

		}
		// Must come last: the Exp setter reads InfoData for its threshold, using the level chosen
		// above.
		InfoData = new PlayerInfoData(this.PlayerInfo.level);
	}

	public void Init()
	{
		Singleton<TimeMgr>.Instance.AddTask(10, true, TimeTick, false);
	}

	public void SavePlayerInfo()
	{

		Singleton<NetManager>.Instance.SendPlayerMsg(JsonUtility.ToJson(this.PlayerInfo));
	}

	void TimeTick()
	{
		// True whenever the stored login day differs from today's day of the month.
		ReSetCurDayData = !(LoginTime == DateTime.Now.Day);
	}

	public void AddAds(int ads)
	{
		// Ads keeps a running total, while CurAds counts only since the last daily reset.
		Ads = Ads + ads;
		CurAds = CurAds + ads;
	}

	public void AddPlayerExp(int exp)
	{
		Exp += exp;
	}

	public bool IsFirstLoginGame()
	{
		return GuideState == (int)GlobalEnum.GuideState.Running;
	}

	public void ChangeCoin(int coin)
	{
		Coins += coin;
	}

	public void ChangeDiamonds(int diamonds)
	{
		Diamonds += diamonds;
	}

	public void FinishGuideState()
	{
		GuideState = 1;
	}

	public void ChangeGuideState(int state)
	{
		GuideState = state;
	}

	public void ChangeSceneLevel(int level)
	{
		SceneLv = level;
	}

	public void TestReset()
	{
		// Raises the reset event directly, bypassing the once-per-day flag and leaving CurAds
		// unchanged.
		Tools.Notify(OnResetNotify);
	}
}
