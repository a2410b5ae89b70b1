// Stand-in for the Unity engine's Social API on its local platform (no Unity here): the local user signs in, best scores are kept per board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => "Lerpz";
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        static LocalUser user = new LocalUser();
        /// <summary>Best reported score per leaderboard id (read by the host).</summary>
        public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();
        /// <summary>How many times the leaderboard UI was asked for.</summary>
        public static int leaderboardShown;

        public static ILocalUser localUser => user;

        /// <summary>Keeps score if it beats the board's best; fails while nobody is signed in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { Debug.LogWarning("Social: authenticate the local user first"); callback?.Invoke(false); return; }
            if (!reportedScores.TryGetValue(board, out long best) || score > best) reportedScores[board] = score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            leaderboardShown++;
            foreach (var s in reportedScores) Debug.Log("Leaderboard " + s.Key + ": " + user.userName + " " + s.Value);
        }

        internal static void Reset() { user = new LocalUser(); reportedScores.Clear(); leaderboardShown = 0; }
    }
}
