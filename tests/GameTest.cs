using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in afresh, with the start program's scene table and an empty save folder.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        EngineHost.Reset();
        Scenes.Register();
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Step();
    }
}
