// Stand-in for the Unity engine (headless host): a local social platform with one signed-in user.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; set; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string id { get { return "local"; } }
            public string userName { get { return "Player"; } }
            /// <summary>
            /// The user is authenticated from the start, with a fixed id and name, and Authenticate
            /// always reports success; Unity's local user stays unauthenticated until Authenticate
            /// succeeds.
            /// </summary>
            public bool authenticated { get { return true; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(true); }
        }

        sealed class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        static readonly ILocalUser user = new LocalUser();
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            // Only the player's best score for each board is kept, in memory, and nothing is sent
            // to a real platform.
            if (!scores.TryGetValue(user.id, out long best) || score > best) scores[user.id] = best = score;
            Console.WriteLine("Social: score " + score + " reported to " + board + " (best " + best + ")");
            callback?.Invoke(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            callback?.Invoke(Ranked(board));
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress[achievementID] = progress;
            Console.WriteLine("Social: achievement " + achievementID + " at " + progress);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: leaderboards");
            foreach (string board in boards.Keys)
                foreach (IScore s in Ranked(board)) Console.WriteLine("  " + board + " #" + s.rank + " " + s.userID + " " + s.value);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social: achievements");
            foreach (var pair in progress) Console.WriteLine("  " + pair.Key + " " + pair.Value);
        }

        public static double Progress(string id) { return progress.TryGetValue(id, out double p) ? p : 0; }

        // Tests only: another player's score on a board.
        public static void AddScoreForTest(string board, string userID, long score)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            scores[userID] = score;
        }

        static IScore[] Ranked(string board)
        {
            if (!boards.TryGetValue(board, out var scores)) return new IScore[0];
            int rank = 0;
            return scores.OrderByDescending(p => p.Value)
                .Select(p => (IScore)new Score { userID = p.Key, value = p.Value, rank = ++rank }).ToArray();
        }

        internal static void Restart()
        {
            boards.Clear();
            progress.Clear();
        }
    }
}
