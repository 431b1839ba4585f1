// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): banners, interstitials and
// rewarded videos load at once and report it (OnAdLoaded); Show raises the events a shown ad raises,
// in order (opening, started, rewarded, closed), and uses the ad up; banners keep whether they are
// shown. Nothing is fetched or drawn. A handler on a destroyed script (its scene is gone) is skipped.
#pragma warning disable CS0067 // 広告の読み込み失敗・アプリ離脱は起きない
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Imitates the ad plug-in without any network: LoadAd, unless the ad was destroyed, marks the
    /// ad loaded and raises OnAdLoaded at once. Show on an interstitial or rewarded video raises
    /// its shown-ad events synchronously in sequence and uses up the load, so a second Show does
    /// nothing until the next load. AdEvents.Raise delivers every event and skips handlers whose
    /// target is a destroyed Unity object.
    /// </summary>
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public static class MobileAds
    {
        public static string AppId { get; private set; }
        public static void Initialize(string appId) => AppId = appId;
    }

    internal static class AdEvents
    {
        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler == null) return;
            foreach (EventHandler<T> h in handler.GetInvocationList())
                if (!(h.Target is UnityEngine.Object o) || o) h(sender, args);
        }
    }

    public class BannerView
    {
        public string AdUnitId { get; }
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool IsLoaded { get; private set; }
        public bool IsVisible { get; private set; }
        public bool IsDestroyed { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId; Size = adSize; Position = position;
        }
        // 読み込めばそのまま表示される
        public void LoadAd(AdRequest request)
        {
            if (IsDestroyed) return;
            IsLoaded = IsVisible = true;
            AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
        }
        public void Show() { if (!IsDestroyed) IsVisible = true; }
        public void Hide() => IsVisible = false;
        public void Destroy() { IsVisible = IsLoaded = false; IsDestroyed = true; }
    }

    public class InterstitialAd
    {
        public string AdUnitId { get; }
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdEvents.Raise(OnAdOpening, this, EventArgs.Empty);
            AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
        }
        public void Destroy() { loaded = false; destroyed = true; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public string AdUnitId { get; private set; }
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }
        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdUnitId = adUnitId;
            loaded = true;
            AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        // 最後まで見た動画：開く、始まる、報酬、閉じる
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdEvents.Raise(OnAdOpening, this, EventArgs.Empty);
            AdEvents.Raise(OnAdStarted, this, EventArgs.Empty);
            // The reward here is always type "coins" with amount 1, whereas the real plug-in
            // reports the reward values set for the ad unit.
            AdEvents.Raise(OnAdRewarded, this, new Reward { Type = "coins", Amount = 1 });
            AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}
