// Starts the game as the engine would: loads the first scene (Title, or the one named), runs frames at 60 a second
// and takes one command a line: "click NAME", "tap ROW LINE", "wait SECONDS".
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private const float FRAME = 1f / 60f;

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Screen.SetResolution(640, 1136, false);
        Scenes.Register(AdServer.Start());
        Engine.LoadFirstScene(args.Length > 0 ? args[0] : SceneNames.Title);
        Run(2);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "click" && words.Length == 2) Click(words[1]);
            else if (words[0] == "tap" && words.Length == 3 && int.TryParse(words[1], out int row) && int.TryParse(words[2], out int col)) Tap(row, col);
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds)) Run(seconds);
            else Console.WriteLine("commands: click NAME | tap ROW LINE | wait SECONDS");
            Run(2);
            Print();
        }
        PlayerPrefs.Save();
    }

    // Runs frames in real time.
    private static void Run(float seconds)
    {
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frame <= Math.Round(seconds / FRAME); frame++)
        {
            Engine.Step(FRAME);
            int ahead = (int)(frame * FRAME * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
    }

    // The newest active button of that name, so that a dialog's button wins over the screen behind it.
    public static void Click(string name)
    {
        Button button = Engine.All<Button>().LastOrDefault(b => b.name == name);
        if (button == null) Console.WriteLine("no button " + name);
        else button.onClick.Invoke();
    }

    public static void Tap(int row, int line)
    {
        Circle circle = Circles().FirstOrDefault(c => c.Row == row && c.Line == line);
        if (circle == null) Console.WriteLine("no circle " + row + " " + line);
        else circle.GetComponent<Button>().onClick.Invoke();
    }

    // Only the circles under the Canvas are on the board.
    public static Circle[] Circles() { return Engine.All<Circle>().Where(c => c.transform.parent != null).ToArray(); }

    private static void Print()
    {
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        Console.WriteLine("== screen: " + string.Join(" + ", scenes));
        foreach (Text text in Engine.All<Text>().Where(t => t.text.Length > 0 && t.GetComponentInParent<DialogBase>() == null)) Console.WriteLine("  " + text.name + ": " + text.text);
        var buttons = Engine.All<Button>().Where(b => b.GetComponent<Circle>() == null && b.GetComponentInParent<DialogBase>() == null && b.GetComponentInParent<AdManager>() == null);
        Console.WriteLine("  buttons: " + string.Join(" ", buttons.Select(b => b.name)));
        foreach (DialogBase dialog in Engine.All<DialogBase>())
        {
            Console.WriteLine("  dialog " + dialog.name + (dialog.mText.text.Length > 0 ? " \"" + dialog.mText.text + "\"" : "") + ": "
                + string.Join(", ", dialog.mArrButtons.Select(b => b.name + " " + b.GetComponentInChildren<Text>().text)));
        }
        if (Engine.All<AdManager>().Count > 0)
        {
            bool shown = Engine.All<AdManager>().Any(ad => ad.transform.Find("AdCanvas/AdImage").gameObject.activeSelf);
            Console.WriteLine(shown ? "  house ad: shown (click AdImage to open it, AdBG to close it)" : "  house ad: not shown");
        }
        Circle[] circles = Circles();
        if (circles.Length == 0) return;
        Cat cat = Engine.All<Cat>().FirstOrDefault();
        Console.WriteLine("  board (row: circles by line; . free, # blocked, C cat):");
        for (int row = PlayController.MAX_CIRCLE_IN_ROW - 1; row >= 0; row--)
        {
            var cells = circles.Where(c => c.Row == row).OrderBy(c => c.Line).Select(c =>
                cat != null && cat.Row == row && cat.Line == c.Line ? "C" : c.Status == Circle.kStatus.Off ? "." : c.Status == Circle.kStatus.On ? "#" : "G");
            Console.WriteLine("  " + row + ": " + (row % 2 == 0 ? " " : "") + string.Join(" ", cells));
        }
    }
}
