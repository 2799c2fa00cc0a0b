using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game from "Loader" as the start does, on a data folder of its own, and ends with no script error.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "baubles-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Host.Output = null;
        IABAndroid.ClearPaidForTest();
        AdMobAndroid.density = 1;
        Restart();
    }

    protected void Restart(int width = 1024, int height = 768)
    {
        Player.Start(data, width, height);
        Player.Wait(2);
    }

    /// <summary>Runs the start's commands.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Player.Run(c), c);
    }

    protected static GameObject Page => GameGUI.instance.AktywnyPage;
    protected static bool Printed(string text) => Host.Lines.Any(l => l.Contains(text));

    /// <summary>A private field of a script.</summary>
    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    public void Dispose()
    {
        string[] errors = Host.Lines.Where(l => l.StartsWith("Error:")).ToArray();
        Host.Reset(data);
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Assert.Empty(errors);
    }
}
