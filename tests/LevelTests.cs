/*
 * Plays level_01 through Host commands and checks its parts one test at a time: the egg intro,
 * running and jumping, stars and mana, puzzle pieces and the barrier, slugs and water, moving
 * platforms, the jumper, the camera, fades and the exit to the boss level. StartAt runs past the
 * intro and then moves the player, so most tests begin from a known spot. The checks read
 * positions, animator flags, UI text and the Log, where sounds show as lines beginning with ♪ and
 * loads as "scene: name".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    static GameObject Player => GameObject.FindWithTag("Player");
    /// <summary>
    /// The player's Animator, read for its land and speed parameters.
    /// </summary>
    static Animator Flags => Player.GetComponent<Animator>();

    /// <summary>Level one after its intro, with the player put at x (on the ground unless y is given).</summary>
    static void StartAt(float x, float y = -0.5f)
    {
        // 170 commands is the 60 + 110 after which the egg test sees the player take over, so the
        // player can be moved freely from here.
        Play("level_01", "none 170");
        Player.transform.position = new Vector3(x, y);
    }

    [Fact]
    public void EggLandsThenThePlayerTakesOverAndASecondLoadSkipsTheIntro()
    {
        Play("level_01", "none 60");
        // At 60 commands the egg has landed but the player still waits at x -4. After 110 more the
        // egg is gone and the player stands at (1, -0.5) with the camera following.
        Assert.True(GameObject.Find("egg").GetComponent<Animator>().GetBool("eggland"));
        Assert.Equal(-4, Player.transform.position.x);
        Host.Command("none 110");
        Assert.Null(GameObject.Find("egg"));
        Assert.Equal(new Vector2(1, -0.5f), (Vector2)Player.transform.position);
        Assert.Same(Player.transform, Camera.main.GetComponent<CameraFollow>().target);
        Assert.NotNull(GameObject.FindWithTag("DialogIntroITH"));
        Assert.True(PlayerState.Instance.hasSeenScene1);

        LevelHandler.Instance.ReloadLevel();
        // 62 commands is still inside the reload, so the scene name is checked before and after
        // one more frame. The second load has no egg and starts the player at x -2.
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
        // 30 commands of right input move the player from -6 to about -3.5, 2.5 units.
        Assert.Equal(-3.5f, Player.transform.position.x, 1);
        Host.Command("left 6");
        Assert.True(Player.transform.localScale.x < 0);
        PlayerState.Instance.mana = 80;
        Host.Command("left 30");
        Assert.Equal(-7.5f, Player.transform.position.x, 1);

        Host.Command("space");
        Host.Command("none 20");
        Host.Command("space");
        // The second space press comes 20 frames into the air, and only one "♪ player" line
        // appears, so no second jump starts mid-air.
        Assert.Single(Log.ToString().Split('\n'), l => l == "♪ player");
        Host.Command("none 30");
        // The land flag is set on touchdown and cleared again by 60 frames later, after
        // SoundLanding.
        Assert.True(Flags.GetBool("land"));
        Host.Command("none 60");
        Assert.Contains("♪ SoundLanding", Log.ToString());
        Assert.False(Flags.GetBool("land"));
    }

    [Fact]
    public void StarsAddManaShowItLaterAndFlyToTheCounterOnce()
    {
        StartAt(3);
        Host.Command("none");
        Assert.Equal(1, PlayerState.Instance.mana);
        // Mana rises at once, but the counter text still shows 0. It reads 1 only 30 commands
        // later.
        Assert.Equal("0", GameObject.Find("mana").GetComponent<Text>().text);
        Host.Command("none 30");
        Assert.Equal("1", GameObject.Find("mana").GetComponent<Text>().text);
        Assert.Equal(1f, GameObject.Find("pause sound/particles").GetComponent<ParticleSystem>().emission.rateOverTime);
        Assert.True(GameObject.Find("star").transform.position.y > 0);
        Host.Command("none 10");
        // The star is still a single object and mana is still 1, so the star is not counted twice
        // while it flies.
        Assert.Equal(1, Count("star"));
        Assert.Equal(1, PlayerState.Instance.mana);
        Assert.Contains("♪ star\n♪ ManaItems", Log.ToString());

        Player.transform.position = new Vector3(5, -0.5f);
        Host.Command("none 40");
        // The big star at x 5 adds 5, taking mana from 1 to 6, and leaves no object named "big
        // star".
        Assert.Equal(6, PlayerState.Instance.mana);
        Assert.Contains("♪ BigManaItems", Log.ToString());
        Assert.Equal(0, Count("big star"));
    }

    [Fact]
    public void TheThirdPuzzlePieceOpensTheBarrier()
    {
        // Pieces are picked up at x 7, then x 24, then (27, 2.75). The barrier is still there
        // after two and is gone after the third.
        StartAt(7);
        Host.Command("none 35");
        Assert.Null(GameObject.FindWithTag("UIpuzzle1"));
        Assert.Null(GameObject.FindWithTag("Puzzle1b"));
        Player.transform.position = new Vector3(24, -0.5f);
        Host.Command("none 35");
        Assert.NotNull(GameObject.FindWithTag("Barrier"));
        Player.transform.position = new Vector3(27, 2.75f);
        Host.Command("none 35");
        Assert.Null(GameObject.FindWithTag("UIpuzzle3"));
        Assert.Null(GameObject.FindWithTag("Barrier"));
        Assert.Contains("♪ EggItems", Log.ToString());
    }

    [Fact]
    public void SlugsHurtFromTheSideDieFromAboveAndWaterEndsTheGame()
    {
        StartAt(10.5f);
        // Touching the slug at x 10.5 costs 0.1. Moving left and right next to it afterwards
        // leaves life at 0.9.
        Assert.True(Until(() => PlayerState.Instance.life < 1, 60));
        Assert.Equal(0.9f, PlayerState.Instance.life, 3);
        Assert.Contains("♪ SFXPlayerDamaged", Log.ToString());
        Assert.Equal(Color.red, Player.GetComponent<SpriteRenderer>().color);
        Host.Command("left 10");
        Host.Command("right 10");
        Assert.Equal(0.9f, PlayerState.Instance.life, 3);

        var slug = GameObject.Find("slug2");
        // Landing on slug2 from y 1.5 sets its death flag, bounces the player upward without
        // damage, and removes the slug within 100 more commands.
        Player.transform.position = new Vector3(slug.transform.position.x, 1.5f);
        Host.Command("none 25");
        Assert.True(slug.GetComponent<Animator>().GetBool("death"));
        Host.Command("none 15");
        Assert.True(Player.transform.position.y > 1.5f);
        Assert.Equal(0.9f, PlayerState.Instance.life, 3);
        Host.Command("none 100");
        Assert.Null(GameObject.Find("slug2"));

        PlayerState.Instance.mana = 5;
        Player.transform.position = new Vector3(32.2f, 1);
        // Walking into the water at x 32.2 ends the game. Speed is 0, time is stopped, and life
        // and mana go back to 1 and 0 even though mana was set to 5.
        Host.Command("right 60");
        Assert.Equal(0, Flags.GetFloat("speed"));
        Assert.Contains("♪ water", Log.ToString());
        Assert.Contains("♪ SFXGameOver", Log.ToString());
        Assert.True(GameObject.FindWithTag("WaterEffect").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal((1f, 0), (PlayerState.Instance.life, PlayerState.Instance.mana));
        Host.Command("none 110");
        // Two load lines for level_01 mean the game over reloaded the level, after which the
        // player can move again.
        Assert.Equal(2, Log.ToString().Split('\n').Count(l => l == "scene: level_01"));
        Host.Command("right 30");
        Assert.True(Player.transform.position.x > -2);
    }

    [Fact]
    public void PlatformsJumperSlugPatrolsAndCameraWork()
    {
        StartAt(0);
        Player.transform.position = GameObject.Find("moving platform/plank").transform.position + new Vector3(-0.5f, 1);
        Host.Command("none 30");
        // Standing on the plank makes the player a child of the "ride" object.
        Assert.Equal("ride", Player.transform.parent.gameObject.name);
        var plank = GameObject.Find("moving platform/plank").transform;
        float offset = Player.transform.position.x - plank.position.x, start = plank.position.x;
        Host.Command("none 60");
        Assert.Equal(2, Mathf.Abs(plank.position.x - start), 1);
        // The plank moves about 2 units in 60 commands while the player's offset from it stays the
        // same to 3 decimals, so the player is carried. Walking off clears the parent.
        Assert.Equal(offset, Player.transform.position.x - plank.position.x, 3);
        Host.Command("right 60");
        Assert.Null(Player.transform.parent);

        Player.transform.position = new Vector3(27, -0.5f);
        Host.Command("space");
        Host.Command("none 90");
        Assert.Equal(2.75f, Player.transform.position.y, 2);
        GameObject.Find("slug2").transform.position = new Vector3(21, -0.5f);
        Host.Command("none 5");
        // The jump lands on the ledge at y 2.75. Moving slug2 below it does not change that.
        Assert.Equal(2.75f, Player.transform.position.y, 2);

        Player.transform.position = new Vector3(21, 1);
        Host.Command("none 20");
        Assert.Contains("♪ jumper", Log.ToString());
        Assert.True(Player.transform.position.y > 2);

        var slug = GameObject.Find("slug1");
        // slug1 starts moving left and is flipped after 200 commands. Setting its death flag stops
        // it within one frame.
        Assert.True(slug.GetComponent<Rigidbody2D>().velocity.x < 0);
        Host.Command("none 200");
        Assert.True(slug.GetComponent<SpriteRenderer>().flipX);
        slug.GetComponent<Animator>().SetBool("death", true);
        Host.Command("none");
        Assert.Equal(0, slug.GetComponent<Rigidbody2D>().velocity.x);

        Player.transform.position = new Vector3(80, -0.5f);
        Host.Command("none");
        // With the player at x 80 the camera stays at (70, 0). At x 29 its height becomes 2.
        Assert.Equal(new Vector2(70, 0), (Vector2)Camera.main.transform.position);
        Player.transform.position = new Vector3(29, -0.5f);
        Host.Command("none 2");
        Assert.Equal(2, Camera.main.transform.position.y);
    }

    [Fact]
    public void LevelHandlerFadesInOnLoadAndOutOnReload()
    {
        Play("level_01", "none 30");
        var overlay = GameObject.Find("level handler/overlay").GetComponent<GUITexture>();
        // 30 commands into the load the overlay is about half transparent; by 62 it is clear and
        // Find no longer sees it. The same component, read again after ReloadLevel, fades the same
        // way.
        Assert.Equal(0.5f, overlay.color.a, 1);
        Host.Command("none 32");
        Assert.Equal(Color.clear, overlay.color);
        Assert.Null(GameObject.Find("level handler/overlay"));
        LevelHandler.Instance.ReloadLevel();
        Host.Command("none 30");
        Assert.Equal(0.5f, overlay.color.a, 1);
        Host.Command("none 32");
        Assert.Equal(2, Log.ToString().Split('\n').Count(l => l == "scene: level_01"));
    }

    [Fact]
    public void EnteringTheBossZoneLoadsTheBossLevel()
    {
        StartAt(60);
        Host.Command("none 30");
        Assert.Contains("♪ boss entry", Log.ToString());
        // The scene changes only after 30 + 32 = 62 commands, the same span the fade test needs
        // for a reload.
        Assert.Equal("level_01", Engine.SceneName);
        Host.Command("none 32");
        Assert.Equal("level_boss", Engine.SceneName);
    }
}
