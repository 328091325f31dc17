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

    /// <summary>Starts the game as the start program does: scene 0, then frames until the menu (scene 1) is up.</summary>
    protected static void Boot()
    {
        EngineHost.LoadScene(0);
        for (int i = 0; i < 300 && Application.loadedLevel != 1; i++) EngineHost.Step();
        Frames(5);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Step();
    }
}
