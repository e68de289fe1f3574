using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Player info, dragon book, settings, audio, rank list and reward, the tutorial and the
/// debug keys, as a guest of the server stand-in (a new player, or one who played before).
/// </summary>
public class InfoTests
{
    /// <summary>Talks to the server stand-in as the game does (AES both ways); the reply's data.</summary>
    internal static JsonNode Call(Server server, string path, string json = null)
    {
        // A new HttpClient serves each call, and the .Result waits block the scenario's thread
        // until the server answers, so each call finishes before the next game step.
        using var http = new HttpClient();
        // Without a body this is a GET whose path carries its arguments, as in "getRankInfo/" +
        // guid; with a body, the JSON is AES-encrypted under Server.Secret and posted as the form
        // field "data".
        string reply = json == null ? http.GetStringAsync(server.Url + path).Result
            : http.PostAsync(server.Url + path, new FormUrlEncodedContent(new Dictionary<string, string> { { "data", AES.AESEncrypt(json, Server.Secret) } })).Result.Content.ReadAsStringAsync().Result;
        // The reply is decrypted with the same secret and only its "data" member is returned, so
        // callers index straight into the payload, as in ["guid"] or ["isReward"].
        return JsonNode.Parse(AES.AESDecrypt(reply, Server.Secret))["data"];
    }

    /// <summary>A player of the given device who has played before (tutorial done), as the game saves one; the guid.</summary>
    internal static string Returning(Server server, string imei, int fighting, bool rankRewardTaken, params int[] dragons)
    {
        // Logging in with a device id yields that player's guid, and everything below is saved
        // under it.
        string guid = (string)Call(server, "loginUserByImei/", "{\"imei\":\"" + imei + "\"}")["guid"];
        // guideState 1 is the finished tutorial (TutorialScenario loops while it is 0); level 3
        // and exp 120 are what PlayerInfoScenario expects on screen.
        Call(server, "updateUserInfo/", JsonUtility.ToJson(new PlayerInfo(guid) { coins = 1000, diamonds = 500, level = 3, exp = 120, guideState = 1, sceneLevel = 1 }));
        // fighting is the power the rank list sorts by; isReward 0 leaves yesterday's rank reward
        // untaken, which RankRewardScenario relies on to see RankRewardPanel open.
        Call(server, "updateRankInfo/", JsonUtility.ToJson(new RankInfo(fighting) { guid = guid, isReward = rankRewardTaken ? 1 : 0 }));
        var owned = new DragonDatas { guid = guid, myDragonDatas = new List<DragonData>() };
        // Each given dragon id is saved with 1 and its index i as the other arguments, so 11001,
        // 13001 gives two owned dragons.
        for (int i = 0; i < dragons.Length; i++) owned.myDragonDatas.Add(new DragonData(dragons[i], 1, i));
        Call(server, "updateDragonData/", JsonUtility.ToJson(owned));
        return guid;
    }

    static Player Me => SingleDataMgr<WordManager>.Instance.CurPlayer;
    static RankingListPanelDataMgr Rank => SingleDataMgr<RankingListPanelDataMgr>.Instance;
    static T Row<T>(int id) where T : BaseTable => Singleton<TableManager>.Instance.GetTableById<T>(id);
    /// <summary>
    /// Clips are named by their audio path, so a MusicTable row's AudioPath finds every source
    /// holding that clip, which can be several.
    /// </summary>
    static AudioSource[] Sounds(string clip) => AudioMgr.Instance.GetComponents<AudioSource>().Where(a => a.clip.name == clip).ToArray();

    [Fact]
    public void TheHeadOpensPlayerInfoWithTheLevelsRowExpAndDragonsOwned() => Isolated.Run(typeof(InfoTests), nameof(PlayerInfoScenario));

    static void PlayerInfoScenario()
    {
        using (var server = new Server())
        {
            // Saved under this machine's device id, the one the game logs in with, so the login
            // below comes back as this player.
            Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true, 11001, 13001);
            var game = Guest.LogIn(then: 1f);
            game.Do("tap MainPanel/Player/m_BtnHead");
            Assert.True(Session.IsOpen<PlayerInfoPanel>());
            // Row 30003 is the PlayerTable row that the saved level 3 must show: its title, its
            // description and the exp needed, set against the saved 120.
            PlayerTable level = Row<PlayerTable>(30003);
            Assert.Contains("PlayerInfoPanel/m_LevelNum \"3\"", game.Screen);
            Assert.Contains("PlayerInfoPanel/m_TitleName \"" + level.SpecialName + "\"", game.Screen);
            Assert.Contains("PlayerInfoPanel/m_Describe \"" + level.Describe + "\"", game.Screen);
            Assert.Contains("PlayerInfoPanel/m_ExpNum \"120 / " + level.Exp + "\"", game.Screen);
            // Two owned dragons out of every DragonsTable row.
            Assert.Contains("PlayerInfoPanel/m_DragonNum \"2 / " + TableManager.Instance.GetTables<DragonsTable>().Count + "\"", game.Screen);
            game.Do("tap PlayerInfoPanel/m_CloseBtn");
            Assert.False(Session.IsOpen<PlayerInfoPanel>());
        }
    }

    [Fact]
    public void TheDragonBookFiltersByRarityGreysUnownedDragonsAndShowsAnOwnedOne() => Isolated.Run(typeof(InfoTests), nameof(DragonBookScenario));

    /// <summary>
    /// An unowned dragon's image carries the material named m_GrayMat; any other material counts as
    /// owned.
    /// </summary>
    static bool Grey(int slot) => Host.Target("DragonBookPanel/m_BookItems" + slot + "/m_Image").GetComponent<Image>().material.name == "m_GrayMat";
    /// <summary>
    /// A slot counts as shown when the screen dump lists it as a button, so an empty slot on a
    /// short page is absent.
    /// </summary>
    static bool Shown(Session game, int slot) => game.Screen.Contains("DragonBookPanel/m_BookItems" + slot + " [button]");

    static void DragonBookScenario()
    {
        using (var server = new Server())
        {
            Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true, 11001, 13001);
            var game = Guest.LogIn(then: 1f);
            // UR first: the one UR dragon (14001), not owned.
            game.Do("tap MainPanel/m_BtnBook");
            Assert.True(Session.IsOpen<DragonBookPanel>());
            // The UR page holds one dragon, so slot 1 is absent.
            Assert.True(Shown(game, 0) && Grey(0) && !Shown(game, 1));
            game.Do("tap DragonBookPanel/m_BookItems0");
            // An unowned dragon opens no detail panel.
            Assert.DoesNotContain("m_DragonNameText", game.Screen);
            // Reopened with UR still on, its page is drawn anew: 14001, owned since, is no longer grey.
            game.Do("tap DragonBookPanel/m_CloseBtn");
            // Granted through the bag manager directly, without the server.
            SingleDataMgr<DragonBagDataMgr>.Instance.AddDragon(14001);
            game.Do("tap MainPanel/m_BtnBook");
            Assert.True(Shown(game, 0) && !Grey(0));

            // R: 11001 owned, 11002 to 11007 not; six to a page, so the right arrow turns to the seventh and the left one back.
            game.Do("tap DragonBookPanel/m_ToggleR");
            // The rarity toggles are exclusive: turning R on turns UR off.
            Assert.False(Host.Target("DragonBookPanel/m_ToggleUR").GetComponent<Toggle>().isOn);
            Assert.True(Shown(game, 0) && !Grey(0) && Shown(game, 5) && Grey(5));
            // The end icon is absent on the first page and shows on the last one.
            Assert.Null(Host.Target("DragonBookPanel/m_REndIcon"));
            game.Do("tap DragonBookPanel/m_RBtn");
            // Page two holds only 11007, which is unowned.
            Assert.True(Shown(game, 0) && Grey(0) && !Shown(game, 1));
            Assert.NotNull(Host.Target("DragonBookPanel/m_REndIcon"));
            game.Do("tap DragonBookPanel/m_LBtn");
            // Back on page one, slot 5 is shown again and 11001 in slot 0 is in colour.
            Assert.True(Shown(game, 5) && !Grey(0));
            game.Do("tap DragonBookPanel/m_BookItems0");
            // Slot 0 here is 11001, which is owned, so its detail panel opens; the expected name
            // is a literal here, not read from DragonsTable.
            Assert.Contains("DragonBookPanel/m_BookDragonPanel/m_DragonNameText \"画师正在赶来的途中\"", game.Screen);

            // SSR: 13001 owned, shown with its name and its doll playing.
            game.Do("tap DragonBookPanel/m_ToggleSSR");
            // Switching rarity closes the detail panel.
            Assert.DoesNotContain("m_DragonNameText", game.Screen);
            game.Do("tap DragonBookPanel/m_BookItems0");
            Assert.Contains("DragonBookPanel/m_BookDragonPanel/m_DragonNameText \"" + Row<DragonsTable>(13001).Name + "\"", game.Screen);
            // The doll is the first child of m_SpineParent; a non-null AnimationState shows its
            // skeleton was set up to play.
            Transform doll = Session.Panel<DragonBookPanel>().transform.Find("m_BookDragonPanel/m_SpineParent").GetChild(0);
            Assert.StartsWith("Doll13001", doll.name);
            Assert.NotNull(doll.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState);
        }
    }

    [Fact]
    public void TheSoundToggleOffPausesEverySoundAndIsSavedOnResumes() => Isolated.Run(typeof(InfoTests), nameof(SettingsScenario));

    static void SettingsScenario()
    {
        using (var server = new Server())
        {
            string guid = Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true);
            var game = Guest.LogIn();
            // The panel-opening sound started at login; Single fails if it sits on more than one
            // source.
            AudioSource opening = Sounds("Audios/out_panel").Single();
            game.Do("tap MainPanel/m_BtnSetting", 0.2f);
            game.Do("tap SettingPanel/m_ToggleMusic", 0.2f);
            // With sound off, the opening sound is paused, not stopped: its time stays put over
            // three seconds of frames.
            Assert.False(SingleDataMgr<SettingDataMgr>.Instance.PlaySound);
            Assert.False(opening.isPlaying);
            float at = opening.time;
            game.Run(3f);
            Assert.Equal(at, opening.time);

            game.Do("focus false");
            // Losing focus triggers the save, and Until repeats the GET until the server holds
            // playSound false.
            game.Until(() => (bool)Call(server, "getUserSystemSetting/" + guid)["playSound"] == false);

            game.Do("tap SettingPanel/m_ToggleMusic", 0.2f);
            Assert.True(SingleDataMgr<SettingDataMgr>.Instance.PlaySound);
            Assert.True(opening.isPlaying);
            // Turning sound back on resumes the same source, which ends within one clip length
            // because part of it had already played.
            game.Run(opening.clip.length);
            Assert.False(opening.isPlaying);
        }
    }

    [Fact]
    public void SoundsPlayMusicTableClipsForTheirLengthThePanelOpeningAndTheCoins() => Isolated.Run(typeof(InfoTests), nameof(AudioScenario));

    static void AudioScenario()
    {
        using (var server = new Server())
        {
            Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true, 13001);
            var game = Guest.LogIn();
            // SoundTypeEnum.PanelOpen, cast to int, is the MusicTable row id of the opening sound,
            // which plays at full volume.
            AudioSource opening = Sounds(Row<MusicTable>((int)SoundTypeEnum.PanelOpen).AudioPath).Single();
            Assert.True(opening.isPlaying);
            Assert.Equal(1f, opening.volume);
            game.Run(opening.clip.length);
            Assert.False(opening.isPlaying);

            // A dragon on the field kills a monster: the death and each landing coin sound (at half volume).
            game.Do("drag MainPanel/m_Items0 540 1000");
            game.Until(() => Sounds(Row<MusicTable>(PathConfig.FLYPROP).AudioPath).Any(a => a.isPlaying), 120f);
            // Every coin source plays at half volume.
            Assert.All(Sounds(Row<MusicTable>(PathConfig.FLYPROP).AudioPath), a => Assert.Equal(0.5f, a.volume));
            Assert.Contains(Sounds(Row<MusicTable>(25202).AudioPath), a => a.isPlaying);

            // A stopped sound frees its source once: a second stop leaves the sounds that took the free sources playing.
            string stopped = Row<MusicTable>(25106).AudioPath, after = Row<MusicTable>(25107).AudioPath;
            AudioMgr.Instance.Play(stopped, true);
            AudioMgr.Instance.Stop(stopped);
            // Plays the second sound one time more than there are sources, since the loop runs
            // from Length down to 0 inclusive: with 3 sources that makes 4 plays, so at least one
            // of them can take the source the stop freed.
            for (int i = AudioMgr.Instance.GetComponents<AudioSource>().Length; i >= 0; i--) AudioMgr.Instance.Play(after, true);
            // The second Stop of the same path must not stop whichever after-sound now sits on the
            // freed source.
            AudioMgr.Instance.Stop(stopped);
            Assert.All(Sounds(after), a => Assert.True(a.isPlaying));
        }
    }

    [Fact]
    public void TheArenaButtonPostsTheOwnPowerAndListsTheServersTopTenWithTheOwnRowAndCountdown() => Isolated.Run(typeof(InfoTests), nameof(RankListScenario));

    static void RankListScenario()
    {
        using (var server = new Server())
        {
            // Three players are saved, at 3000, at this machine's power and at 50, so the own row
            // is second.
            Returning(server, "another phone", 3000, true);
            Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true, 11001, 13001);
            Returning(server, "a third phone", 50, true);
            var game = Guest.LogIn(then: 1f);
            // The power the game posts is the sum of its owned dragons' CombatValue.
            int power = Row<DragonsTable>(11001).CombatValue + Row<DragonsTable>(13001).CombatValue;
            // The post gets the real time that the game's 0.5 s before the list request stands for.
            game.Do("tap MainPanel/m_BtnJingJi", 0f);
            System.Threading.Thread.Sleep(1000);
            game.Until(() => Session.IsOpen<RankingListPanel>(), Guest.Reply);
            string screen = game.Screen;
            Assert.Contains("m_RankItemParent/Item0/m_FightNum \"3000\"", screen);
            Assert.Contains("m_RankItemParent/Item1/m_FightNum \"" + power + "\"", screen);
            Assert.Contains("m_RankItemParent/Item1/m_HeadRankNum \"2\"", screen);
            Assert.Contains("m_RankItemParent/Item2/m_FightNum \"50\"", screen);
            // Only three players exist, so there is no fourth row.
            Assert.DoesNotContain("m_RankItemParent/Item3", screen);
            Assert.Contains("RankingListPanel/m_MyRankItem/m_ShowRankNum \"2\"", screen);
            Assert.Contains("RankingListPanel/m_MyRankItem/m_Id \"2\"", screen);
            Assert.Contains("RankingListPanel/m_MyRankItem/m_FightNum \"" + power + "\"", screen);
            // The countdown is the manager's value in seconds, as Tools.GetTimeHour formats it.
            Assert.Contains("RankingListPanel/m_CountDown \"" + Tools.GetTimeHour(Rank.CountDown) + "\"", screen);
            int left = Rank.CountDown;
            // Two seconds of frames (a frame over, at times, when the second tick falls at its end).
            game.Run(2f);
            Assert.InRange(Rank.CountDown, left - 3, left - 2);
        }
    }

    [Fact]
    public void YesterdaysRankOpensTheRankRewardWhoseRowIsGrantedAndMarkedTaken() => Isolated.Run(typeof(InfoTests), nameof(RankRewardScenario));

    static void RankRewardScenario()
    {
        using (var server = new Server())
        {
            Returning(server, "another phone", 3000, true);
            // Power 400 against 3000 ranks second, and isReward false leaves yesterday's reward to
            // claim, so RankRewardPanel opens by itself after login.
            string guid = Returning(server, SystemInfo.deviceUniqueIdentifier, 400, false);
            var game = Guest.LogIn(then: 1f);
            game.Until(() => Session.IsOpen<RankRewardPanel>(), Guest.Reply);
            // Second of the list: RankingTable's (1, 3] row, 3000 coins, 50 diamonds and an egg (RewardTable 3).
            RankingTable row = TableManager.Instance.GetTables<RankingTable>().Single(r => r.CombatRanking[0] == 1);
            Assert.Contains("RankRewardPanel/m_RankNumTitle \"您昨日的战力排行是第2名\n获得以下奖励：\"", game.Screen);
            Assert.Contains("RankRewardPanel/m_RewardCoinNumText \"×  " + row.CombatRewardNum[0] + "\"", game.Screen);
            Assert.Contains("RankRewardPanel/m_RewardDiamondNumText \"×  " + row.CombatRewardNum[1] + "\"", game.Screen);
            Assert.Contains("RankRewardPanel/m_RewardEggNumText \"×  " + row.CombatRewardNum[2] + "\"", game.Screen);
            // The egg's TypeId comes from the RewardTable row named by CombatReward[2]; Single
            // needs exactly one bag entry of that egg, before and after the claim.
            int coins = Me.Coins, diamonds = Me.Diamonds, egg = Row<RewardTable>(row.CombatReward[2]).TypeId;
            int eggs = SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Single(e => e.EggId == egg).EggNum;

            // The ad button grants the row's coins, diamonds and eggs at once and closes the
            // panel.
            game.Do("tap RankRewardPanel/m_AdBtn");
            Assert.Equal(coins + row.CombatRewardNum[0], Me.Coins);
            Assert.Equal(diamonds + row.CombatRewardNum[1], Me.Diamonds);
            Assert.Equal(eggs + row.CombatRewardNum[2], SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Single(e => e.EggId == egg).EggNum);
            Assert.False(Session.IsOpen<RankRewardPanel>());
            // The claim reaches the server without a focus change, and Until waits for it to be
            // marked taken.
            game.Until(() => (int)Call(server, "getRankInfo/" + guid)["isReward"] == 1);
        }
    }

    [Fact]
    public void APlayerOutsideTheTopTenRanksEleventhForYesterdaysRewardAndInTodaysList() => Isolated.Run(typeof(InfoTests), nameof(OutsideTopTenScenario));

    static void OutsideTopTenScenario()
    {
        using (var server = new Server())
        {
            // Ten players at 3000 to 3009 fill the top ten, so 400 ranks eleventh.
            for (int i = 0; i < 10; i++) Returning(server, "phone " + i, 3000 + i, true);
            Returning(server, SystemInfo.deviceUniqueIdentifier, 400, false);
            var game = Guest.LogIn(then: 1f);
            game.Until(() => Session.IsOpen<RankRewardPanel>(), Guest.Reply);
            // RankingTable's (10, 100000] row: 500 coins.
            RankingTable row = TableManager.Instance.GetTables<RankingTable>().Single(r => r.CombatRanking[0] == 10);
            Assert.Contains("RankRewardPanel/m_RankNumTitle \"您昨日的战力排行是第11名\n获得以下奖励：\"", game.Screen);
            Assert.Contains("RankRewardPanel/m_RewardCoinNumText \"×  " + row.CombatRewardNum[0] + "\"", game.Screen);
            // Closed without claiming; the arena list's own row must still read 11.
            game.Do("tap RankRewardPanel/m_CloseBtn");
            game.Do("tap MainPanel/m_BtnJingJi", 0f);
            System.Threading.Thread.Sleep(1000);
            game.Until(() => Session.IsOpen<RankingListPanel>(), Guest.Reply);
            Assert.Contains("RankingListPanel/m_MyRankItem/m_ShowRankNum \"11\"", game.Screen);
        }
    }

    [Fact]
    public void AShopRowTheServersListLacksStartsAtZeroAndIsSaved() => Isolated.Run(typeof(InfoTests), nameof(ShopListScenario));

    static void ShopListScenario()
    {
        using (var server = new Server())
        {
            string guid = Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true);
            // A list saved before ShopTable gained its third row.
            Call(server, "updateShopInfo/", JsonUtility.ToJson(new ShopInfos { guid = guid, infoDatas = new List<ShopInfo> { new ShopInfo(1, 2, 0), new ShopInfo(2, 0, 0) } }));
            var game = Guest.LogIn(then: 1f);
            game.Do("tap MainPanel/m_BtnShop");
            // Row 1 keeps the saved 2 of 5, while row 3, absent from the save, shows 0 of 3.
            Assert.Contains("m_ShopItem(Clone)[0]/m_TextGetTimes \"领取次数2/5\"", game.Screen);
            Assert.Contains("m_ShopItem(Clone)[2]/m_TextGetTimes \"领取次数0/3\"", game.Screen);
            game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook", 2f);
            game.Do("focus false");
            // After the save, the server's list must hold row 3 with lookTimes 1, so the added row
            // is written back and not only shown.
            game.Until(() => Call(server, "getShopInfo/" + guid)["infoDatas"].AsArray().Any(i => (int)i["shopId"] == 3 && (int)i["lookTimes"] == 1));
        }
    }

    /// <summary>
    /// The guide step currently shown, by GuidanceTable id.
    /// </summary>
    static int Step => SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData.Id;

    /// <summary>What a player does at each step: its target's action, else a tap on the guide.</summary>
    static string Act(int step)
    {
        switch (step)
        {
            case 5: return "tap EggbeaterPanel/m_CoinBtn";
            case 6: return "tap EggbeaterPanel/m_OkBtn";
            case 7: return "tap EggbeaterPanel/m_HatchBtn";
            case 8:
                // Step 8 drags the mask's egg image onto the screen point of hatch slot
                // HatchPanel/1/0.
                Vector2 slot = Host.ScreenPoint(Host.Target("HatchPanel/1/0"));
                return "drag MaskPanel/m_EggImage " + slot.x + " " + slot.y;
            case 9: return "tap HatchPanel/1/0/m_EggBtn";
            case 10: return "tap HatchPanel/1/0/m_SpeedUpBtn";
            case 11: return "tap BuyingTipsPanel/m_OkBtn";
            case 12: return "tap HatchPanel/1/0/m_GetBtn";
            case 13: return "tap GetDragonPanel/m_OkBtn";
            case 14: return "tap ChangePlayerExpPanel/m_GetBtn";
            case 15: return "tap HatchPanel/m_FightBtn";
            // Steps 18 and 19 drag the first item to two field points 200 apart.
            case 18: return "drag MainPanel/m_Items0 440 1100";
            case 19: return "drag MainPanel/m_Items0 640 1100";
            case 21:
                // Step 21 drags the first dragon on the field 200 points up from where it stands.
                GameObject dragon = BattleManager.Instance.DragonRoot.GetChild(0).gameObject;
                Vector2 at = Host.ScreenPoint(dragon);
                return "drag DragonRoot/" + dragon.name + " " + at.x + " " + (at.y + 200);
            // Any step not listed is advanced by a tap on the guide's full-screen button.
            default: return "tap GuidePanel/m_FullScreenBtn";
        }
    }

    [Fact]
    public void ANewPlayersTutorialRunsEveryStepThroughTheRealPanelsAndIsSavedAsFinished() => Isolated.Run(typeof(InfoTests), nameof(TutorialScenario));

    static void TutorialScenario()
    {
        using (var server = new Server())
        {
            // With no saved player, the device logs in new and the tutorial opens at once.
            var game = Guest.LogIn(then: 1f);
            Assert.True(Session.IsOpen<GuidePanel>() && Session.IsOpen<MaskPanel>());
            var mask = Host.Target("MaskPanel/m_MaskEvent").GetComponent<MaskEvent>();
            Camera camera = UIManager.Instance.GetCamera();
            // Five points in from the screen's top-left corner, a spot the mask must block at
            // every step.
            var corner = new Vector2(5, Screen.height - 5);
            var steps = new List<int>();
            // Each pass handles one step and records its id, until the guide is marked finished.
            while (Me.GuideState == 0)
            {
                GuideStepData data = SingleDataMgr<GuideDataMgr>.Instance.CurGuideStepData;
                steps.Add(data.Id);
                // The hatched egg's reveal comes first: skipped.
                if (data.Id == 13) game.Do("tap EggToDragonPanel/m_SkipBtn", 1f);
                Assert.Contains("GuidePanel/showText \"" + data.GuideInfo + "\"", game.Screen);
                // MaskPath holds the literal text "null" for a step without a target.
                if (data.MaskPath != "null" && data.IsGuideUi == 1)
                {
                    // The mask's hole is over the step's target, or what the step's tap acts on: a touch there
                    // passes, one in the corner is taken.
                    Transform target = UIManager.Instance.transform.Find("UIRoot/" + data.MaskPath);
                    string[] act = Act(data.Id).Split(' ');
                    // A tap on a named control aims at that control, while drags and full-screen
                    // taps aim at the mask's target.
                    Vector2 at = Host.ScreenPoint(act[0] == "tap" && act[1] != "GuidePanel/m_FullScreenBtn" ? Host.Target(act[1]) : target.gameObject);
                    // IsRaycastLocationValid false means the mask lets a touch through at that
                    // point.
                    Assert.False(mask.IsRaycastLocationValid(at, camera), "step " + data.Id);
                    Assert.True(mask.IsRaycastLocationValid(corner, camera), "step " + data.Id);
                    // (a panel still growing in moves its target a little after the hand is placed)
                    if (data.GuideType == 2) Assert.True(Vector3.Distance(target.position, Host.Target("GuidePanel/m_GuideHandParent").transform.position) < 0.05f, "step " + data.Id);
                    // The Player's tap off the spot is the mask's: the button under it does nothing and the step stays.
                    if (data.Id == 4)
                    {
                        game.Do("tap MainPanel/m_BtnSetting");
                        Assert.True(Step == data.Id && !Session.IsOpen<SettingPanel>());
                    }
                }
                if (data.Id == 5)
                {
                    // The draw skipped, on a roll that draws an SR egg: the guide's R egg all the same.
                    game.Do(Act(data.Id), 0.2f);
                    // Seed 2 fixes the roll that the skipped draw uses.
                    UnityEngine.Random.InitState(2);
                    game.Do("tap EggbeaterPanel/m_SkipBtn", 1.3f);
                    Assert.Contains("m_RewardEggParent/Egg0/Label \"R\"", game.Screen);
                }
                else game.Do(Act(data.Id), 1.5f);
                // Each action must move the guide on or finish it, so a step that ignores its
                // action fails here instead of looping forever.
                Assert.True(Step != data.Id || Me.GuideState == 1, "stuck at step " + data.Id);
            }
            // The visited ids must equal GuidanceTable's rows in order: no step skipped, repeated
            // or reordered.
            Assert.Equal(TableManager.Instance.GetTables<GuidanceTable>().Select(r => r.Id), steps);
            Assert.False(Session.IsOpen<GuidePanel>() || Session.IsOpen<MaskPanel>());
            // The tutorial leaves two owned dragons.
            Assert.Equal(2, SingleDataMgr<DragonBagDataMgr>.Instance.DragonNum);

            game.Do("focus false");
            // Saved on focus loss, the server's userInfo must show guideState 1.
            game.Until(() => (int)Call(server, "userInfo/" + Me.Guid)["guideState"] == 1);
        }
    }

    [Fact]
    public void TheDebugKeysGiveCoinsPostAndFetchARankResetAndPlayStoriesReplayTweensAndAPressPlaysTheClick() => Isolated.Run(typeof(InfoTests), nameof(DebugKeysScenario));

    static void DebugKeysScenario()
    {
        using (var server = new Server())
        {
            string guid = Returning(server, SystemInfo.deviceUniqueIdentifier, 0, true);
            // A saved story level of 30, which must come back as PlayStoryMaxLevel after login.
            Call(server, "updateStoryData/", JsonUtility.ToJson(new StoryDataInfo(guid, 30)));
            var game = Guest.LogIn(then: 1f);
            int coins = Me.Coins, diamonds = Me.Diamonds;
            // R adds 1,000,000 coins and 1,000,000 diamonds at once.
            game.Do("key R");
            Assert.Equal(coins + 1000000, Me.Coins);
            Assert.Equal(diamonds + 1000000, Me.Diamonds);

            // D posts power 1234567 to the server, and F fetches it back into the rank manager and
            // onto the main panel.
            game.Do("key D");
            game.Until(() => (int)Call(server, "getRankInfo/" + guid)["fighting"] == 1234567);
            game.Do("key F");
            game.Until(() => Rank.PlayerFightNum == 1234567, Guest.Reply);
            game.Until(() => game.Screen.Contains("Player/m_TextCombatValueText \"1234567\""));

            Assert.Equal(30, SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStoryMaxLevel);
            // B resets the story level to 0, so C starts again from level 6.
            game.Do("key B");
            Assert.Equal(0, SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStoryMaxLevel);
            // C tells the story of each level where the scene changes, the next one once the last has ended.
            // Level 6's first line is told by the mystic figure on the right, who leaves for the next speaker.
            TalkTable mystic = Row<TalkTable>(77001);
            // The chained assignment sets TalkTable row 77001's Id and level 6's first talk id to
            // MysticMenId, so level 6 opens with that speaker.
            mystic.Id = Row<GameLevelTable>(70006).TalkId[0] = LevelStoryDataMgr.MysticMenId;
            mystic.LiftRight = 1;
            // Each C press moves to the next level where the scene changes, in the order 6, 21,
            // 41, 61, 81, 101.
            foreach (int level in new[] { 6, 21, 41, 61, 81, 101 })
            {
                game.Do("key C");
                Assert.Equal(level, SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStoryMaxLevel);
                game.Until(() => game.Screen.Contains("LevelStoryPanel/m_InfoText \"" + Row<TalkTable>(Row<GameLevelTable>(70000 + level).TalkId[0]).Info + "\""));
                if (level == 6)
                {
                    Assert.NotNull(Host.Target("LevelStoryPanel/m_MysticMenObj"));
                    game.Until(() => game.Screen.Contains("LevelStoryPanel/m_InfoText \"" + Row<TalkTable>(77002).Info + "\""));
                }
                Assert.Null(Host.Target("LevelStoryPanel/m_MysticMenObj"));
                // Waits for the story panel to close before the next C press.
                game.Until(() => !Session.IsOpen<LevelStoryPanel>());
            }

            // N slides the menu columns out and M back in; both pop the gacha and hatch buttons in again from nothing.
            Transform right = Host.Target("MainPanel/m_RightTrans0").transform, left = Host.Target("MainPanel/m_LeftTrans0").transform;
            Transform hatch = Host.Target("MainPanel/m_BtnHatch").transform;
            // N moves the right column to x 200 and the left one to -200; M returns both to 0.
            foreach (var (key, x) in new[] { ("N", 200f), ("M", 0f) })
            {
                game.Host.Command("key " + key);
                // One frame after the key, the hatch button is under half size; after a second of
                // frames it is back at full scale.
                game.Host.Frame(Program.FrameTime);
                Assert.True(hatch.localScale.x < 0.5f);
                game.Run(1f);
                Assert.Equal(Vector3.one, hatch.localScale);
                Assert.Equal(x, right.localPosition.x, 3);
                Assert.Equal(-x, left.localPosition.x, 3);
            }

            // A press anywhere plays the click effect, which goes back to its pool when it ends.
            game.Do("tap MainPanel/m_BtnBook", 0.1f);
            // The click effect is found among EffectRoot's children by its name's Click prefix;
            // Single fails if there are two.
            Transform click = BattleManager.Instance.EffectRoot.Cast<Transform>().Single(t => t.name.StartsWith("Click"));
            Assert.True(click.gameObject.activeSelf);
            Assert.NotNull(click.GetComponent<SpineEffectEntity>());
            game.Run(2f);
            Assert.False(click.gameObject.activeSelf);
        }
    }
}
