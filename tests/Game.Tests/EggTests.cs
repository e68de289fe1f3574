using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Gacha draws, hatching in the incubator, speed-ups, slot unlock, the dragon reveal and
/// player exp, tried as a returning guest of the server stand-in whose guide is finished.
/// </summary>
public class EggTests
{
    /// <summary>Yesterday's rank list holds the returning player: its reward panel comes first, closed.</summary>
    static Session Back()
    {
        var game = Guest.LogIn(true);
        Assert.Equal(1, Me.GuideState);
        return game;
    }

    static Player Me => SingleDataMgr<WordManager>.Instance.CurPlayer;
    static T Row<T>(int id) where T : BaseTable => Singleton<TableManager>.Instance.GetTableById<T>(id);
    static DragonEggTable Egg(int bagIndex) => Singleton<TableManager>.Instance.GetTables<DragonEggTable>()[bagIndex];
    static int[] Bag() => SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Select(e => e.EggNum).ToArray();
    static HatchGridData Slot(int room, int index) => SingleDataMgr<HatchDataMgr>.Instance.HatchRoomDataList[room - 1].RoomGrid[index];
    static string Rarity(DragonEggTable egg) => ((GlobalEnum.DragonType)egg.Type).ToString();

    /// <summary>The rarities of the eggs the result panel shows, and of those the bag gained since.</summary>
    static string[] Shown(Session game) =>
        Regex.Matches(game.Screen, "m_RewardEggParent/Egg\\d/Label \"(\\w+)\"").Select(m => m.Groups[1].Value).OrderBy(s => s).ToArray();
    static string[] Gained(int[] before) =>
        Bag().SelectMany((n, i) => Enumerable.Repeat(Rarity(Egg(i)), n - before[i])).OrderBy(s => s).ToArray();

    /// <summary>One coin draw from the open gacha panel, skipped and kept; the bag index of its egg.</summary>
    static int DrawCoinEgg(Session game)
    {
        int[] before = Bag();
        game.Do("tap EggbeaterPanel/m_CoinBtn");
        game.Do("tap EggbeaterPanel/m_SkipBtn");
        game.Do("tap EggbeaterPanel/m_OkBtn");
        int[] after = Bag();
        return Enumerable.Range(0, after.Length).First(i => after[i] > before[i]);
    }

    /// <summary>A returning player draws a coin egg and drags it onto the first room's slot 0.</summary>
    static Session Hatching()
    {
        var game = Back();
        game.Do("tap MainPanel/m_BtnEggRandom", 1f);
        int k = DrawCoinEgg(game);
        game.Do("tap EggbeaterPanel/m_HatchBtn", 1f);
        Vector2 to = Host.ScreenPoint(Host.Target("HatchPanel/1/0"));
        game.Do("drag m_BagEggList" + k + "/m_EggImage " + to.x + " " + to.y, 1f);
        Assert.Equal((int)GlobalEnum.HatchGridState.Seize, Slot(1, 0).State);
        return game;
    }

    [Fact]
    public void GachaDrawsSpendCoinsOrDiamondsAndTheKeptEggsGoToTheBag() => Guest.Returning(typeof(EggTests), nameof(GachaScenario));

    static void GachaScenario()
    {
        var game = Back();
        TwistedEggCostTable coin = Row<TwistedEggCostTable>(96001), diamond = Row<TwistedEggCostTable>(96002);
        game.Do("tap MainPanel/m_BtnEggRandom", 1f);
        Assert.True(Session.IsOpen<EggbeaterPanel>());
        Assert.Contains("m_SubCoinText \"" + coin.Cost * coin.Num + "\"", game.Screen);
        Assert.Contains("m_CoinNumText \"扭" + coin.Num + "次\"", game.Screen);
        Assert.Contains("m_SubDiamondText \"" + diamond.Cost * diamond.Num + "\"", game.Screen);
        Assert.Contains("m_DiamondNumText \"扭" + diamond.Num + "次\"", game.Screen);

        // A coin draw plays the machine, then shows its egg; the ad re-rolls it once; ok keeps it.
        int coins = Me.Coins, ads = Me.Ads, drawn = SingleDataMgr<EggbeaterDataMgr>.Instance.Number;
        int[] bag = Bag();
        game.Do("tap EggbeaterPanel/m_CoinBtn");
        Assert.Equal(coins - coin.Cost * coin.Num, Me.Coins);
        Assert.Contains("EggbeaterPanel/m_SkipBtn", game.Screen);
        game.Until(() => game.Screen.Contains("m_RewardPanel/m_AgainBtn"));
        Assert.Equal(coin.Num, Shown(game).Length);
        game.Do("tap EggbeaterPanel/m_AgainBtn", 3f);
        Assert.Equal(ads + 1, Me.Ads);
        Assert.Contains("m_RewardPanel/m_OkBtn", game.Screen);
        Assert.DoesNotContain("m_AgainBtn", game.Screen);
        string[] shown = Shown(game);
        Assert.Equal(bag, Bag());
        game.Do("tap EggbeaterPanel/m_OkBtn");
        Assert.Equal(shown, Gained(bag));
        Assert.DoesNotContain("m_RewardPanel", game.Screen);

        // A diamond draw, skipped: its five eggs show at once and go to the bag.
        int diamonds = Me.Diamonds;
        bag = Bag();
        game.Do("tap EggbeaterPanel/m_DiamondBtn");
        Assert.Equal(diamonds - diamond.Cost * diamond.Num, Me.Diamonds);
        game.Do("tap EggbeaterPanel/m_SkipBtn");
        shown = Shown(game);
        Assert.Equal(diamond.Num, shown.Length);
        game.Do("tap EggbeaterPanel/m_OkBtn");
        Assert.Equal(shown, Gained(bag));
        Assert.Equal(drawn + coin.Num + diamond.Num, SingleDataMgr<EggbeaterDataMgr>.Instance.Number);

        // Spent down: too few coins gives the tip and draws nothing; too few diamonds opens the shop.
        while (Me.Coins >= coin.Cost * coin.Num) DrawCoinEgg(game);
        coins = Me.Coins;
        game.Do("tap EggbeaterPanel/m_CoinBtn");
        Assert.Contains("\"金币不够，不能抽卡\"", game.Screen);
        Assert.Equal(coins, Me.Coins);
        while (Me.Diamonds >= diamond.Cost * diamond.Num)
            foreach (string button in new[] { "m_DiamondBtn", "m_SkipBtn", "m_OkBtn" }) game.Do("tap EggbeaterPanel/" + button);
        diamonds = Me.Diamonds;
        game.Do("tap EggbeaterPanel/m_DiamondBtn", 1f);
        Assert.True(Session.IsOpen<ShopPanel>());
        Assert.Equal(diamonds, Me.Diamonds);
    }

    [Fact]
    public void AnEggDraggedOntoAnEmptySlotCountsDownAndASwipeTurnsTheRoom() => Guest.Returning(typeof(EggTests), nameof(HatchScenario));

    static void HatchScenario()
    {
        var game = Back();
        game.Do("tap MainPanel/m_BtnEggRandom", 1f);
        int k = DrawCoinEgg(game);
        game.Do("tap EggbeaterPanel/m_FightBtn", 1f);
        // The shared header is back on MainPanel, with the coins the draw left.
        Assert.Contains("MainPanel/Player/m_TextCoin \"" + Me.Coins + "\"", game.Screen);
        game.Do("tap MainPanel/Player/m_BtnHead");
        Assert.True(Session.IsOpen<PlayerInfoPanel>());
        game.Do("tap PlayerInfoPanel/m_CloseBtn");
        game.Do("tap MainPanel/m_BtnHatch", 1f);
        Assert.True(Session.IsOpen<HatchPanel>());

        // The rooms of HatchRoomTable: two free slots, the next one to buy, the others locked; the bag's counts.
        Assert.Contains("1/m_RoomTitle \"普通孵化室\"", game.Screen);
        Assert.Contains("2/m_RoomTitle \"高级孵化室\"", game.Screen);
        Assert.Equal(new[] { 0, 0, -1, -1 }, Enumerable.Range(0, 4).Select(i => Slot(1, i).State));
        Assert.Contains("1/m_GridParent/2/m_LockBtn", game.Screen);
        Assert.NotNull(Host.Target("HatchPanel/1/3/m_LockIcon"));
        Assert.DoesNotContain("1/m_GridParent/3/m_LockBtn", game.Screen);
        int[] bag = Bag();
        for (int i = 0; i < bag.Length; i++) Assert.Contains("m_BagEggList" + i + "/m_EggNum \"" + bag[i] + "\"", game.Screen);

        // Dropped on slot 1 (an empty one): the countdown starts from the egg's HatchTime; one egg leaves the bag.
        Vector2 to = Host.ScreenPoint(Host.Target("HatchPanel/1/1"));
        game.Do("drag m_BagEggList" + k + "/m_EggImage " + to.x + " " + to.y, 0.5f);
        DragonEggData egg = Slot(1, 1).EggData;
        Assert.Equal(Egg(k).Id, egg.EggId);
        Assert.Equal((int)GlobalEnum.HatchGridState.Unlock, Slot(1, 0).State);
        Assert.InRange(egg.HatchCountDown, Egg(k).HatchTime - 1, Egg(k).HatchTime);
        Assert.Equal(bag[k] - 1, Bag()[k]);
        Assert.Contains("1/m_GridParent/1/m_CountDownText \"" + Tools.GetTime(egg.HatchCountDown) + "\"", game.Screen);
        Assert.Contains("m_BagEggList" + k + "/m_EggNum \"" + (bag[k] - 1) + "\"", game.Screen);

        // A tap on the egg takes a second off.
        int left = egg.HatchCountDown;
        game.Do("tap HatchPanel/1/1/m_EggBtn", 0f);
        Assert.Equal(left - 1, egg.HatchCountDown);

        // Swipes starting on a slot's button: left turns to the next room (not past the last), right back.
        var rooms = (RectTransform)Host.Target("HatchPanel/m_RoomParent").transform;
        Vector2 from = Host.ScreenPoint(Host.Target("HatchPanel/1/2/m_LockBtn"));
        game.Do("drag HatchPanel/1/2/m_LockBtn " + (from.x - 500) + " " + from.y, 1f);
        float next = rooms.anchoredPosition.x;
        Assert.True(next < 0);
        game.Do("drag HatchPanel/1/2/m_LockBtn " + (from.x - 500) + " " + from.y, 1f);
        Assert.Equal(next, rooms.anchoredPosition.x);
        game.Do("drag HatchPanel/1/2/m_LockBtn " + (from.x + 500) + " " + from.y, 1f);
        Assert.Equal(0, rooms.anchoredPosition.x);
        Assert.False(Session.IsOpen<BuyingTipsPanel>());
    }

    [Fact]
    public void DiamondsHatchACountingEggAtOnceAndItIsSavedHatched() =>
        Guest.Returning(typeof(EggTests), nameof(SpeedUpScenario), next: nameof(SavedHatchScenario));

    static void SpeedUpScenario()
    {
        var game = Hatching();
        DragonEggData egg = Slot(1, 0).EggData;
        float perDiamond = Row<TimeTable>(95002).Time * 0.01f;
        int first = (int)Math.Ceiling(egg.HatchCountDown / perDiamond);
        game.Do("tap HatchPanel/1/0/m_SpeedUpBtn");
        Assert.Contains("BuyingTipsPanel/m_ConentText \"消耗钻石立即孵化 " + first + "\"", game.Screen);
        // The price follows the countdown while the panel is open.
        game.Run(perDiamond);
        int price = (int)Math.Ceiling(egg.HatchCountDown / perDiamond);
        Assert.Equal(first - 1, price);
        Assert.Contains("BuyingTipsPanel/m_ConentText \"消耗钻石立即孵化 " + price + "\"", game.Screen);
        int diamonds = Me.Diamonds;
        game.Do("tap BuyingTipsPanel/m_OkBtn");
        Assert.Equal(diamonds - price, Me.Diamonds);
        Assert.Equal((int)GlobalEnum.EggDataState.FinishHatch, egg.State);
        Assert.False(Session.IsOpen<BuyingTipsPanel>());
        Assert.Contains("1/m_GridParent/0/m_GetBtn", game.Screen);
        Assert.DoesNotContain("1/m_GridParent/0/m_SpeedUpBtn", game.Screen);
        Guest.Save(game);
    }

    /// <summary>The next login finds the bought egg hatched.</summary>
    static void SavedHatchScenario()
    {
        var game = Guest.LogIn();
        game.Do("tap MainPanel/m_BtnHatch", 1.5f);
        Assert.Contains("1/m_GridParent/0/m_GetBtn", game.Screen);
        Assert.DoesNotContain("1/m_GridParent/0/m_SpeedUpBtn", game.Screen);
    }

    [Fact]
    public void LockedSlotsUnlockInTurnForTheirDiamondsAndWithoutThemTheShopOpens() => Guest.Returning(typeof(EggTests), nameof(UnlockScenario));

    static void UnlockScenario()
    {
        var game = Back();
        game.Do("tap MainPanel/m_BtnHatch", 1f);
        int slots = SingleDataMgr<HatchDataMgr>.Instance.HatchGridNumber;
        for (int i = 2; ; i++)
        {
            int cost = Row<HatchRoomTable>(Slot(1, i).GridId).UnlockCost, diamonds = Me.Diamonds;
            game.Do("tap HatchPanel/1/" + i + "/m_LockBtn");
            Assert.Contains("BuyingTipsPanel/m_ConentText \"解锁一个位置 " + cost + "\"", game.Screen);
            game.Do("tap BuyingTipsPanel/m_OkBtn", 1f);
            if (diamonds < cost)
            {
                Assert.True(Session.IsOpen<ShopPanel>());
                Assert.Equal((int)GlobalEnum.HatchGridState.Lock, Slot(1, i).State);
                Assert.Equal(diamonds, Me.Diamonds);
                Assert.Equal(slots + i - 2, SingleDataMgr<HatchDataMgr>.Instance.HatchGridNumber);
                Assert.True(i > 3); // two or more bought first
                return;
            }
            Assert.Equal(diamonds - cost, Me.Diamonds);
            Assert.Equal((int)GlobalEnum.HatchGridState.Unlock, Slot(1, i).State);
            Assert.DoesNotContain("1/m_GridParent/" + i + "/m_LockBtn", game.Screen);
            Assert.Contains("1/m_GridParent/" + (i + 1) + "/m_LockBtn", game.Screen);
        }
    }

    [Fact]
    public void TheRevealKeepsTheRolledDragonAndItsExpLevelsThePlayerUp()
    {
        Guest.Returning(typeof(EggTests), nameof(RevealScenario));
        Isolated.Run(typeof(EggTests), nameof(OwnedRevealScenario));
    }

    static void RevealScenario()
    {
        var game = Hatching();
        game.Do("tap HatchPanel/1/0/m_SpeedUpBtn");
        game.Do("tap BuyingTipsPanel/m_OkBtn");
        DragonEggData egg = Slot(1, 0).EggData;
        int hatched = SingleDataMgr<HatchDataMgr>.Instance.DailyNumber, ads = Me.Ads;
        game.Do("tap HatchPanel/1/0/m_GetBtn", 0.1f);
        Assert.True(Session.IsOpen<EggToDragonPanel>());
        Assert.Equal((int)GlobalEnum.HatchGridState.Unlock, Slot(1, 0).State);
        Assert.Equal(hatched + 1, SingleDataMgr<HatchDataMgr>.Instance.DailyNumber);

        // Skipped: the rolled dragon (one of the egg's; a "(极)" name shows stacked), new here; the ad re-rolls
        // it once and the egg plays again, its animation's event showing the new dragon.
        var reveal = SingleDataMgr<EggToDragonDataMgr>.Instance;
        game.Do("tap EggToDragonPanel/m_SkipBtn");
        string panel = reveal.DollPath == "null" ? "GetDragonPanel" : "GetPoleDragonPanel";
        Assert.Contains(egg.DragonIdList, id => id == reveal.CurDragonId);
        Assert.Contains(panel + "/m_DragonName \"" + reveal.DragonName.Replace("(极)", ""), game.Screen);
        Assert.Contains(panel + "/m_OkBtn", game.Screen);
        game.Do("tap " + panel + "/m_AdAgainBtn", 3f);
        Assert.Equal(ads + 1, Me.Ads);
        panel = reveal.DollPath == "null" ? "GetDragonPanel" : "GetPoleDragonPanel";
        Assert.Contains(panel + "/m_DragonName \"" + reveal.DragonName.Replace("(极)", ""), game.Screen);
        Assert.DoesNotContain("m_AdAgainBtn", game.Screen);

        // Ok: the dragon joins the bag at level 1; the egg's exp fills PlayerTable's Exp and the player levels up.
        int dragon = reveal.CurDragonId, level = Me.InfoData.lv, exp = Me.Exp;
        PlayerTable row = Row<PlayerTable>(30000 + level);
        game.Do("tap " + panel + "/m_OkBtn", 2f);
        Assert.Equal(1, SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(dragon).Level);
        Assert.False(Session.IsOpen<EggToDragonPanel>());
        Assert.True(Session.IsOpen<ChangePlayerExpPanel>());
        Assert.Equal(level + 1, Me.InfoData.lv);
        Assert.Equal(exp + egg.EggExp - row.Exp, Me.Exp);
        Assert.Contains("ChangePlayerExpPanel/m_UpLevel/m_Reward \"获得" + row.Reward + "钻石\"", game.Screen);

        // The ad doubles the reward shown.
        int diamonds = Me.Diamonds;
        game.Do("tap ChangePlayerExpPanel/m_DoubleGetBtn", 3f);
        Assert.Equal(diamonds + 2 * row.Reward, Me.Diamonds);
        Assert.False(Session.IsOpen<ChangePlayerExpPanel>());
    }

    /// <summary>An egg of the first bag slot hatched on slot 0, taken and its reveal skipped.</summary>
    static void RevealFirstEgg(Session game)
    {
        Vector2 to = Host.ScreenPoint(Host.Target("HatchPanel/1/0"));
        game.Do("drag m_BagEggList0/m_EggImage " + to.x + " " + to.y);
        game.Until(() => Slot(1, 0).EggData.State == (int)GlobalEnum.EggDataState.FinishHatch, Egg(0).HatchTime + 2);
        game.Do("tap HatchPanel/1/0/m_GetBtn", 0.1f);
        game.Do("tap EggToDragonPanel/m_SkipBtn");
    }

    /// <summary>
    /// Offline (the code's test data owns every dragon): an owned dragon goes one level up; the second
    /// egg's exp levels the player up no more, and that exp panel offers no reward.
    /// </summary>
    static void OwnedRevealScenario()
    {
        var game = new Session("Main");
        Tools.Notify(SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify);
        game.Do("tap MainPanel/m_BtnHatch", 1f);
        RevealFirstEgg(game);
        var reveal = SingleDataMgr<EggToDragonDataMgr>.Instance;
        int level = SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(reveal.CurDragonId).Level;
        Assert.Contains("GetDragonPanel/m_HasText \"已拥有\"", game.Screen);
        Assert.Contains("GetDragonPanel/m_LevelText \"" + level + "\"", game.Screen);
        Assert.DoesNotContain("GetDragonPanel/m_OkBtn", game.Screen);
        game.Do("tap GetDragonPanel/m_UpBtn", 2.5f);
        Assert.Equal(level + 1, SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(reveal.CurDragonId).Level);
        Assert.True(Session.IsOpen<ChangePlayerExpPanel>());
        game.Do("tap ChangePlayerExpPanel/m_GetBtn", 1f);

        int playerLevel = Me.InfoData.lv, diamonds = Me.Diamonds;
        RevealFirstEgg(game);
        game.Do("tap GetDragonPanel/m_UpBtn", 2.5f);
        Assert.True(Session.IsOpen<ChangePlayerExpPanel>());
        Assert.Equal(playerLevel, Me.InfoData.lv);
        Assert.DoesNotContain("GetBtn", game.Screen);
        game.Do("tap ChangePlayerExpPanel/m_CloseBtn", 1f);
        Assert.False(Session.IsOpen<ChangePlayerExpPanel>());
        Assert.Equal(diamonds, Me.Diamonds);
    }
}
