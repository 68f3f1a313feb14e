using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new scene of the host example, with its PlayerPrefs in a file of its own.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly Host Host;
    protected Scene S => Host.Scene;

    protected GameTest()
    {
        // PlayerPrefs.Path, Console.Out and Bullet.Points are process-wide, hence the assembly's
        // disabled parallelism and the reset before each test.
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "beasties-tests-prefs.txt");
        PlayerPrefs.DeleteAll();
        PP.Health = 100;
        PP.Heart = 4;
        PP.Money = 100;
        PP.CryTime = 0;
        Bullet.Points.Clear();
        Console.SetOut(Output);
        Host = new Host(Output);
        // Lets the new scene run its first frames before a test acts.
        Play("wait 0.1");
    }

    public void Dispose() => Engine.Clear();

    protected void Play(params string[] commands)
    {
        foreach (var c in commands) Host.Run(c);
    }

    // A touch that begins and ends at one screen point.
    protected void Tap(int x, int y) => Play($"touch {x} {y}", $"lift {x} {y}");
}
