using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    static GameObject Player => GameObject.FindWithTag("Player");
    static Animator Flags => Player.GetComponent<Animator>();

    /// <summary>Level one after its intro, with the player put at x (on the ground unless y is given).</summary>
    static void StartAt(float x, float y = -0.5f)
    {
        Play("level_01", "none 170");
        Player.transform.position = new Vector3(x, y);
    }

    [Fact]
    public void EggLandsThenThePlayerTakesOverAndASecondLoadSkipsTheIntro()
    {
        Play("level_01", "none 60");
        Assert.True(GameObject.Find("egg").GetComponent<Animator>().GetBool("eggland"));
        Assert.Equal(-4, Player.transform.position.x);
        Host.Command("none 110");
        Assert.Null(GameObject.Find("egg"));
        Assert.Equal(new Vector2(1, -0.5f), (Vector2)Player.transform.position);
        Assert.Same(Player.transform, Camera.main.GetComponent<CameraFollow>().target);
        Assert.NotNull(GameObject.FindWithTag("DialogIntroITH"));
        Assert.True(PlayerState.Instance.hasSeenScene1);

        LevelHandler.Instance.ReloadLevel();
        Host.Command("none 62");
        Assert.Equal("level_01", Engine.SceneName);
        Host.Command("none");
        Assert.Null(GameObject.Find("egg"));
        Assert.Equal(-2, Player.transform.position.x);
    }

    [Fact]
    public void PlayerRunsTurnsJumpsOnceAndLands()
    {
        StartAt(-6);
        Host.Command("right 30");
        Assert.Equal(-3.5f, Player.transform.position.x, 1);
        Host.Command("left 6");
        Assert.True(Player.transform.localScale.x < 0);
        PlayerState.Instance.mana = 80;
        Host.Command("left 30");
        Assert.Equal(-7.5f, Player.transform.position.x, 1);

        Host.Command("space");
        Host.Command("none 20");
        Host.Command("space");
        Assert.Single(Log.ToString().Split('\n'), l => l == "♪ player");
        Host.Command("none 30");
        Assert.True(Flags.GetBool("land"));
        Host.Command("none 60");
        Assert.Contains("♪ SoundLanding", Log.ToString());
        Assert.False(Flags.GetBool("land"));
    }
}
