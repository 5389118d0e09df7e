using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TJEvent = TJ.DevKit.EventType;

/// <summary>
/// Jewels, the two shops, the skin panel and the settings.
/// </summary>
public class ShopTests
{
    static string PlayerSkin => PlayerController.Instance.PlayerModelTransform.GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void TheJewelButtonGivesTenJewels()
    {
        Game.Launch();
        Game.Run("click JewelButton", "wait 0.4");
        Assert.Equal(10, JewelManager.Instance.GetJewel());
        Assert.Equal("10", Game.Text("JewelText"));
    }

    [Theory]
    [InlineData(TJEvent.发放奖励, 10)]
    [InlineData(TJEvent.不发奖励, 0)]
    [InlineData(TJEvent.没有广告, 0)]
    public void UnderAdsTheJewelsComeOnlyWithTheAdsReward(TJEvent answer, int jewels)
    {
        Game.Launch();
        // Ads mode makes the jewel button wait for the ads reward answer set below.
        GameAddSet.sdkState = GameSDKState.Ads;
        TJAds.rewardAnswer = answer;
        string log = Game.Run("click JewelButton");
        Assert.Equal(jewels, JewelManager.Instance.GetJewel());
        // The toast shows exactly when no jewels are granted, whether the ad reward was refused or
        // no ad was available.
        Assert.Equal(jewels == 0, log.Contains("[toast] 暂无广告"));
    }

    [Fact]
    public void TheSkinShopBuysWithEnoughJewelsOnlyAndUsesOnlyOwnedItems()
    {
        Game.Launch();
        // Two clicks give 20 jewels, exactly the price of item 2, so the purchase leaves 0 and
        // item 3 then fails for lack of jewels.
        Game.Run("wait 0.2", "click JewelButton", "click JewelButton", "click SkinShopButton", "wait 0.5", "click SkinShopItem(Clone) 2");
        Assert.Equal(("忍者", "20", "2/3"), (Game.Text("SkinShopItemName"), Game.Text("SkinShopItemPrice"), Game.Text("SkinShopItemIndex")));
        Game.Run("click SkinShopBuyButton");
        Assert.Equal("兑换成功！", Game.Text("AnnounceText"));
        Assert.Equal(0, JewelManager.Instance.GetJewel());
        Assert.Equal("ninja", PlayerPrefs.GetString("CurrentSkin"));
        // Buying also wears the skin, so the player sprite changes at once.
        Assert.Equal("Skin1", PlayerSkin);

        Game.Run("click SkinShopItem(Clone) 3", "click SkinShopBuyButton");
        Assert.Equal("宝石不足！", Game.Text("AnnounceText"));
        Assert.Equal(0, PlayerPrefs.GetInt("Skin#king"));
        // Item 3 is selected but not owned, so using it must be refused.
        Game.Find<SkinShopManager>("SkinShopPanel").OnUsePlayerSkinButtonClick();
        Assert.Equal("操作失败！", Game.Text("AnnounceText"));

        Game.Run("click SkinShopItem(Clone) 1", "click SkinShopUseButton");
        Assert.Equal("更换成功！", Game.Text("AnnounceText"));
        Assert.Equal("default", PlayerPrefs.GetString("CurrentSkin"));
        Game.Run("click SkinShopCloseButton", "wait 0.5");
        Assert.Null(Game.Find<SkinShopManager>("SkinShopPanel"));
    }

    [Fact]
    public void TheToolShopWearsToolSkinsWhichStayOnThePlayerAtTheNextStart()
    {
        Game.Launch();
        Game.Run("wait 0.2", "click JewelButton", "click JewelButton", "click ToolShopButton", "wait 0.5", "click ToolShopItem(Clone) 2", "click ToolShopBuyButton");
        Assert.Equal("gold", PlayerPrefs.GetString("CurrentToolSkin"));
        // PlayerPrefs survive this launch, so the saved tool skin must be applied to the player at
        // start.
        Game.Launch(fresh: false);
        Assert.Equal("Tool1", PlayerController.Instance.PlayerToolController.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheSkinPanelScrollsBetweenItsEndsAndWearsWhatItBuys()
    {
        Game.Launch();
        Game.Run("wait 0.2", "click JewelButton", "click JewelButton", "click SkinPanelButton", "wait 1.2");
        // The panel opens at its left end.
        Assert.False(Game.Find<Button>("SkinLeftButton").interactable);
        var labels = Object.FindObjectsOfType<PlayerSkinItem>();
        Assert.Equal("使用中", labels[0].ButtonText());
        Assert.Equal("20 宝石", labels[1].ButtonText());

        Game.Run("click SkinRightButton", "click SkinItemButton 2");
        Assert.Equal("穿戴", labels[0].ButtonText());
        Assert.Equal("使用中", labels[1].ButtonText());
        Assert.Equal("Skin1", PlayerSkin);
        Game.Run("click SkinRightButton");
        Assert.False(Game.Find<Button>("SkinRightButton").interactable);
        Assert.True(Game.Find<Button>("SkinLeftButton").interactable);

        Game.Launch(fresh: false);
        Game.Run("wait 0.2", "click SkinPanelButton", "wait 1.2");
        // A launch that is not fresh reopens the panel at its saved scroll position of -300
        // instead of the left end, so the left button stays enabled.
        Assert.Equal(-300f, ((RectTransform)Game.Find<PlayerSkinItem>("SkinItem0").transform.parent).anchoredPosition.x, 0);
        Assert.True(Game.Find<Button>("SkinLeftButton").interactable);
    }

    [Fact]
    public void SettingsTurnTheSoundAndVibrationOffAndOn()
    {
        Game.Launch();
        Game.Run("wait 0.2", "click SettingsButton", "wait 0.5", "click SoundButton", "click VibrateButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(("Off", "Off"), (Game.Find<Image>("SoundButton").sprite.name, Game.Find<Image>("VibrateButton").sprite.name));
        Game.Run("click SoundButton", "click VibrateButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(("On", "On"), (Game.Find<Image>("SoundButton").sprite.name, Game.Find<Image>("VibrateButton").sprite.name));
        Game.Run("click SettingsCloseButton", "wait 0.5");
        Assert.Null(Game.Find<GameSettingManager>("SettingsPanel"));
    }
}

/// <summary>
/// Reads a skin item's button label through its child names.
/// </summary>
static class SkinItemText
{
    public static string ButtonText(this PlayerSkinItem item) =>
        item.transform.Find("SkinItemButton").Find("SkinItemButtonText").GetComponent<Text>().text;
}
