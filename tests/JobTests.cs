/*
 * Drives the player's scenes through the GameTest harness, one Fact per behaviour: each test loads
 * a scene or saves a play, steps frames with Run or RunUntil, clicks or taps through Program, and
 * then checks the loaded scenes, labels, PlayerPrefs, singletons and the captured log. Since xUnit
 * builds a new GameTest for each test, every test starts in a fresh world with an empty
 * PlayerPrefs file, so anything such as a best score or the first-launch flag must be set by the
 * test itself. Log checks match the lines printed by the stubs, such as the "[admob]", "[share]",
 * "[open url]" and "[lobi]" prefixes.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job, through the player's scenes, clicking as a user does.
public class JobTests : GameTest
{
    [Fact]
    public void TitleOpensAndTheFirstTitleOfARunAsksForTheHouseAd()
    {
        Engine.LoadFirstScene("Title");
        // RunUntil steps frames until the ad request line shows up in the log, rather than
        // guessing how many frames that takes.
        RunUntil(() => Log.Contains("/api/index?func_id=1&interstitial_registration_id=YOUR_AD_REGISTRATION_ID"));
        Assert.Contains("[analytics] screen タイトル", Log);
        Assert.Contains("[sound] play bgm (loop)", Log);
        Assert.Contains("[admob] banner shown", Log);
        Assert.Contains("SignupWithBaseNameCallback", Log);
        // A second Title in the same run must not ask again: the whole log holds exactly one
        // "/api/index" request.
        SceneManager.LoadScene("Title");
        Run(2);
        Assert.Single(Regex.Matches(Log, "/api/index"));
    }

    [Fact]
    public void VolumeIsSavedSwapsItsSpriteAndSilencesTheGame()
    {
        Engine.LoadFirstScene("Title");
        Run(1);
        Image volume = Engine.All<Image>().Single(i => i.name == "Volume");
        Program.Click("Volume");
        Assert.Equal(0, PlayerPrefs.GetInt("volume"));
        Assert.Equal("volume_off", volume.sprite.name);
        // Turning the volume off must leave stopping the music as the last thing logged; the "\r"
        // is stripped so the check holds with either line ending.
        Assert.EndsWith("[sound] stop bgm\n", Log.Replace("\r", ""));
        Program.Click("Ranking");
        // With the volume off, a click on Ranking plays no click sound.
        Assert.DoesNotContain("se_click", Log);
        Program.Click("Volume");
        Assert.Equal(1, PlayerPrefs.GetInt("volume"));
        Assert.Equal("volume_on", volume.sprite.name);
        // Turning the volume back on restarts the music first and then plays the click sound.
        Assert.Contains("[sound] play bgm (loop)\n[sound] play se_click", Log.Replace("\r", ""));
    }

    [Fact]
    public void TheFirstNewGameGoesThroughHelpAndLaterOnesStraightToPlay()
    {
        Engine.LoadFirstScene("Title");
        Run(1);
        Program.Click("Start");
        Run(1);
        // With nothing saved in the fresh world, Start replaces Title with Help alone.
        Assert.Equal(new[] { "Help" }, LoadedScenes());
        Program.Click("Close");
        Run(1);
        Assert.Equal(new[] { "Play" }, LoadedScenes());
        Assert.Equal("0匹", Label("TextScore").text);
        // Clears the saved play so that the second Start has no play to offer and goes straight to
        // Play.
        Singleton<PlayDataManager>.Instance.IsPlayData = false;
        SceneManager.LoadScene("Title");
        Run(1);
        Program.Click("Start");
        Run(1);
        Assert.Equal(new[] { "Play" }, LoadedScenes());
    }

    [Fact]
    public void HelpOpensOverTitleAndClosesWithNoCoverLeft()
    {
        Engine.LoadFirstScene("Title");
        Run(1);
        Program.Click("Help");
        Run(1);
        // Help is expected on top of Title, and 1.5 seconds are enough for its closing to finish
        // and leave no TransitionPanel behind.
        Assert.Equal(new[] { "Title", "Help" }, LoadedScenes());
        Program.Click("Close");
        Run(1.5f);
        Assert.Equal(new[] { "Title" }, LoadedScenes());
        Assert.Empty(Engine.All<TransitionPanel>());
    }

    [Fact]
    public void ANewBoardHasNineRowsSixteenGuidesAndTheCatInTheCentre()
    {
        // Sets the best score that TextBest must show after the loop, "7匹".
        Singleton<UserDataManager>.Instance.setScore(7);
        for (int i = 0; i < 5; i++)
        {
            // Each round clears the saved play so that Play deals a new board; five rounds check
            // that every deal has rows of 8 and 9 circles in turn, 16 blocked circles and the cat
            // at (4, 4).
            Singleton<PlayDataManager>.Instance.IsPlayData = false;
            SceneManager.LoadScene("Play");
            Run(0.1f);
            Assert.Equal(new[] { 8, 9, 8, 9, 8, 9, 8, 9, 8 }, Enumerable.Range(0, 9).Select(row => Program.Circles().Count(c => c.Row == row)));
            Assert.Equal(16, Blocked());
            Assert.Equal((4, 4), CatAt());
        }
        Assert.Equal("0匹", Label("TextScore").text);
        Assert.Equal("7匹", Label("TextBest").text);
    }

    [Fact]
    public void ATapBlocksAFreeCircleAndTheCatStepsTowardTheNearestEdge()
    {
        // A saved play with the cat at the centre and no circle blocked, so the only blocked
        // circle is the one the test taps.
        SaveBoard(0, new Column(4, 4));
        Engine.LoadFirstScene("Play");
        Run(0.5f);
        Program.Tap(4, 3);
        Run(1);
        Assert.Equal(Circle.kStatus.On, At(4, 3).Status);
        Assert.Equal((4, 5), CatAt());
        // Tapping a circle that is already blocked, and then the cat's own circle, must change
        // nothing: the cat stays at (4, 5) and its circle stays free.
        Program.Tap(4, 3);
        Program.Tap(4, 5);
        Run(1);
        Assert.Equal((4, 5), CatAt());
        Assert.Equal(Circle.kStatus.Off, At(4, 5).Status);
        // The saved play follows the board: the cat's column and row 4, where index 3 is now
        // blocked.
        Assert.True(new Column(4, 5).Equals(Singleton<PlayDataManager>.Instance.GetCatColumn()));
        Assert.Equal(Circle.kStatus.On, Singleton<PlayDataManager>.Instance.GetFiledStatus(4)[3]);
    }

    [Fact]
    public void ATrappedCatJumpsAndTheScoreGoesUpOnANewBoard()
    {
        // Five of the centre cat's neighbours are blocked, so the tap at (4, 3) closes the last
        // way out.
        SaveBoard(0, new Column(4, 4), new Column(4, 5), new Column(5, 4), new Column(5, 5), new Column(3, 4), new Column(3, 5));
        Engine.LoadFirstScene("Play");
        Run(0.5f);
        Program.Tap(4, 3);
        Run(1.5f);
        Assert.Equal("1匹", Label("TextScore").text);
        Assert.Equal(ColorManager.ToRGB(0xff2a2a), Label("TextScore").color);
        // On the new board about 16 circles are blocked again and the cat's old centre circle is
        // free, while the score and saved score are 1.
        Assert.InRange(Blocked(), 15, 16);
        Assert.Equal(Circle.kStatus.Off, At(4, 4).Status);
        Assert.Equal(1, Singleton<PlayDataManager>.Instance.GetScore());
    }

    [Fact]
    public void AnEscapedCatEndsTheGameAndItsDialogLeadsToTheResult()
    {
        // The cat starts near an edge and the tap at (8, 7) is far from it, so the cat gets out;
        // two seconds leave time for the game-over dialog.
        SaveBoard(0, new Column(4, 1));
        Engine.LoadFirstScene("Play");
        Run(0.5f);
        Program.Tap(8, 7);
        Run(2);
        Assert.Equal("DialogGameoverEscape", DialogName());
        // Game over clears the saved play and its cat column.
        Assert.False(Singleton<PlayDataManager>.Instance.IsPlayData);
        Assert.Null(Singleton<PlayDataManager>.Instance.GetCatColumn());
        Program.Click("Button0");
        Run(1.5f);
        Assert.Equal(new[] { "Result" }, LoadedScenes());
        // Going on to the result records the score 0 as the only entry.
        Assert.Equal(new[] { 0 }, Singleton<UserDataManager>.Instance.getScores());
    }

    [Fact]
    public void RetireAsksAndYesClearsThePlayWhileNoGoesOn()
    {
        SaveBoard(0, new Column(4, 4));
        Engine.LoadFirstScene("Play");
        Run(0.5f);
        Program.Click("Retire");
        Run(0.5f);
        Assert.Equal("DialogGiveup", DialogName());
        // Button1 closes the give-up dialog and the saved play is kept.
        Program.Click("Button1");
        Run(1);
        Assert.Empty(Engine.All<DialogBase>());
        Assert.True(Singleton<PlayDataManager>.Instance.IsPlayData);
        Program.Click("Retire");
        Run(0.5f);
        // Button0 gives up: back to Title with the saved play cleared.
        Program.Click("Button0");
        Run(1);
        Assert.Equal(new[] { "Title" }, LoadedScenes());
        Assert.False(Singleton<PlayDataManager>.Instance.IsPlayData);
    }

    [Fact]
    public void ContinueRestoresTheSavedPlayOrStartsAfresh()
    {
        // Marks the launch as not the first so that Start skips Help; with a play saved it asks
        // DialogContinue instead.
        Singleton<UserDataManager>.Instance.FirstLaunch = false;
        SaveBoard(3, new Column(2, 3), new Column(6, 6));
        Engine.LoadFirstScene("Title");
        Run(1);
        Program.Click("Start");
        Run(0.5f);
        Assert.Equal("DialogContinue", DialogName());
        // Button0 restores the saved play: score 3, cat at (2, 3) and (6, 6) as the only blocked
        // circle.
        Program.Click("Button0");
        Run(1);
        Assert.Equal("3匹", Label("TextScore").text);
        Assert.Equal((2, 3), CatAt());
        Assert.Equal(new[] { (6, 6) }, Program.Circles().Where(c => c.Status == Circle.kStatus.On).Select(c => (c.Row, c.Line)));
        SceneManager.LoadScene("Title");
        Run(1);
        Program.Click("Start");
        Run(0.5f);
        // Button1 starts afresh: score 0, cat at the centre, 16 circles blocked.
        Program.Click("Button1");
        Run(1);
        Assert.Equal("0匹", Label("TextScore").text);
        Assert.Equal((4, 4), CatAt());
        Assert.Equal(16, Blocked());
    }

    [Fact]
    public void TheResultRecordsTheScoreAndShowsTheBestWithItsBlinkingMark()
    {
        Engine.LoadFirstScene("Title");
        Run(0.5f);
        // The first result, 5, is a new best: its mark blinks, so its alpha changes within 0.8
        // seconds, and no interstitial is shown.
        ShowResult(5);
        Image mark = Engine.All<Blinker>().Single().GetComponent<Image>();
        float alpha = mark.color.a;
        Run(0.8f);
        Assert.NotEqual(alpha, mark.color.a);
        Assert.DoesNotContain("interstitial shown", Log);
        // A result of 3 is below the best of 5: no blinking mark, an interstitial is shown, and
        // both scores are kept in order.
        ShowResult(3);
        Assert.Equal("3匹", Label("TextScore").text);
        Assert.Equal("5匹", Label("TextBest").text);
        Assert.Empty(Engine.All<Blinker>());
        Assert.Contains("interstitial shown", Log);
        Assert.Equal(new[] { 5, 3 }, Singleton<UserDataManager>.Instance.getScores());
        // Two ranking replies carry score 5, so the result of 3 still sends the best, 5.
        Assert.Equal(2, Regex.Matches(Log, "SendRankingCallback\n.*\"score\":5}").Count);
    }

    [Fact]
    public void ANewBestAfterTheFirstAsksForAReviewOnceThenOffersToShare()
    {
        Engine.LoadFirstScene("Title");
        Run(0.5f);
        // The first result, 2, opens no dialog.
        ShowResult(2);
        Assert.Empty(Engine.All<DialogBase>());
        // The next new best, 4, asks for a review, and Button0 opens the store.
        ShowResult(4);
        Assert.Equal("DialogReview", DialogName());
        Program.Click("Button0");
        Assert.Contains("[open url] http://store.example/app", Log);
        // Another new best, 6, no longer asks for a review but offers to share, and Button0 shares
        // the score.
        ShowResult(6);
        Assert.Equal("DialogShare", DialogName());
        Program.Click("Button0");
        Assert.Contains("[share] 6匹捕まえました！", Log);
    }

    [Fact]
    public void TheResultButtonsRetryGoToTitleShareAndShowTheRanking()
    {
        Engine.LoadFirstScene("Title");
        Run(0.5f);
        ShowResult(2);
        Program.Click("Share");
        Assert.Contains("[share] 2匹捕まえました！", Log);
        Program.Click("Ranking");
        // Ranking lists the best scores that the Lobi stub keeps in memory.
        Assert.Matches("\\[lobi\\] ranking\n\\[lobi\\]   score: \\d+", Log);
        Program.Click("Retry");
        Run(1);
        Assert.Equal(new[] { "Play" }, LoadedScenes());
        Assert.Equal("0匹", Label("TextScore").text);
        ShowResult(1);
        Program.Click("Title");
        Run(1);
        Assert.Equal(new[] { "Title" }, LoadedScenes());
    }

    [Fact]
    public void TheHouseAdOpensItsAppWhenTappedAndFadesOutWhenClosed()
    {
        Engine.LoadFirstScene("Title");
        AdManager ad = Engine.All<AdManager>().Single();
        GameObject image = ad.transform.Find("AdCanvas/AdImage").gameObject;
        Run(0.1f);
        // Waits until the downloaded ad image has been sized to 600 wide, which needs real time
        // for the HTTP reply.
        RunUntil(() => ((RectTransform)image.transform).sizeDelta.x == 600);
        Assert.True(image.activeSelf);
        Program.Click("AdImage");
        Assert.Matches("\\[open url\\] http://127.0.0.1:\\d+/app/YOUR_AD_REGISTRATION_ID", Log);
        // A tap on the image opens the app's page and hides the image.
        Assert.False(image.activeSelf);
        ad.SendAdRequest();
        // A new request shows the ad again; alpha 1 means its fade-in is done before AdBG closes
        // it with a fade-out.
        RunUntil(() => image.activeSelf && ad.GetComponentInChildren<CanvasGroup>().alpha == 1);
        Run(0.5f);
        Program.Click("AdBG");
        Run(0.5f);
        Assert.False(image.activeSelf);
    }

    [Fact]
    public void TheTestSceneSendsTheTestRegistrationId()
    {
        Engine.LoadFirstScene("Test");
        RunUntil(() => Log.Contains("/api/index?func_id=1&interstitial_registration_id=YOUR_TEST_AD_REGISTRATION_ID"));

        // With no AdManager in the scene, Instance makes one that asks all the same but has nothing to show the ad on.
        RunUntil(() => Log.Contains("/ad.png"));
        // A second world holding only a TestScript, whose AdManager.Instance is pointed at a new
        // local server.
        Engine.NewWorld();
        new GameObject("TestScript").AddComponent<TestScript>();
        AdManager.Instance.baseUrl = AdServer.Start();
        // NetworkManager's private request list, read so that the test can wait until every queued
        // request has been handled.
        IList queue = (IList)typeof(NetworkManager).GetField("m_pConnectList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NetworkManager.getInstance());
        // The log still holds the first world's request, so a count of 2 means the new TestScript
        // sent one of its own.
        RunUntil(() => Regex.Matches(Log, "YOUR_TEST_AD_REGISTRATION_ID").Count == 2 && queue.Count == 0);
        // An ad with nothing to show it on must still not end in any exception.
        Assert.DoesNotContain("Exception", Log);
    }
}
