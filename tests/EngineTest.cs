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

    protected static int Count(string name) => Engine.Objects.Count(g => g.name == name);
}
