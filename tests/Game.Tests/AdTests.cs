using AnyThinkAds.Api;
using UnityEngine;
using Xunit;

public class AdTests
{
    // A returning player whose guide is done (the shop button shows only then), logged in as a guest.
    [Fact]
    public void AShopItemsLookPlaysAnAdThroughTheListenerAndCountsIt() => Guest.Returning(typeof(AdTests), nameof(ShopAdScenario));

    static void ShopAdScenario()
    {
        var game = Guest.LogIn();
        game.Do("tap MainPanel/m_BtnShop", 0.05f);
        Assert.True(Session.IsOpen<ShopPanel>());
        Assert.InRange(Session.Panel<ShopPanel>().transform.localScale.x, 0.1f, 0.9f);
        game.Run(0.5f);
        Assert.Equal(Vector3.one, Session.Panel<ShopPanel>().transform.localScale);

        // The last row (ShopTable 3) needs two looks; one look through the ad leaves one to go.
        ShopInfo info = SingleDataMgr<ShopDataMgr>.Instance.GetShopItemInfosByShopid(3);
        var lookTimes = Session.Panel<ShopPanel>().GetComponentsInChildren<ShopItem>()[2].transform.Find("m_TextLookTimes").GetComponent<TMPro.TMP_Text>();
        Assert.Equal("再看2次视频领取", lookTimes.text);

        // An ad that fails to load (asked for while the SDK has no listener) grants nothing and lifts the input mask.
        ATRewardedVideo.Instance.setListener(null);
        game.Host.Command("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook");
        ATRewardedVideo.Instance.setListener(SingleDataMgr<AD_CSJ_Manager>.Instance.callbackListener);
        Assert.NotNull(Host.Target("m_GlobalMask"));
        game.Run(1f);
        Assert.Null(Host.Target("m_GlobalMask"));
        Assert.Equal("再看2次视频领取", lookTimes.text);
        Assert.Equal(0, SingleDataMgr<WordManager>.Instance.CurPlayer.CurAds);

        game.Do("tap ShopPanel/m_ShopItem(Clone)/m_BtnLook");
        game.Until(() => info.lookTimes == 1);
        Assert.Equal("再看1次视频领取", lookTimes.text);
        Assert.Equal(1, SingleDataMgr<WordManager>.Instance.CurPlayer.CurAds);
    }
}
