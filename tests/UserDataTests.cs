/*
 * Tests for the user-data singletons: the top-ten score list, the call counters that pace
 * interstitial and house ads, and the saved game that IsPlayData guards.
 */
using System.Linq;
using Manager;
using Xunit;

public class UserDataTests : GameTest
{
    [Fact]
    public void SetScoreKeepsTheTenBestHighestFirstAndTellsANewBest()
    {
        UserDataManager user = Singleton<UserDataManager>.Instance;
        // Only a score above the current best returns true; the first score beats an empty list,
        // and an equal 5 does not.
        Assert.True(user.setScore(0));
        Assert.True(user.setScore(5));
        Assert.False(user.setScore(5));
        Assert.False(user.setScore(3));
        for (int i = 10; i < 18; i++) user.setScore(i);
        // The twelve scores 0, 5, 5, 3 and 10 to 17 keep the ten highest, duplicates included, so
        // 3 and 0 drop out.
        Assert.Equal(new[] { 17, 16, 15, 14, 13, 12, 11, 10, 5, 5 }, user.getScores());
        Assert.False(user.setScore(1));
        Assert.Equal(10, user.getScores().Length);
        Assert.Equal(17, user.getBestScore());
    }

    [Fact]
    public void TheInterstitialComesEverySecondCallAndTheHouseAdEveryThird()
    {
        UserDataManager user = Singleton<UserDataManager>.Instance;
        // Counters persist across calls: the interstitial is due on calls 2 and 4, the house ad on
        // calls 3 and 6.
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => user.NeedShowInterstitial()));
        Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(0, 6).Select(i => user.NeedShowHouseAd()));
    }

    [Fact]
    public void PlayDataIsSavedRestoredAndWipedWhenCleared()
    {
        PlayDataManager play = Singleton<PlayDataManager>.Instance;
        Assert.False(play.IsPlayData);
        play.IsPlayData = true;
        play.SetFiledStatus(new[] { Circle.kStatus.On, Circle.kStatus.Off, Circle.kStatus.Goal }, 2);
        play.SetScore(4);
        play.SetCatColumn(new Column(3, 5));
        Assert.True(play.IsPlayData);
        Assert.Equal(new[] { Circle.kStatus.On, Circle.kStatus.Off, Circle.kStatus.Goal }, play.GetFiledStatus(2));
        Assert.Equal(4, play.GetScore());
        Assert.True(new Column(3, 5).Equals(play.GetCatColumn()));
        // Clearing IsPlayData also wipes the field statuses, the score and the cat column.
        play.IsPlayData = false;
        Assert.Empty(play.GetFiledStatus(2));
        Assert.Equal(0, play.GetScore());
        Assert.Null(play.GetCatColumn());
    }
}
