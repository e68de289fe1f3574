using Xunit;

public class MainSceneTests
{
    [Fact]
    public void TheMainSceneStartsAndItsSettingPanelOpensAndCloses() => Isolated.Run(typeof(MainSceneTests), nameof(SettingPanelScenario));

    static void SettingPanelScenario()
    {
        var game = new Session("Main");
        game.Run(2f);
        Player player = SingleDataMgr<WordManager>.Instance.CurPlayer;
        Assert.Contains("MainPanel/Player/m_TextCoin \"" + player.Coins + "\"", game.Screen);
        Assert.True(Session.IsOpen<MainPanel>());

        // The guide's mask takes every touch off its spot: the guide is ended first, as the game ends it.
        Tools.Notify(SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify);
        game.Do("tap MainPanel/m_BtnSetting", 1f);
        Assert.True(Session.IsOpen<SettingPanel>());
        Assert.Contains("SettingPanel/m_BtnClose", game.Screen);

        game.Do("tap SettingPanel/m_BtnClose", 1f);
        Assert.False(Session.IsOpen<SettingPanel>());
        Assert.DoesNotContain("SettingPanel", game.Screen);
    }
}
