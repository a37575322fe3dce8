using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine (no objects, scenes or timers, virtual time at 0), saved data in a new temporary
/// folder, and a fixed random seed, so each test runs the game as a new player from the same start.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("UNITY_QUIET", "1");
        // The game reads the data folder into these once per run; each test has its own folder.
        SlotNetwork.FilePath.versioncontrolpath = SlotNetwork.FilePath.persistentpath = dataPath + "/";
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(1);
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
