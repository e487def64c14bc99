// The host's scene builders: just the objects the scripts look up or act on, with blank
// placeholders for art. Serialized fields are set as Unity's serializer sets them (Engine.Set).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        foreach (var (name, build) in new (string, Action)[]
        {
            ("main_menu", MainMenu), ("controls", Controls), ("credits", Credits), ("intro_movie", IntroMovie),
            ("level_01", () => { }), ("level_boss", () => { }),
        })
            Engine.AddScene(name, () => { Host.Buttons.Clear(); build(); });
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static AudioSource Sound(string name, string tag = "Untagged") => Make(name, tag).AddComponent<AudioSource>().Set("clip", new AudioClip());

    static Button Button(string name, Action click, Action hover = null)
    {
        Host.Buttons[name] = (click, hover);
        return Make(name).AddComponent<Button>();
    }

    static void Fade() => Make("fade").AddComponent<fading>().fadeOutTexture = new Texture2D();

    static void MainMenu()
    {
        var hover = Make("sfx_hover", "SfxHover").AddComponent<SFX_playthis>();
        hover.audio_sfx = hover.gameObject.AddComponent<AudioSource>().Set("clip", new AudioClip());
        var menu = Make("menu").AddComponent<main_menu>();
        menu.boton_play = Button("play", menu.PlayGame, hover.playSFX);
        menu.boton_controls = Button("controls", menu.OpControls, hover.playSFX);
        menu.boton_credits = Button("credits", menu.OpCredits, hover.playSFX);
        // The exit button reaches the persistent click sounds: a pointer-enter and a click sound.
        menu.boton_exit = Button("exit", () => { UnityEngine.Object.FindObjectOfType<sfx_click>().Onclick(); menu.OpQuit(); },
            () => UnityEngine.Object.FindObjectOfType<sfx_click>().Onhover());
        Sound("menu_music", "MainMenuTheme").gameObject.AddComponent<menu_music>();
        var push = Sound("sfx_push", "SfxPush");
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
        screen.AddComponent<introMovie>().movie = new MovieTexture { duration = 4, audioClip = new AudioClip { length = 4 } };
        Make("skip", "SkipText");
    }
}
