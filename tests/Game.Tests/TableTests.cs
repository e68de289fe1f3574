/*
 * Checks that a new player loads every table named in Resources/Jsons/TableConfig and takes its
 * starting coins, diamonds and level from InitConfigTable, and that a table file without its row
 * array makes Init throw.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void ANewPlayerLoadsEveryTableAndTakesItsStartValuesFromThem() => Isolated.Run(typeof(TableTests), nameof(LoadScenario));

    static void LoadScenario()
    {
        var info = new PlayerInfo("new player");
        SingleDataMgr<WordManager>.Instance.ReceiveNetData(new LoadData(info));

        TableConfig config = JsonUtility.FromJson<TableConfig>(Resources.Load<TextAsset>("Jsons/TableConfig").text);
        foreach (string name in config.tables)
        {
            // GetTables<T> is called through reflection, with T looked up by name in the assembly
            // that holds TableConfig; a name with no matching type gives null and makes
            // MakeGenericMethod throw.
            var rows = (IList)typeof(TableManager).GetMethod("GetTables").MakeGenericMethod(typeof(TableConfig).Assembly.GetType(name)).Invoke(TableManager.Instance, null);
            Assert.True(rows != null && rows.Count > 0, name + " has no rows");
        }

        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        Assert.Equal(TableManager.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITCOIN).Num, player.Coins);
        Assert.Equal(TableManager.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITDIAMOND).Num, player.Diamonds);
        // The level is checked on the PlayerInfo that was passed in, not on the Player.
        Assert.Equal(TableManager.Instance.GetTableById<InitConfigTable>(PathConfig.PLAYERINITLEVEL).Num, info.level);

        int group = TableManager.Instance.GetTableById<GameLevelTable>(70001).MonsterGroup;
        // The monster group of level 70001 must list at least one monster.
        Assert.NotEmpty(TableManager.Instance.GetTableById<MonsterGroupTable>(group).MonsterGroup);
    }

    [Fact]
    public void ATableFileWithoutItsRowArrayFailsToLoad()
    {
        // Parsing "{}" leaves the row array unset, and Init then dereferences it.
        var table = (BaseTable)JsonUtility.FromJson("{}", typeof(GameLevelTables));
        Assert.Throws<NullReferenceException>(() => table.Init());
    }
}
