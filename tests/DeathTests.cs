using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using TJEvent = TJ.DevKit.EventType;

/// <summary>
/// Death, revive and the hidden level. From where the first swing lands, a long pick hooks the stab block.
/// </summary>
public class DeathTests
{
    /// <summary>
    /// Each test starts a fresh game. The first half-second swing lands on the ledge below the stab
    /// block, and the position returned is where a revive puts the player back.
    /// </summary>
    static Vector3 ToTheStabBlock()
    {
        Game.Launch();
        Game.StartEndless();
        Game.Swing(0.5f);
        return Game.Player.position;
    }

    [Fact]
    public void AFirstDeathOffersARevivePutsThePlayerBackAndTheFinalDeathEndsTheGame()
    {
        var restore = ToTheStabBlock();
        // A one-second hold grows a pick long enough to hook the stab block. That death vibrates
        // and knocks the player more than 2 units left.
        Assert.Contains("[vibrate]", Game.Run("down", "wait 1", "up", "wait 2"));
        Assert.True(Game.Player.position.x < restore.x - 2f);
        // The countdown is not up two seconds after the release and is shown half a second later,
        // already partly drained.
        Assert.Null(Game.Find<Image>("Countdown"));
        Game.Run("wait 0.5");
        Assert.InRange(Game.Find<Image>("Countdown").fillAmount, 0.01f, 0.5f);

        Game.Run("click ReviveButton", "wait 0.6");
        // Vector3 == allows 1e-5, so the revive has to restore the saved spot, not merely land
        // near it.
        Assert.Equal(restore, Game.Player.position);
        Assert.Null(Game.Find<Image>("Countdown"));
        Assert.True(Game.InputOpen);

        // A second death on the same run gets no revive offer: the game ends and the restart panel
        // shows the score and the best.
        Game.Run("down", "wait 1", "up", "wait 1.2");
        Assert.True(LevelManager.Instance.m_IsGameOver);
        Assert.Equal(Game.Score.ToString(), Game.Text("RestartScore"));
        Assert.Equal("最高分: " + PlayerPrefs.GetInt("HighScore"), Game.Text("RestartBest"));
        // Three seconds later the body has fallen more than 10 units and the colour has drained
        // below half saturation.
        Game.Run("wait 3");
        Assert.True(Game.Player.position.y < restore.y - 10f);
        Assert.True(Object.FindObjectsOfType<ColorCorrectionCurves>()[0].saturation < 0.5f);
        Game.Run("click RestartButton", "wait 2");
        Assert.False(LevelManager.Instance.m_IsGameOver);
        Assert.NotNull(Game.Text("BestScore"));
    }

    [Fact]
    public void TheCountdownRunningOutShowsTheRestartPanel()
    {
        ToTheStabBlock();
        Game.Swing(1f, 8f);
        Assert.Null(Game.Find<Image>("Countdown"));
        Assert.NotNull(Game.Text("RestartScore"));
    }

    [Theory]
    [InlineData(GameSDKState.None)]
    [InlineData(GameSDKState.Pay)]
    [InlineData(GameSDKState.Vivo)]
    public void WithoutAdsThereIsNoSecondChance(GameSDKState state)
    {
        ToTheStabBlock();
        // The SDK state is set after the landing swing, so only the fatal swing runs under it.
        GameAddSet.sdkState = state;
        Game.Swing(1f, 3f);
        Assert.True(LevelManager.Instance.m_IsGameOver);
        Assert.NotNull(Game.Text("RestartScore"));
        Assert.Null(Game.Find<Image>("Countdown"));
    }

    [Theory]
    [InlineData(TJEvent.发放奖励, true)]
    [InlineData(TJEvent.不发奖励, false)]
    [InlineData(TJEvent.没有广告, false)]
    public void UnderAdsTheReviveWaitsForTheAdsReward(TJEvent answer, bool revived)
    {
        var restore = ToTheStabBlock();
        GameAddSet.sdkState = GameSDKState.Ads;
        // Only 发放奖励 revives. The other two answers end the game and toast 暂无广告.
        TJAds.rewardAnswer = answer;
        Game.Swing(1f, 3f);
        string log = Game.Run("click ReviveButton", "wait 1");
        Assert.Equal(revived, Game.Player.position == restore);
        Assert.Equal(!revived, Game.Text("RestartScore") != null);
        Assert.Equal(!revived, log.Contains("[toast] 暂无广告"));
    }

    [Fact]
    public void ADeathDoesNotVibrateWithVibrationOff()
    {
        ToTheStabBlock();
        // Clicking the button in the opened settings panel turns vibration off for the next death.
        Game.Run("click SettingsButton", "wait 0.5", "click VibrateButton");
        Assert.DoesNotContain("[vibrate]", Game.Swing(1f, 1.5f));
    }

    [Fact]
    public void TheEntranceLeadsToTheHiddenTerrainAndADeathThereReturnsToTheMountain()
    {
        Game.Launch();
        Game.StartEndless();
        // A 0.05-second tap from the start reaches the entrance. Any x beyond 200 is the hidden
        // terrain, where the hidden jewels also lie.
        Game.Swing(0.05f, 1.6f);
        Assert.True(Game.Player.position.x > 200f);
        Assert.NotNull(Game.Find<Image>("HiddenSkybox"));
        Assert.Null(Game.Find<Image>("Skybox"));
        Assert.NotNull(Game.Find<Image>("HiddenBackground"));
        // The hidden background shows for less than a second after arrival.
        Game.Run("wait 1");
        Assert.Null(Game.Find<Image>("HiddenBackground"));

        float left = HiddenLevelManager.Instance.m_LastPositionY;
        // After a death in the hidden terrain, input is still shut 0.2 seconds after release and
        // open again by 0.7. The player is back on the mountain above the height saved on leaving
        // it, and the game is not over.
        Game.Run("down", "wait 0.1", "up", "wait 0.2");
        Assert.False(Game.InputOpen);
        Game.Run("wait 0.5");
        Assert.True(Game.InputOpen);
        Assert.True(Game.Player.position.x < 200f);
        Assert.True(Game.Player.position.y > left);
        Assert.False(LevelManager.Instance.m_IsGameOver);
        Assert.NotNull(Game.Find<Image>("Skybox"));
    }
}
