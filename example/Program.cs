// The console host: loads a scene and runs frames on commands read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// With no argument the run starts at the main menu; a name that Scenes.Register never added makes
// the scene-list lookup in Engine.Load throw.
Host.Start(args.Length > 0 ? args[0] : "main_menu");
string line;
// Reading stops when a script calls Application.Quit, when input ends, or on a line that is just
// quit, with or without surrounding spaces.
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Host.Command(line);

public static class Host
{
    /// <summary>The current scene's UI buttons by name: what a click and a pointer-enter run.</summary>
    public static readonly Dictionary<string, (Action click, Action hover)> Buttons = new();

    /// <summary>
    /// Key words that a command may join with +, as in left+space.
    /// </summary>
    static readonly Dictionary<string, KeyCode> KeyNames = new()
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["space"] = KeyCode.Space, ["escape"] = KeyCode.Escape,
    };

    /// <summary>
    /// Every active object carrying one of these tags gets a "shown NAME" line from Show.
    /// </summary>
    static readonly string[] ShownTags =
    {
        "DialogIntroITH", "Barrier", "Mana", "BigMana", "Puzzle1", "Puzzle2", "Puzzle3", "Babosa", "SkipText", "PreBossIntro", "PostBossFight",
    };

    public static void Start(string scene)
    {
        // Reset empties the scene list, so Register has to come after it and Load after both.
        Engine.Reset();
        Scenes.Register();
        Engine.Load(scene);
    }

    /// <summary>Runs one typed command: KEYS [N], click NAME, hover NAME or show; # starts a comment.</summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        if (words[0] == "show") { Show(); return; }
        if (words[0] == "click" || words[0] == "hover")
        {
            // A missing name prints "no button" with nothing after it, and no frame runs.
            if (!Buttons.TryGetValue(words.ElementAtOrDefault(1) ?? "", out var button)) { Engine.Output.WriteLine("no button " + words.ElementAtOrDefault(1)); return; }
            // The action runs inside one frame, ahead of Update. A button without a hover action
            // still advances that frame.
            Engine.Frame(words[0] == "click" ? button.click : button.hover);
            return;
        }
        var names = words[0].Split('+');
        // "none" holds no keys, so "none 10" releases everything and waits ten frames. Any other
        // unknown word rejects the whole line, and no frame runs.
        if (names.Any(n => n != "none" && !KeyNames.ContainsKey(n))) { Engine.Output.WriteLine("unknown command: " + line); return; }
        Engine.Press(names.Where(KeyNames.ContainsKey).Select(n => KeyNames[n]));
        // The keys are set once and then held for N frames, or one frame by default. A script that
        // quits ends the loop early, and a count that is not a number makes int.Parse throw.
        for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
    }

    /// <summary>Prints what a player would see now, one short line a thing.</summary>
    public static void Show()
    {
        var output = Engine.Output;
        output.WriteLine($"scene {Engine.SceneName}, time {Time.time:0.00}");
        // The player line needs both an object tagged Player and a PlayerState instance.
        if (GameObject.FindWithTag("Player") is GameObject player && PlayerState.Instance)
            output.WriteLine($"player at {player.transform.position}, life {PlayerState.Instance.life:0.##}, mana {PlayerState.Instance.mana}");
        if (GameObject.FindWithTag("Elgar") is GameObject elgar)
        {
            var flags = elgar.GetComponent<Animator>();
            // Only the flags that are set are listed, for example "Stoped, Bouncing".
            output.WriteLine($"boss at {elgar.transform.position}, fight {elgar.GetComponent<CharacterElgar>().bossBegin}, " +
                string.Join(", ", new[] { "Stoped", "Bouncing", "Stalactite" }.Where(flags.GetBool)));
        }
        foreach (var go in Engine.Objects)
        {
            // One object can print up to three lines: an Image as a fill bar, a Text as a counter,
            // and a listed tag as shown.
            if (go.GetComponent<Image>() is Image bar) output.WriteLine($"bar {go.name}: {bar.fillAmount:0.##}");
            if (go.GetComponent<Text>() is Text counter) output.WriteLine($"counter {go.name}: {counter.text}");
            if (ShownTags.Contains(go.tag)) output.WriteLine($"shown {go.name}");
        }
    }
}
