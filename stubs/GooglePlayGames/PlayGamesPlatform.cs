// Stand-in for Google Play Games sign-in and achievements: no account is on this machine, so nobody is signed in
// unless a test's own call (StandInAccount.SignIn) signs someone in; reported achievements are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        public sealed class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    /// <summary>The account on this machine, for tests: who is signed in, and what was reported.</summary>
    public static class StandInAccount
    {
        static StandInAccount() { Host.Resetting += () => { available = false; Progress.Clear(); }; }

        internal static bool available;

        /// <summary>Achievement progress reported while signed in, by achievement id.</summary>
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        /// <summary>Puts an account on the machine: the next authentication succeeds.</summary>
        public static void SignIn() => available = true;
    }

    public sealed class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
    }

    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        static PlayGamesPlatform() { Host.Resetting += () => instance = null; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        /// <summary>Makes this the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void Authenticate(Action<bool> callback) => Authenticate(callback, false);

        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.authenticated = StandInAccount.available;
            if (DebugLogEnabled) Debug.Log("Play Games sign-in: " + (user.authenticated ? "signed in" : "no account"));
            callback?.Invoke(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) StandInAccount.Progress[achievementID] = progress;
            callback?.Invoke(user.authenticated);
        }
    }
}
