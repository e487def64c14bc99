/*
 * Drives the boss level through Host commands and checks the fight's phases: the intro, the boss's
 * charge, bounce and stalactite cycle, damage to the player, hits that drain the boss bar, and the
 * game-over reload. Each test gets a fresh engine from EngineTest and loads level_boss with Play.
 * It then advances with Host.Command or Until and reads state through tag lookups, components and
 * the Log text, where sounds show as lines starting with ♪. The static getters search again on
 * every read, so they see whatever objects exist after a reload or a new Play.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : EngineTest
{
    /// <summary>
    /// None of these getters cache a reference, so they stay valid across scene loads. Boss, Fight,
    /// BarAlpha and Playing dereference their lookup, so they throw if the tagged object is absent
    /// at that moment.
    /// </summary>
    static GameObject Player => GameObject.FindWithTag("Player");
    static GameObject Elgar => GameObject.FindWithTag("Elgar");
    static Animator Boss => Elgar.GetComponent<Animator>();
    static CharacterElgar Fight => Elgar.GetComponent<CharacterElgar>();
    static float Life => PlayerState.Instance.life;
    static float BarAlpha => GameObject.FindWithTag("ElgarCanvas").GetComponent<CanvasGroup>().alpha;
    /// <summary>
    /// The tag names the object that carries the AudioSource, for example MusicBoss or
    /// MusicPreBoss.
    /// </summary>
    static bool Playing(string tag) => GameObject.FindWithTag(tag).GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void IntroHoldsThePlayerThenStartsTheFightUnlessSeenOrSkipped()
    {
        // Right is held through the intro, yet the player is still at x -6, so input is held back
        // until the fight begins.
        Play("level_boss", "right 120");
        Assert.Equal(-6, Player.transform.position.x);
        Assert.Equal(0, BarAlpha);
        Assert.False(Fight.bossBegin);
        Assert.True(Playing("MusicPreBoss"));
        // Once the PreBossIntro object is gone, the music has switched from MusicPreBoss to
        // MusicBoss and the boss bar is fully shown (alpha 1).
        Host.Command("none 125");
        Assert.Null(GameObject.FindWithTag("PreBossIntro"));
        Assert.False(Playing("MusicPreBoss"));
        Assert.True(Playing("MusicBoss"));
        Assert.Equal(1, BarAlpha);
        Assert.True(Fight.bossBegin);
        Host.Command("right 30");
        Assert.True(Player.transform.position.x > -5);

        // After a reload where the intro was already seen, bossBegin first drops to false while
        // the scene reloads. A single further frame then starts the fight with no intro.
        LevelHandler.Instance.ReloadLevel();
        Assert.True(Until(() => !Fight.bossBegin));
        Host.Command("none");
        Assert.True(Fight.bossBegin);
        Host.Start("level_boss");
        // skipIntro is set before any command runs on the fresh start, so the first frame already
        // begins the fight.
        Object.FindObjectOfType<StartBoss>().Set("skipIntro", true);
        Host.Command("none");
        Assert.True(Fight.bossBegin);
    }

    [Fact]
    public void BossChargesBouncesDropsStalactitesAndChargesAgain()
    {
        Play("level_boss", "none 250", "left 90");
        var body = Elgar.GetComponent<Rigidbody2D>();
        // The charge speed is sampled while the boss moves left. After five more frames it must be
        // more negative, so the boss is speeding up leftward.
        float speed = body.velocity.x;
        Host.Command("none 5");
        Assert.True(body.velocity.x < speed && speed < 0);
        Assert.True(Until(() => Log.ToString().Contains("♪ StopZone1")));
        Host.Command("none 2");
        // Two frames after StopZone1 the camera has a nonzero z tilt. No wall sound has played
        // yet; it is expected only once the stalactite phase starts.
        Assert.NotEqual(0, Camera.main.transform.localRotation.eulerAngles.z);
        Assert.DoesNotContain("♪ wall", Log.ToString());

        Assert.True(Until(() => Boss.GetBool("Bouncing")));
        // Time of the first Bouncing frame, so the stalactite phase can be checked to come no
        // sooner than maxBouncingTime later.
        float bounced = Time.time;
        Assert.True(Elgar.GetComponent<CircleCollider2D>().enabled);
        Assert.Same(Fight.bouncingMaterial, Elgar.GetComponent<CircleCollider2D>().sharedMaterial);
        // While bouncing, Find cannot see the vulnerable trigger, so the boss cannot be hit from
        // above in this phase.
        Assert.Null(GameObject.Find("elgar/VulnerableTrigger"));
        Assert.True(Until(() => Boss.GetBool("Stalactite")));
        Assert.True(Time.time - bounced >= Fight.maxBouncingTime);
        Assert.Contains("♪ wall", Log.ToString());

        Host.Command("none 5");
        // A positive vertical speed five frames into the stalactite phase means the boss leaps.
        // The constraint checks then expect Y frozen at 60 frames and freed again 90 frames later.
        Assert.True(body.velocity.y > 0);
        Host.Command("none 60");
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Host.Command("none 90");
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Assert.Contains("♪ SoundElgarShout", Log.ToString());
        Assert.True(Until(() => GameObject.FindWithTag("Escalactita1").GetComponent<Rigidbody2D>().gravityScale > 0));
        Host.Command("none 10");
        // Band n-1 holds the x range for Escalactita n, for example Escalactita3 must fall between
        // 2 and 7. Each must also have a gravity scale of 0.5 to 3 and already sit below its
        // resting height of 12.5.
        var bands = new[] { (-10f, -5f), (-4f, 1f), (2f, 7f), (8f, 14f), (15f, 20f) };
        for (int n = 1; n <= 5; n++)
        {
            var stalactite = GameObject.FindWithTag("Escalactita" + n);
            Assert.InRange(stalactite.transform.position.x, bands[n - 1].Item1, bands[n - 1].Item2);
            Assert.InRange(stalactite.GetComponent<Rigidbody2D>().gravityScale, 0.5f, 3f);
            Assert.InRange(stalactite.transform.position.y, 0, 12.45f);
        }
        Assert.True(Until(() => Log.ToString().Contains("Changing state to Charge")));
        Assert.True(Until(() => body.velocity.x != 0));
        // Once the next charge is moving, every stalactite must be back at y 12.5 with gravity 0.
        Assert.True(Until(() => System.Array.TrueForAll(new[] { 1, 2, 3, 4, 5 }, n =>
            GameObject.FindWithTag("Escalactita" + n).transform.position.y == 12.5f && GameObject.FindWithTag("Escalactita" + n).GetComponent<Rigidbody2D>().gravityScale == 0)));

        Play("level_boss");
        // The log is cleared after the restart, so the shout count below covers only this second
        // run.
        Log.GetStringBuilder().Clear();
        Fight.maxCharges = 10;
        Fight.maxStalactites = 2;
        Assert.True(Until(() => Log.ToString().Contains("♪ StopZone2")));
        Fight.maxCharges = 1;
        Assert.True(Until(() => Log.ToString().Contains("Changing state to Charge")));
        // Splitting on the marker gives one more piece than there are occurrences. Two shouts give
        // three pieces, so the result here is 3 − 1 = 2, matching maxStalactites.
        Assert.Equal(2, Log.ToString().Split("♪ SoundElgarShout").Length - 1);
    }

    [Fact]
    public void BossAndStalactitesHurtByTheBossState()
    {
        Play("level_boss", "none 250");
        Assert.True(Until(() => Life < 1));
        // The first contact costs 0.25, so life goes from 1 to 0.75. The player is tinted red and
        // made invulnerable.
        Assert.Equal(0.75f, Life, 3);
        Assert.Equal(Color.red, Player.GetComponent<SpriteRenderer>().color);
        Assert.True(Player.GetComponent<Player>().invulnerable);

        Assert.True(Until(() => Boss.GetBool("Bouncing")));
        Host.Command("none 40");
        // The player is moved onto the boss 40 frames into the bounce, so contact happens while
        // Bouncing is set. That hit costs 0.1, taking life from 0.75 to 0.65.
        Player.transform.position = Elgar.transform.position;
        Host.Command("none 3");
        Assert.Equal(0.65f, Life, 3);

        Assert.True(Until(() => GameObject.FindWithTag("Escalactita2").GetComponent<Rigidbody2D>().gravityScale > 0));
        Player.transform.position = new Vector3(GameObject.FindWithTag("Escalactita2").transform.position.x, -4);
        // Standing under a falling stalactite costs 0.2, from 0.65 to 0.45. Up to 300 frames are
        // allowed for the fall.
        Assert.True(Until(() => Life < 0.65f, 300));
        Assert.Equal(0.45f, Life, 3);

        Play("level_boss", "none 250");
        Boss.SetBool("Stalactite", true);
        Assert.True(Until(() => Life < 1));
        // With the Stalactite flag already set, the first contact costs only 0.15 instead of 0.25,
        // so the damage depends on the boss's state.
        Assert.Equal(0.85f, Life, 3);
    }

    [Fact]
    public void TenHitsFromAboveEndTheFight()
    {
        Play("level_boss", "none 250");
        Fight.bossBegin = false;
        var bar = GameObject.FindWithTag("ElgarHPbar").GetComponent<Image>();
        var player = Player.GetComponent<Rigidbody2D>();
        void DropOnTop()
        {
            player.velocity = new Vector2(0, -1);
            // Places the player 0.3 above the vulnerable trigger while moving down, so the next
            // frames register a stomp.
            Player.transform.position = GameObject.Find("elgar/VulnerableTrigger").transform.position + new Vector3(0, 0.3f);
        }

        DropOnTop();
        Assert.True(Until(() => bar.fillAmount < 1, 10));
        // Each stomp takes 0.1 off the bar (1 → 0.9) and throws the player upward.
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Assert.True(player.velocity.y > 0);
        Assert.Contains("♪ SFXBossDamaged", Log.ToString());
        Assert.Equal(Color.red, Elgar.GetComponent<SpriteRenderer>().color);
        Assert.True(Until(() => Player.transform.position.y < -3.9f && player.velocity.y == 0));
        // Landing and then jumping do not change the bar. Within 120 frames a second hit must
        // bring it below 0.85.
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Host.Command("space");
        Host.Command("none 10");
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Assert.True(Until(() => bar.fillAmount < 0.85f, 120));

        // Hits 3 to 10 come 95 frames apart, and bossBegin is set only before the tenth. Ten hits
        // of 0.1 empty the bar: 1 − 10 × 0.1 = 0.
        for (int hit = 3; hit <= 10; hit++)
        {
            Host.Command("none 95");
            Fight.bossBegin = hit == 10;
            DropOnTop();
        }
        Host.Command("none 130");
        Assert.Equal(0, bar.fillAmount);
        // After the last hit, the player is at (-8.5, -4) and the boss at x 12. The boss music has
        // stopped, the kill and ending music play, and the bar is hidden.
        Assert.Equal(new Vector2(-8.5f, -4), (Vector2)Player.transform.position);
        Assert.Equal(12, Elgar.transform.position.x);
        Assert.False(Fight.bossBegin);
        Assert.True(Boss.GetBool("Stoped"));
        Assert.False(Playing("MusicBoss"));
        Assert.True(Playing("MusicBossKill"));
        Assert.True(Playing("MusicEnding"));
        Assert.Equal(0, BarAlpha);
        Host.Command("none 200");
        Assert.Contains("♪ MusicEnding", Log.ToString());
        Assert.NotNull(GameObject.FindWithTag("PostBossFight"));
    }

    [Fact]
    public void GameOverReloadsTheBossLevelWithTheFightStarted()
    {
        Play("level_boss", "none 250");
        // Life is 0.75 after the first contact, so 0.75 more damage brings it to 0 and ends the
        // game.
        PlayerState.Instance.Damage(0.75f);
        Assert.True(Until(() => Log.ToString().Contains("♪ SFXGameOver")));
        // Only a scene load printed after the game-over sound counts, so an earlier load line
        // cannot satisfy this check.
        Assert.True(Until(() => Log.ToString().LastIndexOf("scene: level_boss") > Log.ToString().IndexOf("♪ SFXGameOver"), 200));
        Host.Command("none");
        Assert.True(Fight.bossBegin);
        Assert.Equal(1, Life);
        Assert.Equal(1, Time.timeScale);
    }
}
