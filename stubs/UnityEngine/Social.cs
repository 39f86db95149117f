// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): it hands calls to the
// active platform; with none active, nobody is signed in and nothing is reported.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>The iOS platform; it is not on this machine, so it is never active.</summary>
    public sealed class GameCenterPlatform { }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        sealed class NobodySignedIn : ILocalUser { public bool authenticated => false; }

        static Social() { Host.Resetting += () => Active = null; }

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active?.localUser ?? new NobodySignedIn();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback);
            else callback?.Invoke(false);
        }
    }
}
