using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh world of the stand-in engine with the player's scenes and empty PlayerPrefs in a
// temporary file, and reads what the game prints.
public abstract class GameTest : IDisposable
{
    private readonly TextWriter mConsole = Console.Out;
    private readonly StringWriter mLog = new StringWriter();
    private readonly string mPrefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", mPrefs);
        Screen.SetResolution(640, 1136, false);
        Engine.NewWorld();
        Scenes.Register(AdServer.Start());
        Console.SetOut(mLog);
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        File.Delete(mPrefs);
    }

    protected string Log { get { return mLog.ToString(); } }

    protected static string[] LoadedScenes()
    {
        return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
    }

    // Frames at 60 a second, without waiting in real time.
    protected static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++) Engine.Step(1f / 60f);
    }

    // Frames until the condition holds, giving a local HTTP reply the real time it needs.
    protected static void RunUntil(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(10);
        }
        Assert.True(condition());
    }
}
