using System.IO;
using UnityEngine;

/// <summary>
/// Starts the scenes of example/MainScene.cs on empty storage, as on a fresh install.
/// </summary>
public static class TestScene
{
    /// <summary>Fresh engine state and storage, scenes and assets registered, nothing loaded.</summary>
    public static void Fresh()
    {
        // One folder per process, so test runs side by side keep their own storage.
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + System.Environment.ProcessId);
        Host.Reset();
        MainScene.Register();
    }

    /// <summary>Fresh state, then the Main scene loaded and one frame run (LaunchState).</summary>
    public static void Launch()
    {
        Fresh();
        Load();
    }

    /// <summary>Loads Main again and runs its first frame.</summary>
    public static void Load()
    {
        Host.LoadScene("Main");
        Host.Step();
    }

    /// <summary>Presses Go on the launch screen and waits out the loading: the run's character.</summary>
    public static Transform Go()
    {
        Object.FindObjectOfType<CanvasUI>().OnGoButtonPressed();
        Host.Run(1.3f);
        return Object.FindObjectOfType<PlayerControl>().transform;
    }

    /// <summary>The app closed and opened again on the same storage, back at Main.</summary>
    public static void Restart()
    {
        Host.Restart();
        Load();
    }
}
