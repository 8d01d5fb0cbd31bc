using System.Collections;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayManager : MonoBehaviour
{
    public static GooglePlayManager Instance;
    public static string TopPlayerName;
    private int _currentScore = -1;

    public bool IsLogin => Social.localUser.authenticated;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }


    private void Start()
    { 
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        LogIn();
    }

    private bool CheckLogin()
    {
        if (IsLogin) return true;
        LogIn();
        return false;
    }

    public void LogIn()
    {
        if (IsLogin) return;
        Social.localUser.Authenticate(OnSignInCallback);
    }

    private void OnSignInCallback(bool success)
    {
        if (success)
        {
            StartCoroutine(SetTopPlayer());
            StartCoroutine(SetCurrentScore());
        }
    }

    public void ShowLeaderboard()
    {
        if (!CheckLogin()) return;
        OnShowLeaderBoard();
    }

    public void OnShowLeaderBoard()
    {
        if (!CheckLogin()) return;
#if UNITY_IOS
        string boardId = GetComponent<IosGameManager>().LeaderboardId;
        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowLeaderboardUI(leaderboardID: boardId, timeScope: TimeScope.AllTime);
#else
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkIzrrZm_oeEAIQAA");
#endif
    }

    public void OnAddScoreToLeaderBoard(int score)
    {
        if (!CheckLogin()) return;
        Social.ReportScore(score, "CgkIzrrZm_oeEAIQAA", success => { });
    }

    private IEnumerator SetTopPlayer()
    {
        yield return new WaitForSeconds(5f);
        if (string.IsNullOrEmpty(TopPlayerName))
        {
            GetTopPlayer();
        }
        else
        {
            yield break;
        }

        StartCoroutine(SetTopPlayer());
    }

    private IEnumerator SetCurrentScore()
    {
        yield return new WaitForSeconds(5f);
        if (_currentScore == -1)
        {
            Instance.GetCurrentScore();
        }
        else
        {
            yield break;
        }
        StartCoroutine(SetCurrentScore());
    }

    public void GetTopPlayer()
    {
        if (!IsLogin) return;
        var lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        if (lb == null) return;
        lb.userScope = UserScope.Global;
        lb.id = "CgkIzrrZm_oeEAIQAA";
        lb.timeScope = TimeScope.AllTime;
        lb.LoadScores(ok =>
        {
            Social.LoadUsers(lb.scores.Select(score => score.userID).ToArray(), users =>
            {
                var topScore = lb.scores.FirstOrDefault(x => x.rank == 1);
                if (topScore == null) return;
                var user = FindUser(users, topScore.userID);
                if (user != null) TopPlayerName = user.userName;
            });
        });
    }

    public void GetCurrentScore()
    {
        if (!IsLogin) return;
        try
        {
            var lb = PlayGamesPlatform.Instance.CreateLeaderboard();
            if (lb == null) return;
            lb.userScope = UserScope.Global;
            lb.id = "CgkIzrrZm_oeEAIQAA";
            lb.timeScope = TimeScope.AllTime;
            lb.SetUserFilter(new[] { Social.localUser.id });
            lb.LoadScores(ok => { if (ok) { _currentScore = (int)lb.localUserScore.value; } });
        }
        catch (System.Exception)
        {
        }
    }

    private IUserProfile FindUser(IUserProfile[] users, string userid)
    {
        return users.FirstOrDefault(user => user.id == userid);
    }

    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
