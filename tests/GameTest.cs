using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh session of the host with no saved settings.
/// </summary>
public abstract class GameTest
{
    protected readonly Session game = new Session();

    protected GameTest()
    {
        EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "game-tests.prefs");
        File.Delete(EngineHost.PlayerPrefsPath);
    }
}
