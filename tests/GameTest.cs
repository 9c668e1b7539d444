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
        // Beside the test build, not in the shared temp folder: test runs of other checkouts at the
        // same time keep their own settings.
        EngineHost.PlayerPrefsPath = Path.Combine(System.AppContext.BaseDirectory, "game-tests.prefs");
        File.Delete(EngineHost.PlayerPrefsPath);
    }
}
