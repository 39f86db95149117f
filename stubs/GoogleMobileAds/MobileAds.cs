// Stand-in for Google Mobile Ads: a plain ad network. An ad loads on the next frame (unless a test takes the fill
// away with StandInAdServer.Fill), and a loaded ad, when shown, is watched to its end on a later frame (an interstitial
// destroyed while on screen is not).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>The ad server on this machine, for tests: whether it fills requests, and what was shown.</summary>
    public static class StandInAdServer
    {
        static StandInAdServer() { Host.Resetting += () => { Fill = true; Shown.Clear(); }; }

        public static bool Fill = true;

        /// <summary>The ad units shown so far (interstitials once watched to their end), oldest first.</summary>
        public static readonly List<string> Shown = new List<string>();

        internal static void Load(Action loaded, Action<string> failed) =>
            Host.Later(() => { if (Fill) loaded(); else failed("No fill"); });
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Mobile ads initialized: " + appId);
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public sealed class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public sealed class Reward : EventArgs
    {
        public string Type { get; internal set; }
        public double Amount { get; internal set; }
    }

    public sealed class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;
        string unit;

        static RewardBasedVideoAd() { Host.Resetting += () => instance = null; }

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unit = adUnitId;
            StandInAdServer.Load(
                () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInAdServer.Shown.Add(unit);
            Host.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public sealed class InterstitialAd
    {
        readonly string unit;
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { unit = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) =>
            StandInAdServer.Load(
                () => { if (destroyed) return; loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
                message => { if (!destroyed) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }); });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Host.Later(() =>
            {
                if (destroyed) return;
                StandInAdServer.Shown.Add(unit);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() => destroyed = true;
    }
}

namespace GoogleMobileAds
{
    /// <summary>The network's name space; the calls live in GoogleMobileAds.Api.</summary>
    static class Network { }
}
