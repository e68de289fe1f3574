/*
 * Holds game-wide static values and coordinates login for LoadMgr. Login or LoginGuest rebuilds
 * the list of data-manager init actions, starts the network login and stores the completion
 * callback. A parsed login response leads to a player-info request by guid. Parsed player info is
 * handed to WordManager, and then every init action runs. Each manager reports back through
 * OnInit, and once every one has reported, the callback fires and LoginInit becomes true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalGameData
{
    /// <summary>
    /// Login puts this code straight into the request path, and LoginGuest wraps it in
    /// LoginGuestData.
    /// </summary>
    public static string PlayerCode;
    public static int PackageDays;
    public static int RedMoneyMaxEveryDay;
    public static bool ResetData = false;
    /// <summary>
    /// Singleton.Instance reads this: while true, it still resolves an instance after a singleton
    /// of that type has been destroyed.
    /// </summary>
    public static bool ResetSingleton = false;
    public static bool LoginInit = false;
    public static float StandardH = 1920;
    public static float StandardW = 1080;
    public static float CameraFactor = 0;
}

public class LoadMgr : Singleton<LoadMgr>
{
    /// <summary>
    /// Holds the callback of the most recent Login or LoginGuest call; OnDestroy clears it.
    /// </summary>
    System.Action LoginFinishedNotify;
    List<System.Action> InitList = new List<System.Action>();
    /// <summary>
    /// Counts OnInit reports since the last Init, and is compared against InitList.Count.
    /// </summary>
    int InitCount;

    public void LoginGuest(System.Action callBack)
    {
        Init();
        var data = new LoginGuestData(GlobalGameData.PlayerCode);
        // The guest data goes out as JSON, and the reply is routed to OnPlayerLogin.
        Singleton<NetManager>.Instance.LoginGuest(JsonUtility.ToJson(data), OnPlayerLogin);
        LoginFinishedNotify = callBack;
    }

    public void Login(System.Action callBack)
    {
        Init();
        Singleton<NetManager>.Instance.Login(GlobalGameData.PlayerCode, OnPlayerLogin);
        LoginFinishedNotify = callBack;
    }

    /// <summary>
    /// If the reply does not parse into LoginData, the chain ends here and the finished callback is
    /// not called.
    /// </summary>
    void OnPlayerLogin(string loginData)
    {
        LoginData obj = NetHelper.GetObject<LoginData>(loginData);
        if (obj != null)
        {
            Singleton<NetManager>.Instance.GetPlayerInfo(obj.guid, OnPlayerInit);
        }
    }

    private void Init()
    {
        // A second login starts the list and the count afresh, so each manager reports once.
        InitList.Clear();
        InitCount = 0;
        InitList.Add(()=> { SingleDataMgr<SignInDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<ShopDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<SettingDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<DragonBagDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<TaskDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<TurntableDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<HatchDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<HatchBagDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<EggbeaterDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<RewardBagDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<LevelStoryDataMgr>.Instance.InitData(OnInit); });
        InitList.Add(()=> { SingleDataMgr<RankingListPanelDataMgr>.Instance.InitPlayerRankData(OnInit); });
        // These two managers are initialised at once and never report through OnInit, so they are
        // not part of the count.
        SingleDataMgr<AD_CSJ_Manager>.Instance.InitData();
        SingleDataMgr<AD_Umeng_Manager>.Instance.Init();
    }

    void OnInit()
    {
        InitCount++;

        // The equality test fires once: with the twelve actions above, only the twelfth report
        // triggers the callback, and reports after it do nothing.
        if (InitCount == InitList.Count)
        {
            Tools.Notify(LoginFinishedNotify);
            GlobalGameData.LoginInit = true;
        }
    }

    void OnPlayerInit(string playerData)
    {
        PlayerInfo info = NetHelper.GetObject<PlayerInfo>(playerData);
        if (info != null)
        {
            SingleDataMgr<WordManager>.Instance.ReceiveNetData(new LoadData(info));
            // The init actions run only after WordManager has received the player data.
            for (int i = 0; i < InitList.Count; i++)
            {
                Tools.Notify(InitList[i]);
            }
        }
    }

    protected override void OnDestroy()
    {
        LoginFinishedNotify = null;
        base.OnDestroy();
    }
}
