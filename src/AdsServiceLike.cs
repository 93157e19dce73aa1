using UnityEngine;

public delegate void VoidCallback();

public enum AdsShowType
{
    RewardedVideo,
    BannerAd,
    InterstitialAd,
    NativeAd,
}

public enum AdsActionType
{
    Rewarded,
    Shown,
    Clicked,
    Closed,
}

/// <summary>
/// Ad service picked by the env key "ads-provider-type", by name or number.
/// </summary>
public enum AdsProvider
{
    Demo,
    TopOn,
}

/// <summary>
/// The ad service the game asks for ads. Implemented by DemoAdsService and ToponAdManager.
/// </summary>
public interface AdsServiceLike
{
    void Initlaize();
    bool IsRewardedReady();
    void ShowRewarded(object adsEventSource, VoidCallback onSuccess);
    bool IsInterstitialReady();
    void ShowInterstitialAd(object adsEventSource, VoidCallback onSuccess);
    void ShowBannerAd(object adsEventSource = null);
    void hideBannerAd();
    void reshowBannerAd();
    bool IsNativeAdReady();
    void ShowNativeAd(object adsEventSource, Rect nativeAdRect);
    void CloseNativeAd();
}
