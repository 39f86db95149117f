// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad network. Once initialized, its placements are
// ready from the next frame (but those that a test holds back in Loading), and a shown ad is watched to its end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public sealed class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool ready;

        static Advertisement() { Host.Resetting += () => { ready = false; isShowing = false; Shown.Clear(); Loading.Clear(); }; }

        /// <summary>The placements whose ad has not loaded yet, for tests.</summary>
        public static readonly HashSet<string> Loading = new HashSet<string>();

        /// <summary>The placements shown so far, oldest first, for tests.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId) => Host.Later(() => ready = true);

        public static bool IsReady() => ready && !isShowing;
        public static bool IsReady(string placementId) => IsReady() && !Loading.Contains(placementId);

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId)) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            isShowing = true;
            Shown.Add(placementId);
            Host.Later(() =>
            {
                isShowing = false;
                options?.resultCallback?.Invoke(ShowResult.Finished);
            });
        }
    }
}
