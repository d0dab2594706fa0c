using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example in a fresh data folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Program.Start(DataPath);
    }

    /// <summary>Starts the game again on the same data, as a second run on the device.</summary>
    protected void Restart()
    {
        Program.Start(DataPath);
    }

    protected static void Do(params string[] steps)
    {
        foreach (string step in steps)
            Program.Do(step);
    }

    protected static List<string> Screen() { return Program.Screen(); }

    /// <summary>How much the player has of an item: gold, silver or another item. The start grants
    /// the weekday's daily reward, so tests count from what it left.</summary>
    protected static int Owned(int itemId)
    {
        PlayerManager p = Managers.Player;
        return itemId == PlayerManager.goldId ? p.money : itemId == PlayerManager.silverId ? p.silver : p.GetOtherItem(itemId).num;
    }

    /// <summary>The first T in the scene, shown or not.</summary>
    protected static T Find<T>()
    {
        foreach (GameObject go in Host.SceneObjects())
            foreach (T c in go.GetComponents<T>())
                return c;
        return default(T);
    }

    protected static void AssertShows(string line)
    {
        Assert.Contains(line, Screen());
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        Host.Reset(DataPath);
        Directory.Delete(DataPath, true);
    }
}
