// Stand-in for the Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi), not the service:
// sign-in succeeds as one local player, and each leaderboard's best scores are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, unlike the plugin, which applies it to the new
            // instance.
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Instance = Instance ?? new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        internal static void Reset()
        {
            Instance = null;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                if (!boards.ContainsKey(board))
                {
                    boards[board] = new Dictionary<string, long>();
                }
                boards[board][user.id] = Math.Max(score, boards[board].TryGetValue(user.id, out var best) ? best : long.MinValue);
            }
            callback(user.authenticated);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard(this);
        }

        public void ShowLeaderboardUI(string board)
        {
            // Prints the ranking to the console, where the plugin opens its leaderboard screen.
            var lines = Ranked(board).Select(score => string.Format("{0}. {1} {2}", score.rank, score.userID == user.id ? user.userName : score.userID, score.value));
            Console.WriteLine(string.Format("Play Games leaderboard {0}: {1}", board, string.Join(", ", lines.DefaultIfEmpty("no scores"))));
        }

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("Play Games: signed out");
        }

        Score[] Ranked(string board)
        {
            var scores = boards.TryGetValue(board, out var found) ? found : new Dictionary<string, long>();
            return scores.OrderByDescending(pair => pair.Value).Select((pair, i) => new Score { userID = pair.Key, value = pair.Value, rank = i + 1 }).ToArray();
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => "Player";
            public string id => "player-1";

            /// <summary>
            /// Always succeeds at once with no sign-in screen, unlike the plugin, where sign-in can
            /// fail or be cancelled.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine(string.Format("Play Games: signed in as {0}", userName));
                callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            readonly PlayGamesPlatform platform;
            string[] filter;

            public Leaderboard(PlayGamesPlatform platform)
            {
                this.platform = platform;
            }

            public string id { get; set; }
            public UserScope userScope { get; set; }
            public TimeScope timeScope { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; }

            public void SetUserFilter(string[] userIDs)
            {
                filter = userIDs;
            }

            public void LoadScores(Action<bool> callback)
            {
                if (!platform.user.authenticated)
                {
                    callback(false);
                    return;
                }
                var ranked = platform.Ranked(id);
                scores = ranked.Where(score => filter == null || filter.Contains(score.userID)).ToArray();
                localUserScore = ranked.FirstOrDefault(score => score.userID == platform.user.id);
                callback(true);
            }
        }
    }
}
