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
    void ShowRewarded(object adsEventSource, VoidCallback onSuccess);
    void ShowInterstitialAd(object adsEventSource, VoidCallback onSuccess);
    void hideBannerAd();
    void reshowBannerAd();
    void ShowNativeAd(object adsEventSource, Rect nativeAdRect);
    void CloseNativeAd();
}
