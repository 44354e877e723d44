// Test helpers: one engine for the whole run, so tests run one after another.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static Play()
    {
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "playerprefs-tests"));
    }

    /// <summary>Starts the host in that scene, with a seed, as a player starting the game.</summary>
    public static void Scene(string name, int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Host.Start(name);
    }

    /// <summary>A small world with nothing loaded, for a script on objects built as the scenes build them.</summary>
    public static void Empty(int seed = 1)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
    }
}
