using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Endless and level mode, the climb, the blocks, the tutorial and the idle shake.
/// </summary>
public class PlayTests
{
    [Fact]
    public async Task AnEndlessGameLoadsAnotherMapWithItsTreesAndJewels()
    {
        Game.Launch();
        Game.StartEndless();
        var terrainManager = Assert.Single(Object.FindObjectsOfType<TerrainManager>());
        var map = terrainManager.transform.parent;
        // The first endless game gets Map0, with 12 trees and 8 jewels.
        Assert.Equal("Map0", map.name);
        Assert.Equal(12, map.Find("Trees").childCount);
        Assert.Equal(8, map.Find("Jewels").childCount);
        Assert.All(map.Find("HiddenJewels").Cast<Transform>(), jewel => Assert.True(jewel.position.x > 200f));

        // Heights where no ray meets the terrain: the scatter gives up instead of hanging the game.
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        // Both height ranges sit at 1000 to 1100. Start runs on a worker thread with a 10-second
        // limit, so a hang fails the test with a timeout instead of blocking the run.
        typeof(TerrainManager).GetField("m_SceneHeight", flags).SetValue(terrainManager, new Vector2(1000f, 1100f));
        typeof(TerrainManager).GetField("m_HiddenSceneHeight", flags).SetValue(terrainManager, new Vector2(1000f, 1100f));
        await Task.Run(() => typeof(TerrainManager).GetMethod("Start", flags).Invoke(terrainManager, null)).WaitAsync(System.TimeSpan.FromSeconds(10));
        // A scatter that finds no ground leaves the tree count as it was.
        Assert.Equal(12, map.Find("Trees").childCount);
    }

    [Fact]
    public void NoMapComesTwiceInARow()
    {
        Game.Launch();
        Game.StartEndless();
        for (int i = 0; i < 4; i++)
        {
            // Each of four restarts must pick a map index different from the one saved before it.
            int last = PlayerPrefs.GetInt("LastMapListIndex");
            LevelManager.Instance.RestartGame();
            Game.Run("wait 2");
            Assert.NotEqual(last, PlayerPrefs.GetInt("LastMapListIndex"));
        }
    }

    [Fact]
    public void LevelModeSavesTheCheckpointAndStartsThereAgain()
    {
        Game.Launch();
        Game.Run("click LevelModeButton", "wait 2");
        var slider = Game.Find<Slider>("LevelProgress");
        // The level starts at checkpoint 0 of 3.
        Assert.Equal((0f, 3f), (slider.value, slider.maxValue));
        Game.Swing(0.5f);
        Assert.Equal(1f, slider.value);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentCheckPointIndex"));
        Game.Swing(1f);
        // The full swing dies, and 6 seconds let the countdown run out. Restarting level mode then
        // puts the player at the saved checkpoint.
        Game.Run("wait 6", "click RestartButton", "wait 2", "click LevelModeButton", "wait 2");
        // A precision of 1 compares the two values rounded to one decimal place.
        Assert.Equal(15f, Game.Player.position.x, 1);
        Assert.Equal(7.5f, Game.Player.position.y, 1);
        Assert.Equal(1f, Game.Find<Slider>("LevelProgress").value);
    }

    [Fact]
    public void EndlessModeSavesNoCheckpoint()
    {
        Game.Launch();
        Game.StartEndless();
        Game.Swing(0.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentCheckPointIndex"));
        // Endless mode leaves both checkpoint keys at their defaults, index 0 and the zero vector.
        Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("CheckPointPosition"));
    }

    [Fact]
    public void ASwingAnchorsVaultsHigherAndScoresTheRoundedPickLength()
    {
        Game.Launch();
        Game.StartEndless();
        var start = Game.Player.position;
        Game.Run("down", "wait 0.5");
        // The pick's y scale is read before release, because it shrinks afterwards. The score is
        // that length rounded, and halves round to the even neighbour (4.5 gives 4).
        float length = PlayerController.Instance.PlayerToolController.transform.localScale.y;
        Game.Run("up", "wait 4");
        Assert.True(Game.Player.position.y > start.y + 5f);
        Assert.Equal(Mathf.RoundToInt(length), Game.Score);
        Assert.Equal(Game.Score, PlayerPrefs.GetInt("HighScore"));
        Assert.True(Game.InputOpen);
    }

    [Fact]
    public void ThePickGrowsToItsMaximumThenShrinksBack()
    {
        Game.Launch();
        Game.StartEndless();
        var pick = PlayerController.Instance.PlayerToolController.transform;
        // While held, the pick reaches at least 10 by 1.3 seconds, drops below 6 by 2.0, and stays
        // between 2 and 6 at 3.0.
        Game.Run("down", "wait 1.3");
        Assert.True(pick.localScale.y >= 10f);
        Game.Run("wait 0.7");
        Assert.True(pick.localScale.y < 6f);
        Game.Run("wait 1");
        Assert.InRange(pick.localScale.y, 2f, 6f);
    }

    [Fact]
    public void AShortPickSwingsFaster()
    {
        Game.Launch();
        Game.StartEndless();
        Game.Run("down", "wait 0.05", "up");
        float shortSpeed = Game.Field<float>(PlayerController.Instance, "m_ToolRotateSpeed");
        Game.Run("wait 4", "down", "wait 0.5", "up");
        // The 0.5-second pick swings exactly 160 slower than the 0.05-second one. The floats are
        // compared exactly.
        Assert.Equal(shortSpeed - 160f, Game.Field<float>(PlayerController.Instance, "m_ToolRotateSpeed"));
    }

    [Fact]
    public void BlocksGiveAJewelRefuseToHoldKillTheBirdAndSlide()
    {
        Game.Launch();
        Game.StartEndless();
        Game.Swing(0.5f);
        Game.Swing(0.5f);
        // The second swing lands on the jewel block. It pays one jewel and its tag changes, so it
        // cannot pay twice.
        Assert.Equal(1, JewelManager.Instance.GetJewel());
        Assert.DoesNotContain(Object.FindObjectsOfType<Enemy_JewelBlock>(), b => b.tag == "Enemy_JewelBlock");

        // The stone block, then the fire block, past each with a longer pick.
        for (int i = 0; i < 2; i++)
        {
            var before = Game.Player.position;
            // A refusing block bounces the player back to the exact take-off spot with input
            // reopened.
            Assert.Contains("[sound] bounce", Game.Swing(0.5f));
            Assert.Equal(before, Game.Player.position);
            Assert.True(Game.InputOpen);
            Game.Swing(1f);
        }
        Game.Swing(0.5f);
        // Landing on this block kills the bird.
        Assert.Empty(Object.FindObjectsOfType<Enemy_Bird>());
        Game.Swing(0.5f);

        // The restore point is read before the landslide swing and must not move even though the
        // player climbs more than 5 units.
        var restore = LevelManager.Instance.m_LastPlayerPosition;
        var stones = Object.FindObjectsOfType<Enemy_LandSlideStone>()[0].transform.Cast<Transform>().ToArray();
        float[] heights = stones.Select(s => s.position.y).ToArray();
        Game.Swing(0.5f);
        Assert.True(Game.Player.position.y > restore.y + 5f);
        Assert.Equal(restore, LevelManager.Instance.m_LastPlayerPosition);
        Assert.All(stones, s => Assert.Equal(RigidbodyType2D.Dynamic, s.GetComponent<Rigidbody2D>().bodyType));
        // Every stone turns dynamic and falls more than 0.2 below its height before the swing.
        Assert.All(stones.Zip(heights), s => Assert.True(s.First.position.y < s.Second - 0.2f));
    }

    [Fact]
    public void TheTutorialHintsUntilThreeGoodReleasesThenCountsAGame()
    {
        Game.Launch();
        Game.StartEndless();
        Assert.Equal("提示：按住屏幕挥稿", Game.Text("LearnText"));
        Game.Run("down", "wait 0.5");
        // Holding the press changes the hint from pressing to choosing when to release.
        Assert.Equal("提示：择机松开屏幕挥动", Game.Text("LearnText"));
        Game.Run("up", "wait 4");
        Game.Swing(0.5f);
        // The manual release and the next swing are two good releases, which is not enough to
        // count a game. The third raises FirstLearnIndex to 1 and removes the hint.
        Assert.Equal(0, PlayerPrefs.GetInt("FirstLearnIndex"));
        Game.Swing(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLearnIndex"));
        Assert.Null(Game.Text("LearnText"));
    }

    [Fact]
    public void TheTutorialIsSkippedOnceThreeGamesAreCounted()
    {
        Game.Launch();
        // A count of 3 skips the tutorial entirely, and no LearnManager is created.
        PlayerPrefs.SetInt("FirstLearnIndex", 3);
        Game.StartEndless();
        Assert.Null(Game.Text("LearnText"));
        Assert.Empty(Object.FindObjectsOfType<LearnManager>());
    }

    [Fact]
    public void AnIdlePlayerShakesUntilAPress()
    {
        Game.Launch();
        Game.StartEndless();
        var angles = Game.Player.eulerAngles;
        var ice = Game.Find<Animator>("IceBackground");
        Game.Run("wait 5");
        // Five idle seconds are enough to start the shake.
        Assert.NotEqual(angles, Game.Player.eulerAngles);
        Assert.Equal("IceBackground", ice.currentStateName);
        Game.Run("down");
        // A press sets the angles back to within 1e-5 of the rest pose and switches the ice
        // animation to its stop state.
        Assert.Equal(angles, Game.Player.eulerAngles);
        Assert.Equal("IceBackgroundStop", ice.currentStateName);
    }
}
