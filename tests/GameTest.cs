using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
        // The requests of an earlier world are not this one's: a new run starts with an empty queue.
        typeof(NetworkManager).GetField("m_pInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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

    // A saved play as PlayController restores it: every circle free but the blocked ones, the cat and the score.
    protected static void SaveBoard(int score, Column cat, params Column[] blocked)
    {
        PlayDataManager play = Singleton<PlayDataManager>.Instance;
        play.IsPlayData = true;
        for (int row = 0; row < 9; row++)
        {
            int r = row;
            play.SetFiledStatus(Enumerable.Range(0, row % 2 == 0 ? 8 : 9).Select(line => blocked.Contains(new Column(r, line)) ? Circle.kStatus.On : Circle.kStatus.Off).ToArray(), row);
        }
        play.SetScore(score);
        play.SetCatColumn(cat);
    }

    protected static Circle At(int row, int line) { return Program.Circles().Single(c => c.Row == row && c.Line == line); }

    protected static int Blocked() { return Program.Circles().Count(c => c.Status == Circle.kStatus.On); }

    protected static (int, int) CatAt()
    {
        Cat cat = Engine.All<Cat>().Single();
        return (cat.Row, cat.Line);
    }

    protected static Text Label(string name) { return Engine.All<Text>().Last(t => t.name == name); }

    protected static string DialogName() { return Engine.All<DialogBase>().Single().name; }

    protected static void ShowResult(int score)
    {
        Singleton<SceneDataManager>.Instance.Score = score;
        SceneManager.LoadScene("Result");
        Run(1);
    }
}
