using UnityEngine;
using Xunit;

/// <summary>
/// Launch, title screen, exit and the ambient parts of the scene.
/// </summary>
public class LaunchTests
{
    [Fact]
    public void LaunchSetsUpTheSdkOwnsTheDefaultSkinsAndKeepsOneGlobalManager()
    {
        // A plain Launch starts from fresh prefs, while fresh: false relaunches and keeps what
        // earlier runs saved.
        string log = Game.Launch();
        Assert.Contains("[sdk] TJSDK set up", log);
        Assert.Contains("[sdk] GameAddSet set up", log);
        Assert.Contains("返回到游戏 刷新用户数据", log);
        Assert.Equal(1, PlayerPrefs.GetInt("Skin#default"));
        Assert.Equal(1, PlayerPrefs.GetInt("ToolSkin#default"));
        Assert.Equal("default", PlayerPrefs.GetString("CurrentSkin"));
        Assert.Equal("default", PlayerPrefs.GetString("CurrentToolSkin"));

        var global = GlobalManager.Instance;
        Game.StartEndless();
        // Starting a game leaves exactly one GlobalManager, and it is the one made at launch.
        Assert.Same(global, Assert.Single(Object.FindObjectsOfType<GlobalManager>()));
        // IsAwaked is 1 once a game has started and is cleared back to 0 by the next launch.
        Assert.Equal(1, PlayerPrefs.GetInt("IsAwaked"));
        Game.Launch(fresh: false);
        Assert.Equal(0, PlayerPrefs.GetInt("IsAwaked"));
    }

    [Fact]
    public void AnOwnedDefaultSkinIsNotWornAgain()
    {
        Game.Launch();
        // A relaunch must not put the default skin back on when it is already owned.
        PlayerPrefs.SetString("CurrentSkin", "ninja");
        Game.Launch(fresh: false);
        Assert.Equal("ninja", PlayerPrefs.GetString("CurrentSkin"));
    }

    [Fact]
    public void AFirstLaunchShowsTheHealthNoticeForFourSeconds()
    {
        Game.Launch();
        Assert.Equal("登上山顶！！", Game.Text("BestScore"));
        Assert.NotNull(Game.Text("Health"));
        // The notice is still up at 3.9 seconds and gone by 4.1.
        Game.Run("wait 3.9");
        Assert.NotNull(Game.Text("Health"));
        Game.Run("wait 0.2");
        Assert.Null(Game.Text("Health"));
    }

    [Fact]
    public void AfterAGameStartTheTitleIsSkippedUntilRestartBringsItBack()
    {
        Game.Launch();
        Game.StartEndless();
        Assert.Empty(Object.FindObjectsOfType<StartGameManager>());
        Game.Swing(0.5f);
        // The title returns after a restart and shows the best score of 4 earned by the first
        // half-second swing. The health notice does not come back.
        LevelManager.Instance.RestartGameBtn();
        Game.Run("wait 2");
        Assert.Equal("最高分: 4", Game.Text("BestScore"));
        Assert.Null(Game.Text("Health"));
    }

    [Fact]
    public void ASecondEscapeWithinTwoSecondsQuits()
    {
        Game.Launch();
        Game.Run("escape");
        Assert.Equal("再按一次关闭游戏", Game.Text("AnnounceText"));
        // The second escape comes 2.1 seconds after the first, outside the window, so it only arms
        // a new one. A third escape 1.5 seconds later quits.
        Game.Run("wait 2.1", "escape");
        Assert.False(Engine.quit);
        Game.Run("wait 1.5", "escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BirdsSingAtTenSecondsThenEveryEightToFifteen()
    {
        Game.Launch();
        // The first song comes at 10 seconds, so the next falls between 18 and 25. Nothing has
        // played by 17.9, and one has played by 25.0.
        Assert.DoesNotContain("[sound] birds", Game.Run("wait 9.9"));
        Assert.Contains("[sound] birds", Game.Run("wait 0.2"));
        Assert.DoesNotContain("[sound] birds", Game.Run("wait 7.8"));
        Assert.Contains("[sound] birds", Game.Run("wait 7.1"));
    }

    [Fact]
    public void TheSkyFollowsThePlayerAndTheListedObjectsStartHidden()
    {
        Game.Launch();
        Game.Run("wait 0.1");
        Assert.Equal(Game.Player.position, Object.FindObjectsOfType<SkyboxsController>()[0].transform.position);
        Assert.Empty(Object.FindObjectsOfType<RestartManager>());
        Assert.Null(Game.Find<UnityEngine.UI.Image>("RestartBackground"));
    }
}
