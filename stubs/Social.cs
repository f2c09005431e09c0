// Stand-in for Unity's Social API and Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): no sign-in
// service is here, so Play Games signs in a local player and keeps the best score per leaderboard in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>Before a platform is activated, the user is signed out and every call fails.</summary>
    public static class Social
    {
        static readonly SignedOut nobody = new SignedOut();

        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active?.localUser ?? nobody;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active != null) Active.ReportScore(score, board, callback);
            else callback(false);
        }

        public static void ShowLeaderboardUI() => Active?.ShowLeaderboardUI();

        class SignedOut : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        /// <summary>
        /// Setting it changes nothing in this stub.
        /// </summary>
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; internal set; }

        /// <summary>
        /// The configuration is ignored; only the first call makes an instance.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();

        /// <summary>Makes Play Games the platform behind Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(null);
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        /// <summary>
        /// The callback runs before Authenticate returns, where the real sign-in answers later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) best[board] = Math.Max(score, best.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine(best.Count == 0 ? "(leaderboard: no scores yet)" : "(leaderboard)");
            foreach (var entry in best) Console.WriteLine($"  {entry.Key}: {entry.Value}");
        }
    }
}
