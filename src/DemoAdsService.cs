/*
 * Implements AdsServiceLike with no ad network behind it: every readiness check returns false and
 * every show, hide or close call does nothing.
 */
using UnityEngine;

public class DemoAdsService : AdsServiceLike
{
    public bool IsRewardedReady()
    {
        return false;
    }

    public void Initlaize()
    {
        //ignore
    }

    /// <summary>
    /// The onSuccess callback passed here is never invoked.
    /// </summary>
    public void ShowRewarded(object adsEventSource, VoidCallback onSuccess)
    {
    }

    public bool IsInterstitialReady()
    {
        return false;
    }

    public void ShowInterstitialAd(object adsEventSource, VoidCallback onSuccess)
    {
    }

    public void ShowBannerAd(object adsEventSource = null)
    {
    }

    public bool IsNativeAdReady()
    {
        return false;
    }

    public void ShowNativeAd(object adsEventSource = null, UnityEngine.Rect nativeAdRect = new Rect())
    {
    }

    public void CloseNativeAd()
    {
    }

    public void hideBannerAd()
    {
    }

    public void reshowBannerAd()
    {
    }
}
