using System;
using System.IO;
using UnityEngine;

// The engine stand-in is one static world, so the tests that boot it run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the Player boots it (UnityEngine.ViewFile.Boot: the Assets folder beside
/// Game.sln, a fresh temporary persistent folder, the first scene of Assets/Views.txt) and runs
/// its frames.
/// </summary>
public static class GameBoot
{
    public static string DataFolder { get; private set; }

    public static void Start()
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "ymgame-test-" + Guid.NewGuid().ToString("N"));
        ViewFile.Boot(ViewFile.FindAssets(), DataFolder, typeof(YMManagerOfManager).Assembly);
    }

    /// <summary>
    /// Runs frames (about 30 a second) until Condition holds or Seconds have passed; false on
    /// timeout.
    /// </summary>
    public static bool RunUntil(Func<bool> Condition, float Seconds)
    {
        return ViewFile.RunUntil(Condition, Seconds);
    }
}
