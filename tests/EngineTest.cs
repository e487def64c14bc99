using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, with what the engine prints kept in Log.</summary>
public abstract class EngineTest
{
    protected readonly StringWriter Log = new();

    protected EngineTest()
    {
        Engine.Reset();
        Engine.Output = Log;
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>Starts the host on a scene, then types the commands.</summary>
    protected static void Play(string scene, params string[] commands)
    {
        Host.Start(scene);
        foreach (var command in commands) Host.Command(command);
    }

    /// <summary>Types `none` frame by frame until the condition holds, at most max frames; says whether it did.</summary>
    protected static bool Until(Func<bool> done, int max = 2000)
    {
        for (int i = 0; i < max && !done(); i++) Host.Command("none");
        return done();
    }

    protected static int Count(string name) => Engine.Objects.Count(g => g.name == name);
}
