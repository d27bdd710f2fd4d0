using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the program for each test: its own player data, the scene built anew.
/// </summary>
public static class TestScene
{
    public static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
        PlayerPrefs.Reload();
        Random.InitState(1);
        Scene.Build();
        Engine.Frame();
    }

    /// <summary>
    /// A new start of the program on the same player data.
    /// </summary>
    public static void Restart()
    {
        PlayerPrefs.Reload();
        Scene.Build();
        Engine.Frame();
    }
}
