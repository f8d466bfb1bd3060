using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes as a player would.
static class Play
{
    public static void Open(int scene, float seconds = 0.5f)
    {
        Host.Reset();
        Settings.replayOn = true;
        Scenes.Register();
        Host.Load(scene);
        Host.Run(seconds);
    }

    public static void Press(string key)
    {
        Host.SetKey(key, true);
        Host.Frame();
        Host.SetKey(key, false);
    }

    public static T Find<T>(string name) where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    public static string Text(string name) => Find<Text>(name)?.text;

    // Runs frames until the condition holds, for at most ten seconds of real time.
    public static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < 10)
            Host.Frame();
        Assert.True(condition());
    }

    // Starts the hand turning towards the ceiling and runs until it has crashed.
    public static void Crash()
    {
        Host.SetAxis("Vertical", 1);
        Press("space");
        Until(() => Text("restart") == "- hit space to restart -");
        Host.SetAxis("Vertical", 0);
    }

    // Restarts after a crash and flies straight to the goal.
    public static void RestartAndWin()
    {
        Press("space");
        Host.Run(0.5f);
        Press("space");
        Until(Won);
    }

    public static bool Won() => UnityEngine.Object.FindObjectOfType<GameManager>().victory.Contains(Text("line"));
}
