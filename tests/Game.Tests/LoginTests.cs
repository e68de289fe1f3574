/*
 * Drives the game's Login scene against a test Server through a Session that taps buttons,
 * advances game time and waits on conditions, with each scenario run by name through Isolated.Run.
 * The scenarios cover the version check, the terms and privacy panels, guest and WeChat login, and
 * saving and restoring every manager's data. Log() swaps Console.Out for a StringWriter and keeps
 * the previous writer in the shared static Out, so each Log() must be paired with
 * Console.SetOut(Out) before the next one. PlayAndSaveScenario and StartAgainScenario share one
 * Server and pass the holdings string through the AppContext key "LoginTests.Saved".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// The writer that was current before the last Log(); if Log() were called twice without a
    /// restore, Out would hold the first StringWriter and real output would be lost.
    /// </summary>
    static TextWriter Out;

    /// <summary>What the game prints (Debug.Log, Application.OpenURL) from here on, until Console.SetOut(Out).</summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        // Out must be taken before SetOut, or it would hold the new StringWriter.
        Out = Console.Out;
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void TheVersionReplyShowsLoginOrTheUpdateButtonThatOpensTheServersUrl()
    {
        // Both scenarios run by name, one after the other; the test passes only if neither fails.
        Isolated.Run(typeof(LoginTests), nameof(SameVersionScenario));
        Isolated.Run(typeof(LoginTests), nameof(OtherVersionScenario));
    }

    static void SameVersionScenario()
    {
        using (new Server())
        {
            var game = Guest.LoginScreen();
            Assert.Contains("LoginPanel/m_Login/Buttons/m_LoginBtn", game.Screen);
            Assert.DoesNotContain("m_UpdateBtn", game.Screen);
        }
    }

    static void OtherVersionScenario()
    {
        // A server built with "2.0.0" answers the version check with a version other than the
        // game's, while the argumentless Server in the other scenario answers with a matching one.
        using (var server = new Server("2.0.0"))
        {
            var game = new Session("Login");
            // The update button shows only once the version reply arrives, so the session is
            // advanced until it does.
            game.Until(() => game.Screen.Contains("m_UpdateBtn"), Guest.Reply);
            Assert.DoesNotContain("m_LoginGuestBtn", game.Screen);
            StringWriter log = Log();
            game.Do("tap m_UpdateBtn");
            Console.SetOut(Out);
            Assert.Contains("OpenURL: " + new Uri(server.Url).GetLeftPart(UriPartial.Authority) + "/", log.ToString());
        }
    }

    [Fact]
    public void TermsAndPrivacyOpenAndCloseAndWithoutConsentNeitherLoginStarts() => Isolated.Run(typeof(LoginTests), nameof(TermsScenario));

    static void TermsScenario()
    {
        using (new Server())
        {
            var game = Guest.LoginScreen();
            foreach (string page in new[] { "TermsOfService", "PrivacyPolicy" })
            {
                game.Do("tap m_" + page + "Btn");
                Assert.Contains("LoginPanel/m_" + page + "Panel/close", game.Screen);
                game.Do("tap m_" + page + "Panel/close");
                Assert.DoesNotContain("Panel/close", game.Screen);
            }

            // From here on, neither login button may start a login; each must show the consent tip
            // instead.
            game.Do("tap m_CommitBtn");
            foreach (string login in new[] { "m_LoginGuestBtn", "m_LoginBtn" })
            {
                // 0.2 seconds is enough for the tip to show, and the following 2 seconds are
                // enough for it to go away again.
                game.Do("tap " + login, 0.2f);
                Assert.Contains("LoginPanel/m_Tips \"请先同意用户协议及隐私政策！\"", game.Screen);
                game.Run(2f);
                Assert.DoesNotContain("m_Tips", game.Screen);
            }
            // PlayerCode stays empty because neither tap got as far as a login.
            Assert.True(string.IsNullOrEmpty(GlobalGameData.PlayerCode));
            Assert.Contains("LoginPanel/m_Login/Buttons/m_LoginGuestBtn", game.Screen);
        }
    }

    [Fact]
    public void GuestLoginShowsProgressThenMainWithTheServersNewPlayerInTheGuide() => Isolated.Run(typeof(LoginTests), nameof(GuestScenario));

    static void GuestScenario()
    {
        using (new Server())
        {
            var game = Guest.LoginScreen();
            // After 0.1 seconds the login buttons are already gone and the progress bar is on
            // screen.
            game.Do("tap m_LoginGuestBtn", 0.1f);
            Assert.DoesNotContain("m_LoginGuestBtn", game.Screen);
            Assert.NotNull(Host.Target("LoginPanel/Progress/m_ProgressBar"));
            game.Until(Guest.InMain, Guest.Reply);

            Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
            // The new player's Guid must be 32 lowercase hex characters.
            Assert.Matches("^[0-9a-f]{32}$", player.Guid);
            Assert.Equal(0, player.GuideState);
            // Starting coins come from the InitConfigTable row PLAYERINITCOIN, and the same number
            // must show on the main panel.
            Assert.Equal(Singleton<TableManager>.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITCOIN).Num, player.Coins);
            Assert.Contains("MainPanel/Player/m_TextCoin \"" + player.Coins + "\"", game.Screen);
            Assert.True(Session.IsOpen<GuidePanel>());
        }
    }

    [Fact]
    public void WeChatLoginFailsOnAnErrorCodeAndWithACodeOpensMain() => Isolated.Run(typeof(LoginTests), nameof(WeChatScenario));

    static void WeChatScenario()
    {
        using (new Server())
        {
            var game = Guest.LoginScreen();
            // With WX_CODE at "-2" the WeChat login must fail, show the failure tip and leave
            // PlayerCode empty.
            Environment.SetEnvironmentVariable("WX_CODE", "-2");
            game.Do("tap m_LoginBtn", 0.2f);
            Assert.Contains("LoginPanel/m_Tips \"微信登陆失败！\"", game.Screen);
            game.Run(2f);
            Assert.Contains("LoginPanel/m_Login/Buttons/m_LoginBtn", game.Screen);
            Assert.True(string.IsNullOrEmpty(GlobalGameData.PlayerCode));

            Environment.SetEnvironmentVariable("WX_CODE", "wx-code-of-a-player");
            game.Do("tap m_LoginBtn", 0.2f);
            // Cleared once the tap has been processed, so the variable does not outlive this
            // login.
            Environment.SetEnvironmentVariable("WX_CODE", null);
            game.Until(Guest.InMain, Guest.Reply);
            // The code from WX_CODE becomes the PlayerCode.
            Assert.Equal("wx-code-of-a-player", GlobalGameData.PlayerCode);
            Assert.Matches("^[0-9a-f]{32}$", SingleDataMgr<WordManager>.Instance.CurPlayer.Guid);
        }
    }

    [Fact]
    public void FocusLossSavesEveryManagerAndTheNextStartOnTheSameDeviceLoadsIt()
    {
        // Two starts of the game on one device against one server.
        using (new Server())
        {
            // Both starts use the Server created here, so the data saved by the first is there for
            // the second.
            Isolated.Run(typeof(LoginTests), nameof(PlayAndSaveScenario));
            Isolated.Run(typeof(LoginTests), nameof(StartAgainScenario));
        }
    }

    /// <summary>The coins, level, dragons and eggs the game holds.</summary>
    static string Holdings()
    {
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        // Dragons are sorted as "id:level" strings so the text does not depend on bag order, and
        // eggs with a count of zero are left out; e.g. "coins 1234, level 2, exp 1, dragons 101:2,
        // eggs 202:3".
        return "coins " + player.Coins + ", level " + player.InfoData.lv + ", exp " + player.Exp
            + ", dragons " + string.Join(" ", SingleDataMgr<DragonBagDataMgr>.Instance.GetSortingDragonDatas().Select(d => d.Id + ":" + d.Level).OrderBy(s => s))
            + ", eggs " + string.Join(" ", SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Where(e => e.EggNum > 0).Select(e => e.EggId + ":" + e.EggNum));
    }

    static void PlayAndSaveScenario()
    {
        Session game = Guest.LogIn();
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        // What the guide's end does (GuideDataMgr.OnGuideFinishNotify); saving waits for it.
        player.FinishGuideState();
        player.ChangeCoin(1234);
        // One more than m_ExpNum experience points must raise the player to level 2, as the
        // assertion below expects.
        player.AddPlayerExp(player.InfoData.m_ExpNum + 1);
        int dragon = Singleton<TableManager>.Instance.GetTables<DragonsTable>()[0].Id;
        SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(dragon);
        // Adding the same dragon twice must show as that dragon at level 2.
        SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(dragon);
        int egg = Singleton<TableManager>.Instance.GetTables<DragonEggTable>()[1].Id;
        SingleDataMgr<HatchBagDataMgr>.Instance.AddEggToBag(new[] { egg, egg, egg });

        StringWriter log = Log();
        // The log is captured before focus is lost, because the uploads that losing focus starts
        // are counted from it.
        game.Host.Command("focus false");
        string held = Holdings();
        Assert.Contains("level 2", held);
        Assert.Contains("dragons " + dragon + ":2", held);
        Assert.Contains("eggs " + egg + ":3", held);
        // Stored under this key so that StartAgainScenario can compare against it.
        AppContext.SetData("LoginTests.Saved", held);
        // Split yields one more piece than there are messages, so more than 13 pieces means at
        // least 13 "Form upload complete!" lines.
        game.Until(() => log.ToString().Split("Form upload complete!").Length > 13, Guest.Reply);
        Console.SetOut(Out);
    }

    static void StartAgainScenario()
    {
        Guest.LogIn();
        // GuideState 1 shows that the finished guide was saved and loaded.
        Assert.Equal(1, SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState);
        Assert.Equal((string)AppContext.GetData("LoginTests.Saved"), Holdings());
    }

    [Fact]
    public void EachManagerReportsToTheLoginWithItsDataInPlaceAndFailedSettingsAndShopRepliesGiveTheDefaults()
    {
        Isolated.Run(typeof(LoginTests), nameof(ManagersScenario));
        Isolated.Run(typeof(LoginTests), nameof(FailedRepliesScenario));
    }

    /// <summary>The Login scene with the player info in place, as the login has it before it starts the managers.</summary>
    static Session PlayerIn(string guid)
    {
        var game = Guest.LoginScreen();
        // PlayerCode is the device id and guideState 1 marks the player as returning, so the
        // managers load saved data.
        GlobalGameData.PlayerCode = SystemInfo.deviceUniqueIdentifier;
        SingleDataMgr<WordManager>.Instance.ReceiveNetData(new LoadData(new PlayerInfo(guid) { guideState = 1 }));
        return game;
    }

    /// <summary>A returning player's managers, started as the login starts them.</summary>
    static void ManagersScenario()
    {
        using (var server = new Server())
        {
            // The guid returned here is the one under which the settings, story and reward bag are
            // saved on the server.
            string guid = InfoTests.Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true, 11001);
            InfoTests.Call(server, "updateUserSystemSetting/", JsonUtility.ToJson(new SettingData { guid = guid, playSound = false }));
            InfoTests.Call(server, "updateStoryData/", JsonUtility.ToJson(new StoryDataInfo(guid, 3)));
            InfoTests.Call(server, "updateUserRewardBagInfo/", JsonUtility.ToJson(new RewardBagInfo { guid = guid, receivedId = 38002, times = 200 }));
            var game = PlayerIn(guid);
            var seen = new List<string>();
            // Each callback records what its manager holds when it reports; since the four can
            // finish in any order, the list is sorted before the comparison.
            SingleDataMgr<DragonBagDataMgr>.Instance.InitData(() => seen.Add("dragons " + SingleDataMgr<DragonBagDataMgr>.Instance.GetSortingDragonDatas().Count));
            SingleDataMgr<SettingDataMgr>.Instance.InitData(() => seen.Add("sound " + SingleDataMgr<SettingDataMgr>.Instance.PlaySound));
            SingleDataMgr<LevelStoryDataMgr>.Instance.InitData(() => seen.Add("story " + SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStoryMaxLevel));
            RewardBagDataMgr bags = SingleDataMgr<RewardBagDataMgr>.Instance;
            bags.InitData(() => seen.Add("bag " + bags.CurRewardBagData?.id));
            game.Until(() => seen.Count == 4, Guest.Reply);
            Assert.Equal(new[] { "bag 38002", "dragons 1", "sound False", "story 3" }, seen.OrderBy(s => s));

            // The restored bag's countdown is what a save uploads.
            game.Run(10f);
            // After 10 seconds the restored countdown of 200 must have dropped to 190 or below
            // without reaching 0.
            Assert.InRange(bags.CurRewardBagData.CountDown, 1, 190);
            StringWriter log = Log();
            bags.SaveData();
            Console.SetOut(Out);
            // A save must upload the countdown as it stands now, under "times".
            Assert.Contains("\"receivedId\":38002,\"times\":" + bags.CurRewardBagData.CountDown + "}", log.ToString());
        }
    }

    /// <summary>The server answers a player it does not know with code 400, then not at all; the settings' defaults keep the sound on, the shop's rows start at zero.</summary>
    static void FailedRepliesScenario()
    {
        Session game;
        // null means the settings manager has not reported yet.
        bool? sound = null;
        using (new Server())
        {
            game = PlayerIn("not a player");
            SingleDataMgr<SettingDataMgr>.Instance.InitData(() => sound = SingleDataMgr<SettingDataMgr>.Instance.PlaySound);
            ShopDataMgr shop = SingleDataMgr<ShopDataMgr>.Instance;
            ShopInfo row = null;
            // The row belongs to the shop id of the third ShopTable row.
            shop.InitData(() => row = shop.GetShopItemInfosByShopid(TableManager.Instance.GetTables<ShopTable>()[2].Id));
            game.Until(() => sound != null && row != null, Guest.Reply);
            Assert.True(sound);
            Assert.Equal(0, row.getTimes);
        }
        // With the server gone, the failed request's empty reply gives the same defaults.
        sound = null;
        // The server has been disposed, so this request fails and the default must still keep the
        // sound on.
        SingleDataMgr<SettingDataMgr>.Instance.InitData(() => sound = SingleDataMgr<SettingDataMgr>.Instance.PlaySound);
        game.Until(() => sound != null, Guest.Reply);
        Assert.True(sound);
    }
}
