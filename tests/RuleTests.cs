/*
 * Tests for the rules and error paths: cat moves on the hex grid, queued network requests,
 * house-ad failures, JSON conversion, screen-size ad gating, dialogs, and colour and sprite
 * lookups. Each test builds its state with GameTest helpers such as SaveBoard, Engine, Run and
 * Log, then drives the game through scenes, singletons, local TCP servers or reflection before
 * asserting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Manager;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
    /// <summary>
    /// Projects columns to (row, line) tuples so Assert.Equal compares them in order, as plain
    /// values.
    /// </summary>
    private static (int, int)[] Pairs(List<Column> columns) { return columns.Select(c => (c.row, c.line)).ToArray(); }

    [Fact]
    public void TheCatTakesTheShortestClearLineOrElseAFreeNeighbour()
    {
        SaveBoard(0, new Column(4, 4));
        Engine.LoadFirstScene("Play");
        PlayController play = Engine.All<PlayController>().Single();
        Assert.Equal(new[] { (4, 5) }, Pairs(play.GetMostNearOutsideColumns(4, 4, false)));
        Assert.Equal(new[] { (4, 3), (5, 4), (5, 5), (4, 5), (3, 5), (3, 4) }, Pairs(play.GetCanMoveColumns(4, 4, false)));
        Assert.Equal(new[] { (5, 3), (6, 3), (6, 4), (5, 5), (4, 4), (4, 3) }, Pairs(play.GetCanMoveColumns(5, 4, false)));

        // Columns two steps out in all six directions leave the cat no clear line to the edge.
        SaveBoard(0, new Column(4, 4), new Column(4, 2), new Column(6, 3), new Column(6, 5), new Column(4, 6), new Column(2, 5), new Column(2, 3));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Play");
        Run(0.5f);
        Assert.Empty(Engine.All<PlayController>().Single().GetMostNearOutsideColumns(4, 4, false));
        Program.Tap(8, 0);
        Run(1);
        // With no line outside, the cat must fall back to one of the six neighbours listed above
        // for (4, 4).
        Assert.Contains(CatAt(), new[] { (4, 3), (5, 4), (5, 5), (4, 5), (3, 5), (3, 4) });
    }

    [Fact]
    public void NetworkRequestsRunInOrderAndEmptyOnesAreDropped()
    {
        NetworkManager net = NetworkManager.getInstance();
        string url = AdServer.Start();
        var emptyServer = new TcpListener(IPAddress.Loopback, 0);
        emptyServer.Start();
        // One-shot server: reads a single request and answers 200 with a zero-length body.
        Task.Run(() =>
        {
            using (Socket client = emptyServer.AcceptSocket())
            {
                client.Receive(new byte[4096]);
                client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            }
        });
        string empty = "http://127.0.0.1:" + ((IPEndPoint)emptyServer.LocalEndpoint).Port + "/";
        var answers = new List<string>();
        // Five requests: a 404 path, an empty base URL, a valid URL without parameters, a valid
        // URL with them, and the empty-body server.
        foreach ((string baseUrl, bool withParams) in new[] { (url.Replace("api/index", "missing"), true), ("", true), (url, false), (url, true), (empty, true) })
        {
            var param = new NetworkManager.WWWParam { baseUrl = baseUrl, callback = (id, text) => answers.Add(id + " " + text) };
            if (withParams) param.pList.Add(new NetworkManager.KeyValue("none", "none", 0));
            net.connect(param);
        }
        // The queue only advances through update, so it is pumped for at most 500 rounds of 5 ms
        // or until three answers arrive.
        for (int i = 0; i < 500 && answers.Count < 3; i++)
        {
            net.update();
            Thread.Sleep(5);
        }
        emptyServer.Stop();
        // Only three callbacks fire: the empty-URL and parameterless requests produce none, and
        // the rest answer in queue order.
        Assert.Equal(3, answers.Count);
        Assert.Equal("1 404 Not Found", answers[0]);
        Assert.StartsWith("0 {\"app_url\"", answers[1]);
        Assert.Equal("1 ", answers[2]);
    }

    [Fact]
    public void TheHouseAdIsNotShownWithoutAServerOrWithoutAUsableAnswer()
    {
        // Binding to port 0 and stopping again yields a local port with nothing listening, so the
        // request fails to connect.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/api/index";
        probe.Stop();
        // Maps each bad URL to the log text it must produce; the second serves an image path, so
        // the body is not JSON.
        var badUrls = new Dictionary<string, string> { { closed, "Server error code" }, { AdServer.Start().Replace("api/index", "ad.png"), "JSON Decode Failed" } };
        foreach (KeyValuePair<string, string> bad in badUrls)
        {
            Engine.NewWorld();
            Engine.LoadFirstScene("Test");
            Engine.All<AdManager>().Single().baseUrl = bad.Key;
            RunUntil(() => Log.Contains(bad.Value));
            Assert.Null(GameObject.Find("AdImage"));
        }
        AdManager ad = Engine.All<AdManager>().Single();
        // The private completion callback is invoked directly with JSON that lacks one of the two
        // keys each time.
        MethodInfo callback = typeof(AdManager).GetMethod("AdRequestCompletedCallback", BindingFlags.Instance | BindingFlags.NonPublic);
        callback.Invoke(ad, new object[] { NetStatusID.SUCCESS, "{\"image_url\":\"x\"}" });
        callback.Invoke(ad, new object[] { NetStatusID.SUCCESS, "{\"app_url\":\"x\"}" });
        Assert.Contains("app url not found", Log);
        Assert.Contains("image url not found", Log);
        Assert.Null(GameObject.Find("AdImage"));
    }

    [Fact]
    public void JsonDataIsConvertedOrRefused()
    {
        var data = (IDictionary)Json.Deserialize("{\"n\":3,\"s\":\"a\",\"z\":null}");
        Assert.True(JsonUtility.GetData(data, "n", out int n));
        Assert.Equal(3, n);
        Assert.False(JsonUtility.GetData(data, "missing", out string missing));
        // A JSON null is refused for int but accepted for string, which comes back as null.
        Assert.False(JsonUtility.GetData(data, "z", out int nullInt));
        Assert.True(JsonUtility.GetData(data, "z", out string nullString));
        Assert.Null(nullString);
        Assert.False(JsonUtility.GetData(data, "s", out int wrongType));
    }

    [Fact]
    public void NoRectangleAdIsCalledOnA3_5InchScreenOrAnIPad()
    {
        // 640x960 and 768x1024 must produce no "[adg]" log line; only 640x1136 should.
        foreach ((int width, int height) in new[] { (640, 960), (768, 1024), (640, 1136) })
        {
            Screen.SetResolution(width, height, false);
            Engine.NewWorld();
            int before = Log.Length;
            ADGManager adg = Singleton<ADGManager>.Instance;
            adg.Setup();
            adg.ShowRectangle();
            adg.HideRectangle();
            Assert.Equal(height == 1136, Log.Substring(before).Contains("[adg]"));
        }
    }

    [Fact]
    public void DialogCreatorsSetTheirTextsAndAClickWithNoDelegateCloses()
    {
        var parent = new GameObject("Canvas");
        DialogBase single = DialogSingleButton.Create(parent, "本文", "閉じる");
        DialogBase two = DialogTwoButtonVertical.Create(parent, "質問", "はい", "いいえ");
        Assert.Equal(new[] { "本文", "閉じる" }, new[] { single.mText.text, single.mArrButtons[0].GetComponentInChildren<Text>().text });
        Assert.Equal(new[] { "質問", "はい", "いいえ" }, new[] { two.mText.text }.Concat(two.mArrButtons.Select(b => b.GetComponentInChildren<Text>().text)));
        Run(0.1f);
        Program.Click("Button0");
        Run(0.5f);
        // Unity's overloaded == reports destroyed objects as null: the two-button dialog closed,
        // the single one stayed.
        Assert.True(two == null);
        Assert.False(single == null);
    }

    [Fact]
    public void ColoursUnpackAndRankSpritesArePlaceholderCopies()
    {
        Color color = ColorManager.ToRGB(0xff2a2a);
        // 0xff2a2a unpacks to r = 255/255 = 1, g = b = 0x2a = 42/255, with alpha fixed at 1.
        Assert.Equal(new[] { 1f, 42f / 255f, 42f / 255f, 1f }, new[] { color.r, color.g, color.b, color.a });
        Assert.Equal("icon_3", Singleton<SpriteManager>.Instance.GetRankIcon(3).name);
        Assert.Equal("bg_cell_2", Singleton<SpriteManager>.Instance.GetRankingCellBg(2).name);
    }
}
