using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh session of the host with no saved settings; `log` holds what it printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly Session game = new Session();
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        // Beside the test build, not in the shared temp folder: test runs of other checkouts at the
        // same time keep their own settings.
        EngineHost.PlayerPrefsPath = Path.Combine(AppContext.BaseDirectory, "game-tests.prefs");
        File.Delete(EngineHost.PlayerPrefsPath);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
