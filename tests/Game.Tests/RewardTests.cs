using System;
using Xunit;

/// <summary>
/// The reward screens, tried as a player who has finished the guide: a new player logs in
/// through the server stand-in, the guide ends, the game saves on losing focus, and the player
/// comes back in a fresh game, where yesterday's rank reward shows first and is closed.
/// </summary>
public class RewardTests
{
    /// <summary>
    /// Day 1 is signed and a shop row claimed with the server's clock a day back; then its clock
    /// moves on to the game's day, a new day for the server, which starts the daily data again.
    /// </summary>
    [Fact]
    public void SignInGrantsTodaysRewardOnceAndTheNextDaysOnTheServersNextDay()
    {
        using (var server = new Server(clock: "-1d"))
        {
            Isolated.Run(typeof(Guest), nameof(Guest.FinishGuide));
            Isolated.Run(typeof(RewardTests), nameof(SignIn));
            server.SetClock("+0");
            Isolated.Run(typeof(RewardTests), nameof(SignInNextDay));
        }
    }

    static void SignIn()
    {
        // The game's own day tick (every 10 s) finds the server's day, a day back, unlike its own and
        // resets the day: it has run before day 1 is signed.
        var game = Guest.LogIn(true, 10f);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        int coins = player.Coins;
        game.Do("tap MainPanel/m_BtnSignIn");
        string screen = game.Screen;
        Assert.Contains("SignInPanel/m_SignInItems0/m_TextDay \"1\"", screen);
        Assert.Contains("SignInPanel/m_SignInItems0/m_TextRewardNum \"x 500\"", screen);
        Assert.Contains("SignInPanel/m_SignInItems5/m_TextRewardNum \"x 2000\"", screen);
        Assert.Contains("SignInPanel/m_SignInItems6/m_TextDay \"7\"", screen);
        Assert.Contains("SignInPanel/m_TextSign \"签到\"", screen);

        game.Do("tap SignInPanel/m_BtnSignIn");
        Assert.True(Session.IsOpen<GetRewardPanel>());
        Assert.Contains("GetRewardPanel/m_TextNumber \"500\"", game.Screen);
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.Equal(coins + 500, player.Coins);
        Assert.Equal(1, SingleDataMgr<SignInDataMgr>.Instance.SignInDays);
        Assert.Contains("SignInPanel/m_TextSign \"已签\"", game.Screen);
        Assert.Same(UIManager.Instance.GrayMaterial, Host.Target("SignInPanel/m_BtnSignIn").GetComponent<UnityEngine.UI.Image>().material);
        Assert.NotNull(Host.Target("m_SignInItems0/m_GetFlag"));
        Assert.Null(Host.Target("m_SignInItems1/m_GetFlag"));

        game.Do("tap SignInPanel/m_BtnSignIn");
        Assert.False(Session.IsOpen<GetRewardPanel>());
        Assert.Equal(coins + 500, player.Coins);

        game.Do("tap SignInPanel/m_BtnClose");
        game.Do("tap MainPanel/m_BtnShop");
        game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook", 2f);
        game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook", 2f);
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.Contains("m_ShopItem(Clone)[2]/m_TextGetTimes \"领取次数1/3\"", game.Screen);
        Guest.Save(game);
    }

    static void SignInNextDay()
    {
        var game = Guest.LogIn();
        // A day away: the offline reward, then yesterday's rank reward, offered again.
        game.Until(() => Session.IsOpen<GetRewardPanel>(), Guest.Reply);
        game.Do("tap GetRewardPanel/m_BtnGet");
        game.Until(() => Session.IsOpen<RankRewardPanel>(), Guest.Reply);
        game.Do("tap RankRewardPanel/m_CloseBtn");
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        int diamonds = player.Diamonds;
        game.Do("tap MainPanel/m_BtnSignIn");
        Assert.Contains("SignInPanel/m_TextSign \"签到\"", game.Screen);
        game.Do("tap SignInPanel/m_BtnSignIn");
        // SignTable's day 2: 20 diamonds.
        Assert.Contains("GetRewardPanel/m_TextNumber \"20\"", game.Screen);
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.Equal(diamonds + 20, player.Diamonds);
        Assert.Equal(2, SingleDataMgr<SignInDataMgr>.Instance.SignInDays);
        Assert.NotNull(Host.Target("m_SignInItems1/m_GetFlag"));
        game.Do("tap SignInPanel/m_BtnClose");
        game.Do("tap MainPanel/m_BtnShop");
        Assert.Contains("m_ShopItem(Clone)[2]/m_TextGetTimes \"领取次数0/3\"", game.Screen);
    }

    static int Eggs(int id) => SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Find(e => e.EggId == id).EggNum;

    [Fact]
    public void ShopGrantsARowsRewardAfterItsAdsUpToItsDailyLimit() => Guest.Returning(typeof(RewardTests), nameof(Shop));

    static void Shop()
    {
        var game = Guest.LogIn(true);
        game.Do("tap MainPanel/m_BtnShop");
        int place = 0;
        foreach (ShopTable row in TableManager.Instance.GetTables<ShopTable>())
            Assert.Contains("m_ShopItem(Clone)[" + place++ + "]/m_TextNum \"x" + row.Reward + "\"", game.Screen);
        // The last row, ShopTable 3: one egg 20001 for every two ads, three times a day.
        int eggs = Eggs(20001);
        for (int claim = 1; claim <= 3; claim++)
        {
            game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook", 2f);
            Assert.False(Session.IsOpen<GetRewardPanel>());
            game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook", 2f);
            Assert.True(Session.IsOpen<GetRewardPanel>());
            Assert.Contains("GetRewardPanel/m_TextNumber \"1\"", game.Screen);
            game.Do("tap GetRewardPanel/m_BtnGet");
            Assert.Equal(eggs + claim, Eggs(20001));
            Assert.Contains("m_ShopItem(Clone)[2]/m_TextGetTimes \"领取次数" + claim + "/3\"", game.Screen);
        }
        int ads = SingleDataMgr<WordManager>.Instance.CurPlayer.Ads;
        game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook");
        Assert.Contains("\"今日已领完\"", game.Screen);
        Assert.Equal(ads, SingleDataMgr<WordManager>.Instance.CurPlayer.Ads);
        Assert.Equal(eggs + 3, Eggs(20001));
    }

    [Fact]
    public void RewardPopupGrantsOnceOrTwiceAfterAnAd() => Guest.Returning(typeof(RewardTests), nameof(RewardPopup));

    static void RewardPopup()
    {
        var game = Guest.LogIn(true);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        int coins = player.Coins, ads = player.Ads;
        // Today's sign-in reward, 500 coins, taken twice for an ad.
        game.Do("tap MainPanel/m_BtnSignIn");
        game.Do("tap SignInPanel/m_BtnSignIn");
        game.Do("tap GetRewardPanel/m_BtnDoubleGet", 2f);
        Assert.False(Session.IsOpen<GetRewardPanel>());
        Assert.Equal(coins + 1000, player.Coins);
        Assert.Equal(ads + 1, player.Ads);

        // The next day, after six days signed, the seventh day's reward is a dragon: no double.
        SingleDataMgr<SignInDataMgr>.Instance.SignInDays = 6;
        player.TestReset();
        game.Do("tap SignInPanel/m_BtnSignIn");
        Assert.True(Session.IsOpen<GetRewardPanel>());
        Assert.DoesNotContain("m_BtnDoubleGet", game.Screen);
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.False(Session.IsOpen<GetRewardPanel>());
        Assert.Equal(1, SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(14001).Level);
        Assert.Equal(coins + 1000, player.Coins);

        // The lucky draw's popup of 50 coins: taken as they are, or doubled after an ad.
        var lucky = ResourceMgr.GetManager(LoadType.Resource).Load<LuckyDrawRewardPanel>("Prefabs/UI/LuckyDrawRewardPanel/LuckyDrawRewardPanel", AssetType.Prefab);
        foreach (var (button, won) in new[] { ("m_TakeCoinBtn", 50), ("m_AdBtn", 100) })
        {
            coins = player.Coins;
            lucky.InitData(50);
            lucky.Open();
            game.Do("tap LuckyDrawRewardPanel/" + button, 2f);
            Assert.False(UIManager.Instance.IsOpen(lucky));
            Assert.Equal(coins + won, player.Coins);
        }
        Assert.Equal(ads + 2, player.Ads);
    }

    [Fact]
    public void TurntableSpinsToTheRolledSlotGrantsItAndCoolsDown() => Guest.Returning(typeof(RewardTests), nameof(Turntable));

    static void Turntable()
    {
        var game = Guest.LogIn(true);
        TurntableDataMgr wheel = SingleDataMgr<TurntableDataMgr>.Instance;
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        // Back within the cooldown: the wheel offers an ad that ends it.
        Assert.True(wheel.VisibleCountDown);
        game.Do("tap MainPanel/m_BtnTurn");
        Assert.Contains("RewardAdPanel/m_TitleText \"转盘冷却中\n看视频立即启动\"", game.Screen);
        game.Do("tap RewardAdPanel/m_ShowAdBtn", 2f);
        Assert.False(wheel.VisibleCountDown);
        Assert.False(Session.IsOpen<RewardAdPanel>());
        Assert.Contains("MainPanel/m_TextTurnCountDown \"00:00\"", game.Screen);

        game.Do("tap MainPanel/m_BtnTurn");
        Assert.True(Session.IsOpen<TurntablePanel>());
        var rows = TableManager.Instance.GetTables<RotaryTableTable>();
        for (int i = 0; i < 8; i++) Assert.Contains("TurntablePanel/m_ItemRewardList" + i + " \"" + rows[i].Reward + "\"", game.Screen);
        int coins = player.Coins, diamonds = player.Diamonds, eggs = Eggs(20001);
        UnityEngine.Transform roll = Host.Target("TurntablePanel/RollPanel").transform;
        game.Do("tap TurntablePanel/StartBtn");
        // The wheel turns from the start, and slows down from where it stands: no frame turns it
        // further than the top speed of 1000 degrees a second does.
        Assert.NotEqual(0f, roll.eulerAngles.z);
        float last = roll.eulerAngles.z, step = 0;
        game.Until(() =>
        {
            step = Math.Max(step, Math.Abs((roll.eulerAngles.z - last + 540) % 360 - 180));
            last = roll.eulerAngles.z;
            return game.Screen.Contains("GetRewardPanel/m_BtnGet");
        });
        Assert.True(step <= 1000 * Program.FrameTime + 1, "turned " + step + " degrees in a frame");
        float angle = roll.eulerAngles.z;
        RotaryTableTable slot = rows[(int)Math.Ceiling((angle + 10) / 45) - 1];
        Assert.Equal(slot.RewardId, wheel.RewardId);
        Assert.Contains("GetRewardPanel/m_TextNumber \"" + slot.Reward + "\"", game.Screen);
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.Equal(coins + (slot.RewardId == 2 ? slot.Reward : 0), player.Coins);
        Assert.Equal(diamonds + (slot.RewardId == 1 ? slot.Reward : 0), player.Diamonds);
        Assert.Equal(eggs + (slot.RewardId == 3 ? slot.Reward : 0), Eggs(20001));
        Assert.True(wheel.VisibleCountDown);
        Assert.Contains("MainPanel/m_TextTurnCountDown \"" + Tools.GetTime(wheel.CountDown) + "\"", game.Screen);

        // No button opens the wheel during its cooldown; with it open, StartBtn offers AdLuckyDrawPanel.
        Session.Panel<TurntablePanel>().Open();
        game.Do("tap TurntablePanel/StartBtn");
        Assert.True(Session.IsOpen<AdLuckyDrawPanel>());
        Assert.Contains("AdLuckyDrawPanel/m_CountDownText \"" + Tools.GetTime(wheel.CountDown) + "\"", game.Screen);
    }

    [Fact]
    public void TasksFinishedByPlayAreClaimedOnce() => Guest.Returning(typeof(RewardTests), nameof(Tasks));

    static void Tasks()
    {
        var game = Guest.LogIn(true);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        var daily = SingleDataMgr<TaskDataMgr>.Instance.DailyTaskList;
        game.Do("tap MainPanel/m_BtnTask");
        Assert.Contains("m_DailyTaskView/m_DailyTaskConent/m_DailyTaskItem(Clone)[0]/m_TaskTitle \"普通扭蛋3次\"", game.Screen);
        Assert.Contains("m_DailyTaskItem(Clone)[7]/m_TaskPregrssNum \"0/100\"", game.Screen);
        Assert.DoesNotContain("GetRewardBtn", game.Screen);
        game.Do("tap TaskPanel/m_CloseBtn");

        // Two five-egg gacha draws: ten eggs drawn, 200 diamonds spent.
        game.Do("tap MainPanel/m_BtnEggRandom", 1f);
        for (int i = 0; i < 2; i++)
        {
            game.Do("tap EggbeaterPanel/m_DiamondBtn", 10f);
            game.Do("tap EggbeaterPanel/m_OkBtn");
        }
        game.Do("tap EggbeaterPanel/m_FightBtn", 1f);
        game.Do("tap MainPanel/m_BtnTask");
        // 消耗钻石100 (1000 coins) and 普通扭蛋3次 (10 diamonds) are done, claimed from the last row up.
        int coins = player.Coins, diamonds = player.Diamonds;
        for (int i = 0; i < 2; i++)
        {
            game.Do("tap m_DailyTaskItem(Clone)/GetRewardBtn");
            game.Do("tap GetRewardPanel/m_BtnGet");
        }
        Assert.Equal(coins + 1000, player.Coins);
        Assert.Equal(diamonds + 10, player.Diamonds);
        Assert.Equal((int)GlobalEnum.TaskState.RewardReceived, daily[0].TaskState);
        Assert.Equal((int)GlobalEnum.TaskState.RewardReceived, daily[7].TaskState);
        Assert.DoesNotContain("GetRewardBtn", game.Screen);

        // The achievement 累计扭蛋10次 (80 diamonds) moves on to 累计扭蛋50次.
        game.Do("tap TaskPanel/m_AchieveTaskBtn");
        Assert.DoesNotContain("m_DailyTaskItem(Clone)", game.Screen);
        game.Do("tap m_AchieveTaskItem(Clone)/GetRewardBtn");
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.Equal(diamonds + 90, player.Diamonds);
        Assert.Contains("m_AchieveTaskItem(Clone)[3]/m_TaskTitle \"累计扭蛋50次\"", game.Screen);
        Assert.Contains("m_AchieveTaskItem(Clone)[3]/m_TaskPregrssNum \"10/50\"", game.Screen);
        Assert.DoesNotContain("GetRewardBtn", game.Screen);
    }

    [Fact]
    public void RewardBagsGrantTheirRewardsForAnAdAndCoolDown() => Guest.Returning(typeof(RewardTests), nameof(RewardBag));

    static void RewardBag()
    {
        var game = Guest.LogIn(true);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        RewardBagDataMgr bags = SingleDataMgr<RewardBagDataMgr>.Instance;
        int coins = player.Coins, diamonds = player.Diamonds, eggs = Eggs(20001);
        // RewardBagTable 38001, ready since the first login: 500 coins, 20 diamonds, an egg.
        Assert.Contains("MainPanel/m_HuoDongBtn [button]", game.Screen);
        game.Do("tap MainPanel/m_HuoDongBtn");
        Assert.Contains("RewardBagPanel/m_TitleText \"新手礼包\"", game.Screen);
        Assert.Contains("m_RewardCoinNumText \"×  500\"", game.Screen);
        Assert.Contains("m_RewardDiamondNumText \"×  20\"", game.Screen);
        Assert.Contains("m_RewardEggNumText \"×  1\"", game.Screen);
        game.Do("tap RewardBagPanel/m_AdBtn", 2f);
        Assert.False(Session.IsOpen<RewardBagPanel>());
        Assert.Equal(coins + 500, player.Coins);
        Assert.Equal(diamonds + 20, player.Diamonds);
        Assert.Equal(eggs + 1, Eggs(20001));
        Assert.DoesNotContain("m_HuoDong", game.Screen);
        Assert.Equal(38002, bags.CurRewardBagData.id);

        // 38002 is ready after its 300 s; the diamond bag 600 s after the last claim.
        game.Run(300f);
        Assert.Contains("MainPanel/m_HuoDongBtn [button]", game.Screen);
        game.Run(300f);
        Assert.DoesNotContain("m_HuoDongBtn", game.Screen);
        game.Do("tap MainPanel/m_HuoDongDiamondBtn");
        Assert.Contains("RewardBagPanel/m_TitleText \"钻石礼包\"", game.Screen);
        Assert.Contains("m_RewardDiamondNumText \"×  50\"", game.Screen);
        Assert.DoesNotContain("m_RewardCoinNumText", game.Screen);
        game.Do("tap RewardBagPanel/m_AdBtn", 2f);
        Assert.Equal(diamonds + 70, player.Diamonds);
        Assert.InRange(bags.DiamondRewardBagData.CountDown, 595, 600);
        // The diamond bag had taken the waiting bag's place; 38002 shows again.
        Assert.DoesNotContain("m_HuoDongDiamondBtn", game.Screen);
        Assert.Contains("MainPanel/m_HuoDongBtn [button]", game.Screen);
    }

    [Fact]
    public void GoldStrategistsAdStartsItsCountdownOnTheMainScreen() => Guest.Returning(typeof(RewardTests), nameof(GoldStrategist));

    static void GoldStrategist()
    {
        var game = Guest.LogIn(true);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        GoldStrategistDataMgr gold = SingleDataMgr<GoldStrategistDataMgr>.Instance;
        int ads = player.Ads;
        game.Do("tap MainPanel/m_CoinBtn");
        Assert.True(Session.IsOpen<GoldStrategistPanel>());
        Assert.Contains("GoldStrategistPanel/m_ConentText \"获得金币变为2倍\n+" + gold.TitleTime + "分钟\"", game.Screen);
        game.Do("tap GoldStrategistPanel/m_ShowAdsBtn", 2f);
        Assert.False(Session.IsOpen<GoldStrategistPanel>());
        Assert.Equal(ads + 1, player.Ads);
        // TimeTable 95004: 30000 hundredths of a second.
        Assert.InRange(gold.CountDownTime, 298, 300);
        Assert.Contains("MainPanel/m_CoinCountDownText \"" + Tools.GetTime(gold.CountDownTime) + "\"", game.Screen);
        game.Run(300f);
        Assert.Equal(0, gold.CountDownTime);
        Assert.DoesNotContain("m_CoinCountDownText", game.Screen);
    }
}
