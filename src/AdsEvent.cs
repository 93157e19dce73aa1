/// <summary>
/// Immutable record of one ad event: the object that raised it, the ad format and what happened.
/// Omitted arguments default to a rewarded video that was rewarded. Each Is* flag compares the show
/// type with one format, so at most one of them is true.
/// </summary>
public class AdsEvent
{
    private readonly AdsShowType _showType;
    private readonly AdsActionType _actionType;
    private readonly object _eventSource;

    public AdsEvent(object eventSource, AdsShowType showType = AdsShowType.RewardedVideo, AdsActionType actionType = AdsActionType.Rewarded)
    {
        _showType = showType;
        _actionType = actionType;
        _eventSource = eventSource;
    }

    public AdsShowType ShowType { get { return _showType; } }
    public AdsActionType ActionType { get { return _actionType; } }

    public object EventSource { get { return _eventSource; } }

    public bool IsRewardedVideo { get { return _showType == AdsShowType.RewardedVideo; } }

    public bool IsBannerAd { get { return _showType == AdsShowType.BannerAd; } }

    public bool IsInterstitialAd { get { return _showType == AdsShowType.InterstitialAd; } }

    public bool IsNativeAd { get { return _showType == AdsShowType.NativeAd; } }
}
