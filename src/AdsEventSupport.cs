/*
 * Keeps one ad context per show type and turns ad callbacks into AdsEvent dispatches. A subclass
 * calls AddAdContext when it shows an ad, and the callback methods later look up that context by
 * show type. Reward, click and close callbacks act only on their first call for a context. A later
 * AddAdContext for the same show type replaces the earlier one, which resets its counters.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public abstract class AdsEventSupport
{
    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher EventDispatcher { get; set; }

    protected AdsEventSupport()
    {

    }

    
    /// <summary>
    /// Event key used by the shown and reward dispatches; the click and close dispatches use
    /// Ads_CommonEvent directly.
    /// </summary>
    public object DispatchEventType = ApplicationCmd.Ads_CommonEvent;     

    #region Interstitial/RewardVideo/Banner/splash

    /// <summary>
    /// Holds at most one live context per show type.
    /// </summary>
    private readonly IDictionary<AdsShowType, AdContext> _adContextMap = new Dictionary<AdsShowType, AdContext>();

    protected AdContext AddAdContext(object adsEventSource, AdsShowType showType, VoidCallback onSuccess)
    {
        AdContext ad = new AdContext(adsEventSource, showType, onSuccess);
        // The indexer overwrites any existing entry, so a new ad of the same type starts with
        // fresh counters.
        _adContextMap[showType] = ad;
        return ad;
    }

    protected AdContext GetAdContext(AdsShowType showType)
    {
        // Returns null when no ad of this type was registered, and the callbacks then do nothing.
        if (_adContextMap.ContainsKey(showType))
        {
            return _adContextMap[showType];
        }
        return null;
    }

    protected class AdContext
    {
        public readonly object AdsEventSource;
        public readonly AdsShowType ShowType;
        public readonly VoidCallback Callback;

        public AdContext(object adsEventSource, AdsShowType showType, VoidCallback callback)
        {
            this.AdsEventSource = adsEventSource;
            this.ShowType = showType;
            this.Callback = callback;
        }

        /// <summary>
        /// Counters let each callback act once per context while still recording repeated
        /// callbacks.
        /// </summary>
        public int ClickTimes = 0;
        public int RewardTimes = 0;
        public int CloseTimes = 0;
    }

    /// <summary>
    /// Ads Callback
    /// </summary>
    protected void OnAdShown(AdsShowType showType)
    {
        AdContext ad = GetAdContext(showType);
        // The shown callback also skips dispatch when the context has no event source.
        if (ad != null && ad.AdsEventSource != null)
        {
            StrangeIocUtils.GetContextDispatcher().Dispatch(DispatchEventType, new AdsEvent(ad.AdsEventSource, ad.ShowType, AdsActionType.Shown));
        }
    }

    /// <summary>
    /// Ads Callback
    /// </summary>
    protected void OnAdReward(AdsShowType showType)
    {
        AdContext ad = GetAdContext(showType);
        if (ad != null)
        {
            // Example: two reward callbacks arrive. The first runs Callback, dispatches Rewarded
            // and sets RewardTimes to 1. The second only raises it to 2.
            if (ad.RewardTimes == 0)
            {
                if (ad.Callback != null)
                    ad.Callback();
                StrangeIocUtils.GetContextDispatcher().Dispatch(DispatchEventType, new AdsEvent(ad.AdsEventSource, ad.ShowType, AdsActionType.Rewarded));
            }
            ad.RewardTimes++;
        }
    }

    /// <summary>
    /// Ads Callback
    /// </summary>
    protected void OnAdClicked(AdsShowType showType)
    {
        AdContext ad = GetAdContext(showType);
        if (ad != null)
        {
            if (ad.ClickTimes == 0)
            {
                StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(ad.AdsEventSource, ad.ShowType, AdsActionType.Clicked));
            }
            ad.ClickTimes++;
        }
    }

    private void OnAdClosed(AdsShowType showType)
    {
        AdContext ad = GetAdContext(showType);
        if (ad != null)
        {
            if (ad.CloseTimes == 0)
            {
                StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(ad.AdsEventSource, ad.ShowType, AdsActionType.Closed));
            }
            ad.CloseTimes++;
        }
    }

    #endregion

    

    protected void PublishAdsEvent(object eventSource, AdsShowType showType, AdsActionType actionType)
    {
        // Dispatches through the injected EventDispatcher, so this needs injection to have run
        // first.
        EventDispatcher.Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(eventSource, showType, actionType));
    }
}
