// Stand-in for the TopOn (AnyThink) ad SDK's Unity API (AnyThinkAds.Api): there are no ad networks here, so every
// load succeeds through the listener, an ad is ready once loaded, and a show plays its start, reward and close callbacks.
// ATNativeConfig is the SDK file kept in src/ (compiled into this assembly by Stubs.csproj).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener { void initSuccess(); void initFail(string message); }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdLoadFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayStart(string unitId);
        void onRewardedVideoAdPlayEnd(string unitId);
        void onRewardedVideoAdPlayFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
        void onRewardedVideoAdPlayClicked(string unitId);
        void onReward(string unitId);
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string unitId);
        void onInterstitialAdLoadFail(string unitId, string code, string message);
        void onInterstitialAdShow(string unitId);
        void onInterstitialAdFailedToShow(string unitId);
        void onInterstitialAdClose(string unitId);
        void onInterstitialAdClick(string unitId);
        void onInterstitialAdStartPlayingVideo(string unitId);
        void onInterstitialAdEndPlayingVideo(string unitId);
        void onInterstitialAdFailedToPlayVideo(string unitId, string code, string message);
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpressed(string unitId);
        void onAdClicked(string unitId);
        void onAdVideoStart(string unitId);
        void onAdVideoEnd(string unitId);
        void onAdVideoProgress(string unitId, int progress);
    }

    public interface ATBannerAdListener
    {
        void onAdLoad(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpress(string unitId);
        void onAdClick(string unitId);
        void onAdAutoRefresh(string unitId);
        void onAdAutoRefreshFail(string unitId, string code, string message);
        void onAdClose(string unitId);
        void onAdCloseButtonTapped(string unitId);
    }

    public class ATRect
    {
        public int x, y, width, height;
        public ATRect(int x, int y, int width, int height, bool usesPixel) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return "(" + x + "," + y + " " + width + "x" + height + ")"; }
    }

    public class ATSize
    {
        /// <summary>
        /// This stub drops the width and height, while the SDK's ATSize keeps them for the banner
        /// size extra.
        /// </summary>
        public ATSize(int width, int height, bool usesPixel) { }
    }

    public class ATNativeItemProperty
    {
        public int x, y, width, height;
        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;
        public ATNativeAdView(ATNativeConfig config) { this.config = config; }
    }

    public class ATBannerAdLoadingExtra
    {
        public static string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
    }

    public class ATSDKAPI
    {
        public static void setChannel(string channel) { AdQueue.Log("setChannel " + channel); }
        public static void initCustomMap(Dictionary<string, string> map) { AdQueue.Log("initCustomMap " + map.Count + " keys"); }
        public static void setLogDebug(bool on) { AdQueue.Log("setLogDebug " + on); }
        public static void addNetworkGDPRInfo(int networkType, Dictionary<string, object> info) { AdQueue.Log("addNetworkGDPRInfo " + networkType); }
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            AdQueue.Log("initSDK " + appId);
            // Initialization always reports initSuccess in this stub, while the SDK can answer
            // initFail.
            AdQueue.Run(() => { if (listener != null) listener.initSuccess(); });
        }
    }

    /// <summary>Runs SDK callbacks one after the other: a call made inside a callback (a reload on close, a show on load)
    /// runs after the current one returns, as the SDK's callbacks arrive later on the main thread.</summary>
    internal static class AdQueue
    {
        private static readonly Queue<Action> _pending = new Queue<Action>();
        private static bool _running;
        internal static void Log(string what) { Debug.Log("[TopOn] " + what); }
        internal static void Run(Action callback)
        {
            _pending.Enqueue(callback);
            if (_running) return;
            _running = true;
            try { while (_pending.Count > 0) _pending.Dequeue()(); }
            finally { _pending.Clear(); _running = false; }
        }
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();
        private ATRewardedVideoListener _listener;
        private readonly HashSet<string> _loaded = new HashSet<string>();
        public void setListener(ATRewardedVideoListener listener) { _listener = listener; }
        public void addsetting(string unitId, Dictionary<string, object> settings) { AdQueue.Log("rewarded addsetting " + unitId + " (" + settings.Count + " networks)"); }
        public void loadVideoAd(string unitId, Dictionary<string, string> extra)
        {
            AdQueue.Log("rewarded load " + unitId);
            // Loading always succeeds in this stub and, outside another callback, reports
            // onRewardedVideoAdLoaded before loadVideoAd returns; the TopOn SDK loads from its ad
            // networks later and may report onRewardedVideoAdLoadFail.
            AdQueue.Run(() => { _loaded.Add(unitId); if (_listener != null) _listener.onRewardedVideoAdLoaded(unitId); });
        }
        public bool hasAdReady(string unitId) { return _loaded.Contains(unitId); }
        public void showAd(string unitId)
        {
            AdQueue.Log("rewarded show " + unitId);
            AdQueue.Run(() =>
            {
                if (!_loaded.Remove(unitId)) { if (_listener != null) _listener.onRewardedVideoAdPlayFail(unitId, "-1", "not loaded"); return; }
                if (_listener == null) return;
                _listener.onRewardedVideoAdPlayStart(unitId);
                // Every show in this stub grants the reward and closes with isReward true, whereas
                // the SDK grants it only when the network reports the video as watched.
                _listener.onReward(unitId);
                _listener.onRewardedVideoAdPlayEnd(unitId);
                _listener.onRewardedVideoAdPlayClosed(unitId, true);
            });
        }
    }

    public class ATInterstitialAd
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();
        private ATInterstitialAdListener _listener;
        private readonly HashSet<string> _loaded = new HashSet<string>();
        public void setListener(ATInterstitialAdListener listener) { _listener = listener; }
        public void loadInterstitialAd(string unitId, Dictionary<string, string> extra)
        {
            AdQueue.Log("interstitial load " + unitId);
            AdQueue.Run(() => { _loaded.Add(unitId); if (_listener != null) _listener.onInterstitialAdLoad(unitId); });
        }
        public bool hasInterstitialAdReady(string unitId) { return _loaded.Contains(unitId); }
        public void showInterstitialAd(string unitId)
        {
            AdQueue.Log("interstitial show " + unitId);
            AdQueue.Run(() =>
            {
                if (!_loaded.Remove(unitId)) { if (_listener != null) _listener.onInterstitialAdFailedToShow(unitId); return; }
                if (_listener == null) return;
                _listener.onInterstitialAdShow(unitId);
                _listener.onInterstitialAdClose(unitId);
            });
        }
    }

    public class ATNativeAd
    {
        public static readonly ATNativeAd Instance = new ATNativeAd();
        private ATNativeAdListener _listener;
        private readonly HashSet<string> _loaded = new HashSet<string>();
        public void setListener(ATNativeAdListener listener) { _listener = listener; }
        public void setLocalExtra(string unitId, Dictionary<string, string> extra) { AdQueue.Log("native setLocalExtra " + unitId); }
        public void loadNativeAd(string unitId, Dictionary<string, string> extra)
        {
            AdQueue.Log("native load " + unitId);
            AdQueue.Run(() => { _loaded.Add(unitId); if (_listener != null) _listener.onAdLoaded(unitId); });
        }
        public bool hasAdReady(string unitId) { return _loaded.Contains(unitId); }
        public void renderAdToScene(string unitId, ATNativeAdView view)
        {
            var p = view != null && view.config != null ? view.config.parentProperty : null;
            AdQueue.Log("native render " + unitId + (p != null ? " at (" + p.x + "," + p.y + " " + p.width + "x" + p.height + ")" : ""));
            AdQueue.Run(() => { if (_loaded.Remove(unitId) && _listener != null) _listener.onAdImpressed(unitId); });
        }
        /// <summary>
        /// This stub only logs here, while the SDK removes the rendered native view from the
        /// screen.
        /// </summary>
        public void cleanAdView(string unitId, ATNativeAdView view) { AdQueue.Log("native clean " + unitId); }
    }

    public class ATBannerAd
    {
        public static readonly ATBannerAd Instance = new ATBannerAd();
        private ATBannerAdListener _listener;
        private readonly HashSet<string> _loaded = new HashSet<string>();
        public void setListener(ATBannerAdListener listener) { _listener = listener; }
        public void loadBannerAd(string unitId, Dictionary<string, object> extra)
        {
            AdQueue.Log("banner load " + unitId);
            AdQueue.Run(() => { _loaded.Add(unitId); if (_listener != null) _listener.onAdLoad(unitId); });
        }
        public void showBannerAd(string unitId, ATRect rect) { Show(unitId, " at " + rect); }
        public void showBannerAd(string unitId) { Show(unitId, ""); }
        private void Show(string unitId, string where)
        {
            if (!_loaded.Contains(unitId)) { AdQueue.Log("banner show " + unitId + ": not loaded"); return; }
            AdQueue.Log("banner show " + unitId + where);
            AdQueue.Run(() => { if (_listener != null) _listener.onAdImpress(unitId); });
        }
        /// <summary>
        /// This stub only logs here, while the SDK hides the banner that is showing.
        /// </summary>
        public void hideBannerAd(string unitId) { AdQueue.Log("banner hide " + unitId); }
        public void cleanBannerAd(string unitId) { _loaded.Remove(unitId); AdQueue.Log("banner clean " + unitId); }
    }
}

namespace AnyThinkAds.Demo
{
    using AnyThinkAds.Api;

    /// <summary>Stand-in for the TopOn demo's ATManager: the tools plugin and the native view shown last.</summary>
    public class ATManager
    {
        public static ATNativeAdView anyThinkNativeAdView { get; set; }
        public static void loadToolsPlugins() { AdQueue.Log("loadToolsPlugins"); }
    }
}
