/*
 * Starts the analytics SDKs once the environment and dispatcher are injected, then forwards logins
 * and ad events to whichever SDKs started. TalkingData always starts, while ReYun, AppLog and
 * Play800 depend on environment settings. A null field means that SDK is off, so each call checks
 * it. The channel type is copied from EnvCfg, which must already be resolved.
 */
using System.Collections.Generic;
using Zalrevik;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SdkManager
{
    private AppChannelType _channelType;
    private TalkingDataSdk _talkingDataSdk;
    private ReYunSdk _reYunSdk;
    private AppLogSdk _appLogSdk;
    private Play800Sdk _play800Sdk;
    private IDictionary<object, SdkLike> sdkMap = new Dictionary<object, SdkLike>();

    public AppChannelType ChannelType
    {
        get { return _channelType; }
    }

    [Inject]
    public Zalrevik.IEnvironment environment { get; set; }

    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher dispatcher { get; set; }

    [PostConstruct]
    public void Initialize()
    {
        var env = this.environment;
        _channelType = EnvCfg.ChannelType;

        _talkingDataSdk = new TalkingDataSdk();
        _talkingDataSdk.Init(env["social.talking-data.app-key"], env["social.talking-data.channel-id"]);

        var reyunMissRate = env.GetProperty<int>("social.re-yun.miss-report");
        // A miss-report rate of zero or less always starts ReYun. Otherwise ReYun starts when the
        // rate is at most a random int from 0 to 99. With rate 30, draws of 30 to 99 start it, so
        // about 30 percent of sessions skip it, and a rate of 100 or more never starts it.
        if (reyunMissRate <= 0 || reyunMissRate <= UnityEngine.Random.Range(0, 100))
        {
            _reYunSdk = new ReYunSdk();
            _reYunSdk.init(env["social.re-yun.app-key"], env["social.re-yun.channel-id"]);
        }

        if (env.GetProperty<int>("social.app-log.state") == 1)
        {
            _appLogSdk = new AppLogSdk();
            _appLogSdk.onInitSDK(env["social.app-log.aid"], env["social.app-log.channel-id"]);
        }

        if (env.GetProperty<int>("social.play800.state") == 1)
        {
            _play800Sdk = new Play800Sdk();
            _play800Sdk.SendActivateLog();
        }

        // Every ad event of the ad service (ToponAdManager) is reported here.
        dispatcher.AddListener(ApplicationCmd.Ads_CommonEvent, evt => ReportAdEvent((AdsEvent)evt.data));
    }

    [Deconstruct]
    public void Destroy()
    {
        // Teardown closes only the TalkingData session.
        if (_talkingDataSdk != null)
        {
            _talkingDataSdk.Destroy();
        }
    }

    public void ReportLogin()
    {
        var deviceId = GameUtils.GetDeviceID();
        if (_appLogSdk != null)
        {
            _appLogSdk.onLogin(deviceId);
        }
        if (_play800Sdk != null)
        {
            _play800Sdk.SendLoginLog();
        }
        // TalkingData login goes through the plugin directly, using the device id as an anonymous
        // account.
        TalkingDataPlugin.OnLogin(deviceId, TalkingDataAccountType.ANONYMOUS, "user");
    }

    public void ReportAdEvent(AdsEvent data)
    {
        var adType = ToPlay800AdType(data);
        // Shown is sent to Play800 and AppLog, and Clicked only to Play800. Every other action
        // type is dropped.
        if (data.ActionType == AdsActionType.Shown)
        {
            if (_play800Sdk != null)
            {
                _play800Sdk.SendAdShow(adType);
            }
            if (_appLogSdk != null)
            {
                _appLogSdk.onEventPurchase("ad", data.ShowType.ToString(), data.ActionType.ToString(), 1, data.ActionType.ToString(), 1);
            }
        }
        else if (data.ActionType == AdsActionType.Clicked)
        {
            if (_play800Sdk != null)
            {
                _play800Sdk.SendAdClick(adType);
            }
        }
    }

    private string ToPlay800AdType(AdsEvent data)
    {
        // Reward is the default, so a show type outside the four formats reports as a reward ad.
        var adType = Play800Sdk.AD_TYPE_REWARD;
        if (data.IsBannerAd)
        {
            adType = Play800Sdk.AD_TYPE_BANNER;
        }
        else if (data.IsRewardedVideo)
        {
            adType = Play800Sdk.AD_TYPE_REWARD;
        }
        else if (data.IsInterstitialAd)
        {
            adType = Play800Sdk.AD_TYPE_INTERSTITIAL;
        }
        else if (data.IsNativeAd)
        {
            adType = Play800Sdk.AD_TYPE_NATIVE;
        }
        return adType;
    }
}
