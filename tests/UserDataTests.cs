using System.Linq;
using Manager;
using Xunit;

public class UserDataTests : GameTest
{
    [Fact]
    public void SetScoreKeepsTheTenBestHighestFirstAndTellsANewBest()
    {
        UserDataManager user = Singleton<UserDataManager>.Instance;
        Assert.True(user.setScore(0));
        Assert.True(user.setScore(5));
        Assert.False(user.setScore(5));
        Assert.False(user.setScore(3));
        for (int i = 10; i < 18; i++) user.setScore(i);
        Assert.Equal(new[] { 17, 16, 15, 14, 13, 12, 11, 10, 5, 5 }, user.getScores());
        Assert.False(user.setScore(1));
        Assert.Equal(10, user.getScores().Length);
        Assert.Equal(17, user.getBestScore());
    }
}
