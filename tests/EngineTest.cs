using System.IO;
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
}
