using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Dragons on the field and the idle battle, in the offline Main scene (the game's test
/// data: every DragonsTable dragon in the bag, level 1) with the guide over (it holds the battle);
/// the offline reward through the server stand-in. Screen point (540, 960) is the world's origin,
/// 100 pixels a unit; the bag runs along the bottom 360 pixels.
/// </summary>
public class BattleTests
{
    static Session Offline()
    {
        var game = new Session("Main");
        Tools.Notify(SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify);
        game.Run(0.5f);
        return game;
    }

    static BattleManager Battle => BattleManager.Instance;
    static Player Me => SingleDataMgr<WordManager>.Instance.CurPlayer;
    static DragonActor InBag(int slot) => SingleDataMgr<DragonBagDataMgr>.Instance.GetSortingDragonDatas()[slot];
    static string Tip(string text) => "MainPanel/m_TextTips \"" + text + "\"";
    static bool Shows(Session game, string under, string what) => game.Screen.Split('\n').Any(l => l.Contains(under) && l.Contains(what));

    [Fact]
    public void ADragonDraggedFromTheBagStandsWhereItIsDroppedAndASixthIsRefused() => Isolated.Run(typeof(BattleTests), nameof(PlaceScenario));

    static void PlaceScenario()
    {
        var game = Offline();
        DragonActor first = InBag(0);
        game.Do("drag MainPanel/m_Items0 640 1160", 0.1f);
        RoleEntity entity = Battle.Dragons[first.Guid];
        Assert.Equal(1f, entity.Position.x, 3);
        Assert.Equal(2f, entity.Position.y, 3);
        Assert.False(first.InBag);
        Assert.DoesNotContain("\"" + first.Name + "\"", game.Screen);

        for (int x = 240; x <= 840; x += 200) game.Do("drag MainPanel/m_Items0 " + x + " 900", 0.1f);
        DragonActor sixth = InBag(0);
        game.Do("drag MainPanel/m_Items0 540 700", 0.1f);
        Assert.Contains("\"最多只能出战5个战士\"", game.Screen);
        Assert.True(sixth.InBag);
        Assert.Equal(5, Battle.Dragons.Count);
    }

    [Fact]
    public void AFieldDragonFightsTheLevelsMonstersAndEachDeadMonsterPaysItsGold() => Isolated.Run(typeof(BattleTests), nameof(FightScenario));

    static void FightScenario()
    {
        var game = Offline();
        int coins = Me.Coins;
        // An R dragon (Atk 50): its skill (SkillHurtAdd) hits the target again; only skill hits show crit numbers on a monster.
        game.Do("drag MainPanel/m_Items4 540 1000");
        int[] group = TableManager.Instance.GetTableById<MonsterGroupTable>(SingleDataMgr<WordManager>.Instance.CurLevelData.MonsterGroup).MonsterGroup;
        Assert.Equal(group.OrderBy(id => id), Battle.CurMonsters.Values.Select(m => m.Id).OrderBy(id => id));
        Assert.Contains(Tip("1关"), game.Screen);

        game.Until(() => Shows(game, "MonsterRoot/", "/NumberEntityNormal/m_Text \"-50\""));
        // The number draws on the UI sorting layer, over the monsters (a dying one's too).
        Assert.Contains(Battle.MonsterRoot.GetComponentsInChildren<TMPro.TextMeshPro>(), t => t.text == "-50" && t.sortingLayerID == SortingLayer.NameToID("UI"));
        Assert.Contains(Battle.CurMonsters.Values, m => m.RoleActor.Hp < ((MonsterActor)m.RoleActor).InitHp);

        // The first wave's dead pay their gold, which lands coin by coin.
        int gold = TableManager.Instance.GetTableById<MonsterTable>(group[0]).Gold;
        game.Until(() => Battle.CurMonsters.Count < 5);
        game.Until(() => Me.Coins - coins == gold * (5 - Battle.CurMonsters.Count));
        Assert.Contains("Player/m_TextCoin \"" + Me.Coins + "\"", game.Screen);
        game.Until(() => Shows(game, "MonsterRoot/", "/NumberEntityCrit/m_Text"), 180f);
    }

    [Fact]
    public void ASkillWhoseEffectLoopsLandsItsHitAsTheFirstLoopEnds() => Isolated.Run(typeof(BattleTests), nameof(LoopingSkillScenario));

    static void LoopingSkillScenario()
    {
        var game = Offline();
        // The R dragon's skill (SkillHurtAdd) with a looping effect (LoopType 1): its extra hit, Atk 50 times
        // (50 + 5 * level 1) %, rounded up, still lands as a crit number.
        TableManager.Instance.GetTableById<SkillTable>(InBag(4).SkillId).LoopType = 1;
        game.Do("drag MainPanel/m_Items4 540 1000");
        game.Until(() => Shows(game, "/NumberEntityCrit", "/m_Text \"-28\""), 180f);
    }

    [Fact]
    public void AWonWaveRaisesTheLevelAndALostOneLowersItAndRevivesTheDragons() => Isolated.Run(typeof(BattleTests), nameof(VictoryAndDefeatScenario));

    static void VictoryAndDefeatScenario()
    {
        var game = Offline();
        DragonActor dragon = InBag(4);
        game.Do("drag MainPanel/m_Items4 540 1000");
        game.Until(() => game.Screen.Contains(Tip("胜利")), 60f);
        game.Until(() => Me.SceneLv == 2);
        game.Run(0.5f);
        // The strip has moved one stage on: the current one, third, in the middle and enlarged; level
        // 5, come in at the end, is a boss (no number).
        Transform strip = Session.Panel<BattleLevelPanel>().transform.Find("m_ItemTrans");
        Assert.Equal(new[] { "1", "2", "3", "4", "" }, Enumerable.Range(1, 5).Select(i => strip.GetChild(i).GetChild(1).GetComponent<TMPro.TMP_Text>().text));
        Assert.Equal(0f, strip.GetChild(2).localPosition.x, 3);
        Assert.Equal(1.3f, strip.GetChild(2).localScale.x, 3);
        Assert.Equal(1f, strip.GetChild(5).GetChild(0).localScale.x);
        game.Until(() => game.Screen.Contains(Tip("2关")));
        Assert.Equal(5, Battle.CurMonsters.Count);

        // One R dragon does not outlast the stronger waves.
        game.Until(() => game.Screen.Contains(Tip("失败")), 300f);
        int lost = Me.SceneLv;
        Assert.Empty(Battle.Dragons);
        game.Until(() => Battle.Dragons.ContainsKey(dragon.Guid) && Battle.CurGameState == GlobalEnum.GameState.ATk);
        Assert.Equal(System.Math.Max(1, lost - 1), Me.SceneLv);
        Assert.Equal(dragon.InitHp, dragon.Hp);
        Assert.Contains(Tip(Me.SceneLv + "关"), game.Screen);
    }

    [Fact]
    public void WinningTheLastLevelFightsItAgain() => Isolated.Run(typeof(BattleTests), nameof(LastLevelScenario));

    static void LastLevelScenario()
    {
        var game = Offline();
        int last = TableManager.Instance.GetTables<GameLevelTable>().Count;
        Me.ChangeSceneLevel(last);
        game.Do("drag MainPanel/m_Items0 540 1000");
        Assert.Contains(Tip(last + "关"), game.Screen);
        // The last level's monsters fall at once; the won level takes the player past the table's end.
        foreach (RoleEntity monster in Battle.CurMonsters.Values.ToArray()) monster.Dead();
        game.Until(() => game.Screen.Contains(Tip("胜利")));
        game.Until(() => Battle.CurGameState == GlobalEnum.GameState.ATk && Battle.CurMonsters.Count == 5);
        Assert.Equal(last, SingleDataMgr<WordManager>.Instance.CurLevelData.Level);
        Assert.Contains(Tip(last + "关"), game.Screen);
    }

    [Fact]
    public void AFieldDragonDraggedOntoTheBagGoesBackAndTheLastOneSendsTheMonstersHome() => Isolated.Run(typeof(BattleTests), nameof(RecallScenario));

    static void RecallScenario()
    {
        var game = Offline();
        DragonActor dragon = InBag(0);
        game.Do("drag MainPanel/m_Items0 540 1000", 3f);
        RoleEntity[] monsters = Battle.CurMonsters.Values.ToArray();
        Assert.Equal(GlobalEnum.GameState.ATk, Battle.CurGameState);

        game.Do("drag DragonRoot/" + dragon.Guid + "_" + dragon.Id + " 540 200", 0.2f);
        Assert.True(dragon.InBag);
        Assert.Empty(Battle.Dragons);
        Assert.Contains("m_Items0/m_TextName \"" + dragon.Name + "\"", game.Screen);
        Assert.Contains(Tip("收兵"), game.Screen);
        game.Until(() => Battle.CurMonsters.Count == 0);
        // Each walked back to the spawn edge on its side (x = ±6) and left the field.
        Assert.All(monsters, m => Assert.Equal(6f, Mathf.Abs(m.Position.x), 1));
        Assert.All(monsters, m => Assert.False(m.Active));
        Assert.Equal(GlobalEnum.GameState.Waitting, Battle.CurGameState);
    }

    [Fact]
    public void ABagOrFieldDragonOpensItsDetailAndDiamondsRaiseItsLevelUntilTheyRunShort() => Isolated.Run(typeof(BattleTests), nameof(DetailScenario));

    static void DetailScenario()
    {
        var game = Offline();
        DragonActor bagged = InBag(1), fielded = InBag(0);
        game.Do("tap MainPanel/m_Items1");
        Assert.True(Session.IsOpen<DragonPanel>());
        foreach (string shown in new[] { "m_DragonName \"" + bagged.Name, "m_DragonLevel \"1", "m_DragonRace \"" + bagged.RaceName,
            "m_DragonHP \"" + bagged.Hp + "/" + bagged.InitHp, "m_DragonAttack \"" + bagged.Atk, "m_DragonCrit \"" + bagged.Crit,
            "m_DragonSkill \"技    能:   " + TableManager.Instance.GetTableById<SkillTable>(bagged.SkillId).Describe, "m_SubDiamondNum \"" + bagged.UpDiamond })
            Assert.Contains("DragonPanel/" + shown + "\"", game.Screen);
        game.Do("tap DragonPanel/m_CloseBtn");
        Assert.False(Session.IsOpen<DragonPanel>());

        game.Do("drag MainPanel/m_Items0 540 1000", 3f);
        game.Do("tap DragonRoot/" + fielded.Guid + "_" + fielded.Id);
        Assert.Contains("DragonPanel/m_DragonName \"" + fielded.Name + "\"", game.Screen);
        for (int level = 1; Me.Diamonds >= fielded.UpDiamond; level++)
        {
            int diamonds = Me.Diamonds, cost = fielded.UpDiamond;
            game.Do("tap DragonPanel/m_UpLevelBtn");
            Assert.Equal(diamonds - cost, Me.Diamonds);
            Assert.Equal(level + 1, fielded.Level);
            Assert.Contains("DragonPanel/m_DragonLevel \"" + (level + 1) + "\"", game.Screen);
            Assert.Contains("DragonPanel/m_SubDiamondNum \"" + fielded.UpDiamond + "\"", game.Screen);
        }
        int left = Me.Diamonds, at = fielded.Level;
        game.Do("tap DragonPanel/m_UpLevelBtn");
        Assert.True(Session.IsOpen<ShopPanel>());
        Assert.Equal(left, Me.Diamonds);
        Assert.Equal(at, fielded.Level);
    }

    [Fact]
    public void WinningIntoAStoryLevelTellsItsTalkRowsOneTapAtATime() => Isolated.Run(typeof(BattleTests), nameof(StoryScenario));

    static void StoryScenario()
    {
        var game = Offline();
        for (int x = 240; x <= 840; x += 150) game.Do("drag MainPanel/m_Items0 " + x + " 900", 0.1f);
        // GameLevelTable 70006 names talk rows 77001 and 77002.
        game.Until(() => Session.IsOpen<LevelStoryPanel>(), 300f);
        Assert.Equal(6, Me.SceneLv);
        game.Run(2f);
        Assert.Contains("LevelStoryPanel/m_LeftTitleText \"驯龙师\"", game.Screen);
        Assert.Contains("LevelStoryPanel/m_InfoText \"前面就是魔物的巢穴了。\"", game.Screen);
        game.Do("tap LevelStoryPanel/m_StepBtn");
        Assert.Contains("LevelStoryPanel/m_RightTitleText \"铁甲龙\"", game.Screen);
        Assert.Contains("LevelStoryPanel/m_InfoText \"交给我们吧！\"", game.Screen);
        Assert.DoesNotContain("m_LeftTitleText", game.Screen);
        game.Do("tap LevelStoryPanel/m_StepBtn", 2f);
        Assert.False(Session.IsOpen<LevelStoryPanel>());
        game.Until(() => game.Screen.Contains(Tip("6关")));
    }

    [Fact]
    public void ATreatDragonHealsOnceASkillAndNoHigherThanTheHealedDragonsOwnMaximum() => Isolated.Run(typeof(BattleTests), nameof(TreatScenario));

    // Heals are the Hp changes in a fight that do not lower it; only the treat skill (12xxx, 14001) makes them.
    static void TreatScenario()
    {
        var game = Offline();
        var heals = new System.Collections.Generic.List<(DragonActor dragon, float at, int hp)>();
        void Watch(DragonActor dragon)
        {
            int last = dragon.Hp;
            dragon.OnActorChangeNotify += (a, type) =>
            {
                if (type == GlobalEnum.ParamsType.Hp && dragon.Hp >= last && Battle.CurGameState == GlobalEnum.GameState.ATk) heals.Add((dragon, Time.time, dragon.Hp));
                if (type == GlobalEnum.ParamsType.Hp) last = dragon.Hp;
            };
        }
        // A 12002 (max Hp 700) alone heals itself: one skill event, one heal.
        DragonActor healer = InBag(2);
        game.Do("drag MainPanel/m_Items2 540 1000");
        Watch(healer);
        game.Until(() => heals.Count >= 3, 120f);
        Assert.Equal(heals.Count, heals.Select(h => h.at).Distinct().Count());

        // A 14001 (max Hp 1500) and an 11007 (max Hp 500) join; the 11007, the weakest, takes the heals.
        game.Do("drag MainPanel/m_Items0 640 1100");
        DragonActor small = InBag(2);
        game.Do("drag MainPanel/m_Items2 440 1100");
        Watch(small);
        small.ChangeParams(hp: small.InitHp - 10);
        heals.Clear();
        game.Until(() => heals.Any(h => h.dragon == small), 300f);
        Assert.All(heals, h => Assert.InRange(h.hp, 1, h.dragon.InitHp));
    }

    // Level 1 earns one reward (GameLevelTable 70001: OfflineRewardId 2, a coin) a minute away.
    [Fact]
    public void LoggingInAfterTimeAwayOffersTheOfflineRewardAndTakingItAddsIt() => Guest.Returning(typeof(BattleTests), nameof(ReturnScenario), 61000);

    static void ReturnScenario()
    {
        var game = Guest.LogIn();
        game.Until(() => Session.IsOpen<GetRewardPanel>(), 5f);
        // Away 61 to 119 s: one reward.
        Assert.InRange(Me.OffLineTime, 61, 119);
        Assert.Contains("GetRewardPanel/m_TextNumber \"获得离线奖励1\"", game.Screen);
        int coins = Me.Coins;
        game.Do("tap GetRewardPanel/m_BtnGet");
        Assert.False(Session.IsOpen<GetRewardPanel>());
        Assert.Equal(coins + 1, Me.Coins);
    }

    [Fact]
    public void AFrameAnimationsEndThatStartsAnotherLeavesTheOthersPlaying() => Isolated.Run(typeof(BattleTests), nameof(FrameAnimationScenario));

    static void FrameAnimationScenario()
    {
        Sprite[] frames = { new Sprite(), new Sprite() };
        SpriteRenderer once = new GameObject("once").AddComponent<SpriteRenderer>();
        SpriteRenderer looping = new GameObject("looping").AddComponent<SpriteRenderer>();
        SpriteRenderer next = new GameObject("next").AddComponent<SpriteRenderer>();
        // As an effect's end may start another effect's frames.
        AnimMgr.Instance.PlayAnim(once, frames, 30, false, false, () => AnimMgr.Instance.PlayAnim(next, frames));
        AnimMgr.Instance.PlayAnim(looping, frames, 30, true);
        Engine.Frame(0.05f);
        Assert.Same(frames[1], once.sprite);
        Assert.Same(frames[1], looping.sprite);
        Engine.Frame(0.05f);
        Assert.Same(frames[1], next.sprite);
    }
}
