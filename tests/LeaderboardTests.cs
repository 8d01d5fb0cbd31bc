using System.Reflection;
using UnityEngine;
using Xunit;

public class LeaderboardTests : SceneTest
{
    [Fact]
    public void ScoresReachTheLeaderboardAndTheTopPlayer()
    {
        Scene.Run(1f);
        Assert.True(Scene.GooglePlayManager.IsLogin);

        Scene.GooglePlayManager.OnAddScoreToLeaderBoard(120);
        Scene.GooglePlayManager.OnAddScoreToLeaderBoard(80);
        Scene.Run(5f);
        Assert.Equal("Player", GooglePlayManager.TopPlayerName);
        Scene.GooglePlayManager.GetCurrentScore();
        Assert.Equal(120, typeof(GooglePlayManager).GetField("_currentScore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scene.GooglePlayManager));

#if !UNITY_IOS
        Scene.Buttons["Leaderboard"].onClick.Invoke();
        Assert.Contains("Play Games leaderboard CgkIzrrZm_oeEAIQAA: 1. Player 120", Output);
#endif
    }

    [Fact]
    public void SignedOutACallAsksForSignInInstead()
    {
        Scene.Run(1f);

        Scene.Buttons["LogOut"].onClick.Invoke();
        Assert.False(Scene.GooglePlayManager.IsLogin);
        Scene.GooglePlayManager.OnAddScoreToLeaderBoard(50);
        Assert.True(Scene.GooglePlayManager.IsLogin);
        Scene.GooglePlayManager.OnLogOut();
        Scene.Buttons["Leaderboard"].onClick.Invoke();

        Assert.True(Scene.GooglePlayManager.IsLogin);
        Assert.Equal(3, Count("signed in as Player"));
        Assert.DoesNotContain("leaderboard", Output);
        Scene.GooglePlayManager.GetTopPlayer();
        Assert.Null(GooglePlayManager.TopPlayerName);
    }

#if UNITY_IOS
    [Fact]
    public void IosBuildShowsTheGameCenterLeaderboard()
    {
        Scene.Run(1f);
        Scene.GooglePlayManager.GetComponent<IosGameManager>().LeaderboardId = "board.ios";

        Scene.Buttons["Leaderboard"].onClick.Invoke();

        Assert.Contains("Game Center leaderboard board.ios (AllTime)", Output);
    }
#endif
}
