// The host's scene builders: just the objects the scripts look up or act on, with blank
// placeholders for art. Serialized fields are set as Unity's serializer sets them (Engine.Set).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Scenes are added in this order, so main_menu has build index 0 and level_boss has 5.
        // Each builder is wrapped so that it empties Host.Buttons first, which stops button names
        // from the previous scene from resolving.
        foreach (var (name, build) in new (string, Action)[]
        {
            ("main_menu", MainMenu), ("controls", Controls), ("credits", Credits), ("intro_movie", IntroMovie),
            ("level_01", Level01), ("level_boss", LevelBoss),
        })
            Engine.AddScene(name, () => { Host.Buttons.Clear(); build(); });
    }

    /// <summary>
    /// The parent is attached before the position is written. A null parent leaves the object at
    /// the root.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Every Ground box is on this layer. The player's ground mask is 1 &lt;&lt; 8 = 256, so only
    /// these boxes count as footing for its feet.
    /// </summary>
    const int GroundLayer = 8;

    /// <summary>
    /// Boxes are centred on their object. For example, ground at y -6 with height 10 reaches from
    /// -11 to -1, which is the ground top that the level notes give.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width = 1, float height = 1, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static BoxCollider2D Ground(string name, float x, float y, float width, float height, GameObject parent = null)
    {
        var go = Make(name, x: x, y: y, parent: parent);
        go.layer = GroundLayer;
        return Box(go, width, height);
    }

    /// <summary>
    /// Each sound gets a fresh clip. The stub's clip lasts 1 s unless a caller lengthens it, as
    /// LevelBoss does.
    /// </summary>
    static AudioSource Sound(string name, string tag = "Untagged") => Make(name, tag).AddComponent<AudioSource>().Set("clip", new AudioClip());

    /// <summary>
    /// Registering a name again replaces its actions, so the last button built under a name wins.
    /// The Button component itself holds no actions.
    /// </summary>
    static Button Button(string name, Action click, Action hover = null)
    {
        Host.Buttons[name] = (click, hover);
        return Make(name).AddComponent<Button>();
    }

    /// <summary>
    /// All three menu scenes build this fade object with a blank texture.
    /// </summary>
    static void Fade() => Make("fade").AddComponent<fading>().fadeOutTexture = new Texture2D();

    static void MainMenu()
    {
        // This one hover-sound object serves the pointer-enter of the first three buttons.
        var hover = Make("sfx_hover", "SfxHover").AddComponent<SFX_playthis>();
        hover.audio_sfx = hover.gameObject.AddComponent<AudioSource>().Set("clip", new AudioClip());
        var menu = Make("menu").AddComponent<main_menu>();
        menu.boton_play = Button("play", menu.PlayGame, hover.playSFX);
        menu.boton_controls = Button("controls", menu.OpControls, hover.playSFX);
        menu.boton_credits = Button("credits", menu.OpCredits, hover.playSFX);
        // The exit button reaches the persistent click sounds: a pointer-enter and a click sound.
        menu.boton_exit = Button("exit", () => { UnityEngine.Object.FindObjectOfType<sfx_click>().Onclick(); menu.OpQuit(); },
            () => UnityEngine.Object.FindObjectOfType<sfx_click>().Onhover());
        // The music object is tagged MainMenuTheme and carries menu_music alongside its source.
        Sound("menu_music", "MainMenuTheme").gameObject.AddComponent<menu_music>();
        var push = Sound("sfx_push", "SfxPush");
        // The sound source and the click clip are written through Set, which finds a field by name
        // whether it is public or private. The exit button looks up this sfx_click when it is
        // clicked.
        push.gameObject.AddComponent<sfx_click>().Set("audio_sfx", push).Set("click", new AudioClip());
        var back = Sound("sfx_back", "SfxPushBack");
        back.gameObject.AddComponent<sfx_script>().audio_sfx = back;
        Fade();
    }

    static void Controls()
    {
        var script = Make("controls").AddComponent<controls>();
        script.boton_back_controls = Button("back", script.ReturnMenu);
        Fade();
    }

    static void Credits()
    {
        var script = Make("credits").AddComponent<credits>();
        script.boton_back_credits = Button("back", script.ReturnMenu);
        Fade();
    }

    static void IntroMovie()
    {
        var screen = Make("movie");
        screen.AddComponent<RawImage>();
        screen.AddComponent<AudioSource>();
        // The stub movie lasts 4 s of real time, which is 240 frames of 1/60 s; after that its
        // isPlaying turns false by itself. The audio clip has the same length.
        screen.AddComponent<introMovie>().movie = new MovieTexture { duration = 4, audioClip = new AudioClip { length = 4 } };
        // This is a bare object tagged SkipText, so Show reports it while it is active.
        Make("skip", "SkipText");
    }

    /// <summary>The player, its state, UI and sounds, and the camera following target (the player when null).</summary>
    static Player Player(float x, bool inBossStage, GameObject target = null)
    {
        // The player starts at y -0.5, so its box, 1 high, rests on the ground top at -1.
        var go = Make("player", "Player", x, -0.5f);
        var player = go.AddComponent<Player>();
        go.AddComponent<RenderEffects>();
        go.AddComponent<Rigidbody2D>().gravityScale = 2;
        Box(go);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<SpriteRenderer>();
        // The two feet sit 0.4 either side of the start x and 0.05 below the box's bottom. With
        // groundRadius 0.3, each foot reaches down to -1.35, which overlaps the ground top at -1.
        var feet = new[] { Make("foot", x: x - 0.4f, y: -1.05f, parent: go).transform, Make("foot", x: x + 0.4f, y: -1.05f, parent: go).transform };
        // Private tuning fields are set by reflection, as scene data would set them. The mask is
        // the single bit of GroundLayer.
        player.Set("groundPoints", feet).Set("whatIsGround", (LayerMask)(1 << GroundLayer)).Set("groundRadius", 0.3f)
            .Set("movementSpeed", 5f).Set("jumpForce", 700f).Set("timeInvulnerableAfterHit", 1f);
        player.inBossStage = inBossStage;
        // The mana count goes to a separate Text, which Show lists as a counter line.
        player.countManaText = Make("mana").AddComponent<Text>();
        Make("state", "PlayerState").AddComponent<PlayerState>();

        // The UI and sound objects below are there to be found by their tags. Each sound object is
        // named after its tag.
        Make("life", "IthHpBar").AddComponent<Image>();
        Make("stars counter", "IthStars", -8, 8);
        // The particle system sits on a child of the object tagged PauseSound, not on that object
        // itself.
        Make("particles", parent: Make("pause sound", "PauseSound")).AddComponent<ParticleSystem>();
        foreach (var tag in new[] { "SFXPlayerDamaged", "SFXGameOver", "SoundLanding", "ManaItems", "BigManaItems", "EggItems" })
            Sound(tag, tag);
        Make("water effect", "WaterEffect").AddComponent<ParticleSystem>();

        var camera = Make("camera", "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The follow bounds, x -5 to 70 and y 0 to 10, cover the length of level_01. With no
        // target the camera follows this player; level_01 passes in the egg instead.
        camera.AddComponent<CameraFollow>().Set("xMin", -5f).Set("xMax", 70f).Set("yMin", 0f).Set("yMax", 10f).targetToFollow = target ?? go;
        camera.AddComponent<CameraEffects>();
        return player;
    }

    static void LevelHandler()
    {
        var handler = Make("level handler").AddComponent<LevelHandler>();
        // The fade lasts 1 s, and the overlay is a GUITexture on a child of the handler.
        handler.fadeTime = 1;
        handler.overlay = Make("overlay", parent: handler.gameObject).AddComponent<GUITexture>();
    }

    static void Pickup<T>(string name, string tag, float x, float y = -0.5f) where T : Component, new()
    {
        // Pickups default to y -0.5, where a trigger 1 high rests on the ground top at -1.
        var go = Make(name, tag, x, y);
        go.AddComponent<T>();
        Box(go, trigger: true);
        go.AddComponent<AudioSource>();
    }

    /// <summary>
    /// One line from x -10 to 70, ground top at y -1: start point -2, egg 1, stars 3 and 4, big star 5,
    /// puzzle piece 1 at 7, slugs 12 and 16 between stop zones 10 and 18, jumper 21, piece 2 at 24,
    /// the one-way platform at 27 (top 2.25) with piece 3 on it, camera floor trigger 29, barrier 31,
    /// water gap 32 to 35, moving platform 40 to 46 (top 1.25), boss entry 60.
    /// </summary>
    static void Level01()
    {
        // The egg starts at y 3 with a solid box and a Rigidbody2D at default gravity, and the
        // camera follows it instead of the player.
        var egg = Make("egg", x: 1, y: 3);
        egg.AddComponent<introIth>();
        egg.AddComponent<Animator>();
        egg.AddComponent<Rigidbody2D>();
        Box(egg);
        // The player starts at x -4, two units left of StartPoint.
        Player(-4, false, egg);
        Make("dialog", "DialogIntroITH");
        Make("StartPoint", x: -2, y: -0.5f);
        // The first ground, centred at 11 and 42 wide, spans -10 to 32. The second, centred at
        // 52.5 and 35 wide, spans 35 to 70. The water sits in the gap between them, from 32 to 35.
        Ground("ground", 11, -6, 42, 10);
        Ground("ground", 52.5f, -6, 35, 10);
        // The water is a 3 by 2 trigger centred at (33.5, -6), covering x 32 to 35 and y -7 to -5,
        // so it lies inside the gap and below the ground top.
        var water = Make("water", "Water", 33.5f, -6);
        Box(water, 3, 2, true);
        water.AddComponent<AudioSource>();

        Pickup<AnimateObject>("star", "Mana", 3);
        Pickup<AnimateObject>("star", "Mana", 4);
        Pickup<AnimateObject>("big star", "BigMana", 5);
        Make("puzzle counter", "UIPuzzle", 8, 8);
        // Each puzzle piece gets a pickup, a UI slot and a third object, all tagged with the piece
        // number. Piece 3, centred at y 3, sits above the one-way platform, whose top is at 2.25.
        foreach (var (n, x, y) in new[] { (1, 7f, -0.5f), (2, 24f, -0.5f), (3, 27f, 3f) })
        {
            Pickup<AnimatePuzzle>("puzzle" + n, "Puzzle" + n, x, y);
            Make("puzzle slot" + n, "UIpuzzle" + n);
            Make("puzzle" + n + "b", "Puzzle" + n + "b");
        }
        // The barrier is solid, not a trigger. It is 8 high and centred at y 3, so it spans -1 to
        // 7.
        Box(Make("barrier", "Barrier", 31, 3), 1, 8);

        // The stop zones are 1 by 1 triggers at the slugs' height, at x 10 and 18 on either side
        // of the slugs' walk.
        Box(Make("stop zone 1", "StopZone1", 10, -0.5f), 1, 1, true);
        Box(Make("stop zone 2", "StopZone2", 18, -0.5f), 1, 1, true);
        foreach (var (name, x, left) in new[] { ("slug1", 12f, false), ("slug2", 16f, true) })
        {
            var slug = Make(name, x: x, y: -0.5f);
            // slug2 starts moving left. Gravity is off for both slugs, so they keep y -0.5.
            slug.AddComponent<enemy>().Set("monsterSpeed", 1f).Set("startToLeft", left);
            slug.AddComponent<Rigidbody2D>().gravityScale = 0;
            slug.AddComponent<Animator>();
            slug.AddComponent<SpriteRenderer>();
            slug.AddComponent<AudioSource>();
            // The trigger tagged Babosa is a child body, not the slug's own object.
            Box(Make(name + " body", "Babosa", x, -0.5f, slug), 1, 1, true);
        }

        var jumper = Make("jumper", x: 21, y: -0.5f);
        // The jumper is a 1 by 1 trigger on the ground at x 21, and its force field is set by
        // reflection.
        jumper.AddComponent<Jumper>().Set("fuerzaY", 20f);
        Box(jumper, 1, 1, true);
        jumper.AddComponent<AudioSource>();
        jumper.AddComponent<Animation>();

        // The platform's solid top spans y 1.75 to 2.25. The trigger, 3.25 high and centred at
        // 0.625, fills the space from the ground top at -1 up to 2.25. It is handed to the script
        // as platformTrigger, beside the solid platformCollider.
        var oneWay = Make("one-way platform", x: 27, y: 0.625f);
        var below = Box(oneWay, 3, 3.25f, true);
        oneWay.AddComponent<CollisionTrigger>().Set("platformCollider", Ground("platform", 27, 2, 3, 0.5f, oneWay)).Set("platformTrigger", below);

        var moving = Make("moving platform", x: 40, y: 1);
        // The plank is a 2 by 0.5 ground box centred at y 1, so its top is at 1.25. It is passed
        // as childTransform, with transformB at x 46 and the start at 40.
        var plank = Ground("plank", 40, 1, 2, 0.5f, moving).gameObject;
        // The ride trigger is 1 high at y 1.7, so it covers 1.2 to 2.2, just above the plank's
        // top, and it is parented to the plank.
        Box(Make("ride", "MovingPlatform", 40, 1.7f, plank), 2, 1, true);
        moving.AddComponent<PlatformMovement>().Set("speed", 2f).Set("childTransform", plank.transform)
            .Set("transformB", Make("end", x: 46, y: 1, parent: moving).transform);

        // The camera floor trigger is 6 high at x 29, spanning y -2 to 4, with CameraSub's posy
        // set to 2.
        Box(Make("camera floor", x: 29, y: 1), 1, 6, true).gameObject.AddComponent<CameraSub>().Set("posy", 2f);
        var entry = Make("boss entry", "Enterboss", 60, 0);
        // The boss entry trigger spans y -2 to 2 at x 60, ten units short of the level's right end
        // at 70.
        Box(entry, 1, 4, true);
        entry.AddComponent<AudioSource>();
        LevelHandler();
    }

    static Animator Events(GameObject go, params (float, string)[] events)
    {
        // Events fire in list order, and Animator.Advance stops at the first one that is not yet
        // due, so times have to be given in rising order. A method that none of the object's
        // scripts has is skipped.
        var animator = go.AddComponent<Animator>();
        animator.events.AddRange(events);
        return animator;
    }

    /// <summary>
    /// The arena: ground top at y -4.5 from x -13 to 23, the cave's ceiling at 14.5, walls at -12.5 and 22.5, stop zones at -11.5 and 21.5,
    /// the player at -6, Elgar (3 by 3) at 12 with its front on its left, the five stalactites waiting at height 12.5.
    /// </summary>
    static void LevelBoss()
    {
        // The player is moved to y -4 after it is built, so its box, 1 high, rests on this arena's
        // ground top at -4.5 (ground centre -9.5, height 10).
        Player(-6, true).transform.position = new Vector3(-6, -4);
        Ground("ground", 5, -9.5f, 36, 10);
        // The ceiling box is centred at 19.5 and 10 high, so its bottom is at 14.5.
        Box(Make("ceiling", x: 5, y: 19.5f), 36, 10);
        foreach (var x in new[] { -12.5f, 22.5f })
        {
            var wall = Make("wall", x: x, y: 10);
            // Each wall spans y -5 to 25. Its solid box, 1 wide, sits inside a trigger 1.4 wide
            // that reaches 0.2 past each face.
            Box(wall, 1, 30);
            Box(wall, 1.4f, 30, true);
            wall.AddComponent<bossWalls>();
            wall.AddComponent<AudioSource>();
        }
        foreach (var (name, x) in new[] { ("StopZone1", -11.5f), ("StopZone2", 21.5f) })
        {
            // Each stop zone's tag is its name. The triggers are 6 high and span y -5 to 1.
            var zone = Make(name, name, x, -2);
            Box(zone, 1, 6, true);
            zone.AddComponent<AudioSource>();
        }

        // Elgar's 3 by 3 box is centred at (12, -3), so it spans x 10.5 to 13.5 and its bottom
        // rests on the ground top at -4.5.
        var elgar = Make("elgar", "Elgar", 12, -3);
        var boss = elgar.AddComponent<CharacterElgar>();
        boss.bouncingMaterial = new PhysicsMaterial2D();
        boss.stopBouncingMaterial = new PhysicsMaterial2D();
        elgar.AddComponent<Rigidbody2D>().gravityScale = 2.25f;
        elgar.AddComponent<Animator>();
        Box(elgar, 3, 3);
        // The circle has the same 1.5 half-width as the box and starts disabled.
        var circle = elgar.AddComponent<CircleCollider2D>();
        circle.radius = 1.5f;
        circle.enabled = false;
        elgar.AddComponent<AudioSource>();
        elgar.AddComponent<SpriteRenderer>();
        // The vulnerable trigger spans y -1.5 to -1, a thin strip lying on Elgar's top at -1.5.
        var top = Make("VulnerableTrigger", x: 12, y: -1.25f, parent: elgar);
        Box(top, 2.5f, 0.5f, true);
        top.AddComponent<ElgarVulnerableTrigger>();
        top.AddComponent<RenderEffects>();
        // The front collider is centred at 10.5, on Elgar's left face, and is 0.6 wide. The bounce
        // collider below it is 0.1 wider than the body on each side.
        Box(Make("FrontCollider", "Enemy", 10.5f, -3, elgar), 0.6f, 2.5f, true);
        Box(Make("BounceCollider", "Enemy", 12, -3, elgar), 3.2f, 3.2f, true);
        // InitialPoint marks the boss's starting position, under a separate root object.
        Make("InitialPoint", x: 12, y: -3, parent: Make("ElgarColliders"));

        foreach (var (n, x) in new[] { (1, -7f), (2, -1.5f), (3, 4.5f), (4, 11f), (5, 17.5f) })
        {
            // The stalactites hang at y 12.5, below the ceiling at 14.5, with gravity off. Each
            // tag carries its stalactite's number.
            var stalactite = Make("stalactite" + n, "Escalactita" + n, x, 12.5f);
            stalactite.AddComponent<Rigidbody2D>().gravityScale = 0;
            Box(stalactite, 1, 2, true);
            stalactite.AddComponent<AudioSource>();
            stalactite.AddComponent<ResetScalactitas>();
        }

        // A 100 s clip keeps each of these sources' isPlaying true for 100 s of real time, which
        // is 6000 frames, instead of the stub's 1 s default.
        foreach (var tag in new[] { "SoundElgarShout", "SFXBossDamaged", "MusicBoss", "MusicBossKill", "MusicEnding", "MusicPreBoss" })
            Sound(tag, tag).clip.length = 100;
        // This music starts during the build, so its sound line prints before "scene: level_boss",
        // which Engine.Load writes after the builder returns.
        GameObject.FindWithTag("MusicPreBoss").GetComponent<AudioSource>().Play();
        Make("pre-boss intro", "PreBossIntro");
        var canvas = Make("boss canvas", "ElgarCanvas");
        canvas.AddComponent<CanvasGroup>();
        Make("boss bar", "ElgarHPbar", parent: canvas).AddComponent<Image>();
        Make("game over", "GameOver");
        LevelHandler();

        var ending = Make("post-boss dialog", "PostBossFight");
        ending.AddComponent<GameOverWin>();
        // The ending's animator calls these methods on the object's scripts at 1, 3 and 5 s of its
        // clock. That clock counts only frames in which the object is active and the animator is
        // running.
        Events(ending, (1, "PlayEndingMusic"), (3, "StartEndingDialog"), (5, "ShowGameOver"));
        var intro = Make("boss intro");
        // With skipIntro false, the intro is kept. StartFight fires at 4 s, about 240 frames at
        // timeScale 1.
        intro.AddComponent<StartBoss>().Set("skipIntro", false);
        Events(intro, (4, "StartFight"));
    }
}
