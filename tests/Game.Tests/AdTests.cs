using UnityEngine;
using Xunit;

public class AdTests
{
    // A returning player whose guide is done (the shop button shows only then), logged in as a guest.
    [Fact]
    public void AShopItemsLookPlaysAnAdThroughTheListenerAndCountsIt()
    {
        using (new Server())
        {
            Isolated.Run(typeof(AdTests), nameof(FirstStartScenario));
            Isolated.Run(typeof(AdTests), nameof(ShopAdScenario));
        }
    }

    static Session LogIn()
    {
        var game = new Session("Login");
        game.Until(() => Object.FindObjectOfType<LoginPanel>().transform.Find("m_Login").gameObject.activeSelf);
        game.Do("tap m_LoginGuestBtn");
        game.Until(() => Object.FindObjectOfType<MainPanel>() != null && Session.IsOpen<MainPanel>());
        return game;
    }

    static void FirstStartScenario()
    {
        var game = LogIn();
        // The guide's end (its steps are the tutorial's job), then leaving the app saves the player.
        Tools.Notify(SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishFNotify);
        game.Do("focus false", 2f);
    }

    static void ShopAdScenario()
    {
        var game = LogIn();
        game.Do("tap MainPanel/m_BtnShop", 0.05f);
        Assert.True(Session.IsOpen<ShopPanel>());
        Assert.InRange(Session.Panel<ShopPanel>().transform.localScale.x, 0.1f, 0.9f);
        game.Run(0.5f);
        Assert.Equal(Vector3.one, Session.Panel<ShopPanel>().transform.localScale);

        // The last row (ShopTable 3) needs two looks; one look through the ad leaves one to go.
        ShopInfo info = SingleDataMgr<ShopDataMgr>.Instance.GetShopItemInfosByShopid(3);
        var lookTimes = Session.Panel<ShopPanel>().GetComponentsInChildren<ShopItem>()[2].transform.Find("m_TextLookTimes").GetComponent<TMPro.TMP_Text>();
        Assert.Equal("再看2次视频领取", lookTimes.text);
        game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook");
        game.Until(() => info.lookTimes == 1);
        Assert.Equal("再看1次视频领取", lookTimes.text);
        Assert.Equal(1, SingleDataMgr<WordManager>.Instance.CurPlayer.CurAds);
    }
}
