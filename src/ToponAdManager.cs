/*
 * Wraps the AnyThink (TopOn) ads SDK for rewarded video, interstitial, native and banner ads
 * behind one manager. Initlaize reads the app credentials and placement ids from Zalrevik.Env and
 * defers Init, which on Android or iOS sets up the SDK, submits per-network consent maps and
 * starts the first load of every format. Each Show method records an AdContext keyed by format in
 * _adContextMap, replacing any earlier one for that format. The nested listener classes turn SDK
 * callbacks into OnAdShown, OnAdReward, OnAdClicked and OnAdClosed, which look up that context and
 * dispatch an AdsEvent through StrangeIocUtils. Reward, click and close are reported at most once
 * per context, and several callbacks also start the next load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AnyThinkAds.Api;
using AnyThinkAds.Demo;
using AnyThinkAds.ThirdParty.MiniJSON;
using UnityEngine;
using UnityEngine.UI;

/*
 * TopOn广告管理
*/
public class ToponAdManager :AdsServiceLike
{

	/// <summary>
	/// Default placement ids that Initlaize overwrites from Zalrevik.Env; every load, show and
	/// readiness call reads these fields, so Initlaize must run before Init.
	/// </summary>
	private string mPlacementId_rewardVideo_all  = "YOUR_TOPON_REWARDED_VIDEO_PLACEMENT_ID";
	private string mPlacementId_interstitial_all = "YOUR_TOPON_INTERSTITIAL_PLACEMENT_ID";
	private string mPlacementId_interstitial_image = "YOUR_TOPON_INTERSTITIAL_IMAGE_PLACEMENT_ID";
	private string mPlacementId_native_all       = "YOUR_TOPON_NATIVE_PLACEMENT_ID";
    private string mPlacementId_banner_all = "YOUR_TOPON_BANNER_PLACEMENT_ID";


    /// <summary>
    /// Credentials passed to ATSDKAPI.initSDK; the defaults here are replaced in Initlaize before
    /// Init can run.
    /// </summary>
    private string _anyThinkAdsAppId = "YOUR_TOPON_APP_ID";

    private string _anyThinkAdsAppKey = "YOUR_TOPON_APP_KEY";
    /// <summary>
    /// Minimum age in seconds of the last rewarded load request before ReloadVideoIfNecessary will
    /// issue another one.
    /// </summary>
    private float _checkReloadRewardVideoTime = 30;
    /// <summary>
    /// Time.time recorded by LoadVideo at each rewarded load request.
    /// </summary>
    private float _loadRewardVideoTime;
	/// <summary>
	/// Listeners are created lazily by the first load of their format and registered with the SDK
	/// once; the null check on each field is what keeps registration to a single call.
	/// </summary>
	private RewardedVideoListener _rewardedVideoListener;
	private NativeAdListener _nativeAdListener;
    private InterstitialAdListener _interstitialAdListener;

    private BannerCallback bannerCallback;
    /// <summary>
    /// Holds at most one context per format, so a newer show request of the same format replaces
    /// the older one and resets its counters.
    /// </summary>
    private readonly IDictionary<AdsShowType, AdContext> _adContextMap = new Dictionary<AdsShowType, AdContext>();

    public int sdkType;
    internal Zalrevik.IEnvironment environment;


	//--------------------------------------------------------------------//
	// Initialize
	//--------------------------------------------------------------------//

	private class SdkInitListener : ATSDKInitListener
	{

		/*
		* SDK初始化成功
		*/
		public void initSuccess() {
			// Only logs; Init issues its load requests right after initSDK without waiting for
			// this callback, and no field records whether setup succeeded.
			Debug.Log("[Ad.InitListener] Developer callback SDK initSuccess");
		}

		/*
		* SDK初始化失败
		*/
		public void initFail(string msg) {
			Debug.Log("[Ad.InitListener] Developer callback SDK initFail:" + msg);
		}
	}

    /*
     * ================================================
     * 全屏插屏
     * ================================================
     */
    private class InterstitialAdListener : ATInterstitialAdListener
    {
        /// <summary>
        /// Back-reference through which every callback reaches the manager's load methods and event
        /// handlers.
        /// </summary>
        private readonly ToponAdManager _adManager;

        public InterstitialAdListener(ToponAdManager adManager)
        {
            _adManager = adManager;
        }

        /*
         * 全屏插屏的点击回调
         */
        public void onInterstitialAdClick(string unitId)
        {
            Debug.Log("[Ad.IAListener] callback onInterstitialAdClick :" + unitId);
            if(null != _adManager)
            {
                // Forwards to OnAdClicked, which dispatches Clicked only for the first click on
                // the current interstitial context.
                _adManager.OnAdClicked(AdsShowType.InterstitialAd);
            }
        }

        /*
         * 全屏插屏的关闭回调（点击广告关闭按钮、返回键时触发）
         */
        public void onInterstitialAdClose(string unitId)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdClose :" + unitId);
            // Reloads the unit that just closed so the next show can run at once, then reports a
            // reward: for interstitials the close is what runs the onSuccess passed to
            // ShowInterstitialAd, so the caller continues only after the ad is dismissed.
            _adManager.LoadInterstitialAd(unitId);
            _adManager.OnAdReward(AdsShowType.InterstitialAd);
        }

        /*
         * 全屏插屏视频播放结束的回调
         */
        public void onInterstitialAdEndPlayingVideo(string unitId)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdEndPlayingVideo :" + unitId);
        }

        /*
         * 全屏插屏视频播放出现异常的回调
         */
        public void onInterstitialAdFailedToPlayVideo(string unitId, string code, string message)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdFailedToPlayVideo :" + unitId + "--code:" + code + "--msg:" + message);
        }

        /*
         * 全屏插屏的加载成功回调（全屏插屏广告请求成功且广告物料缓存成功）
         */
        public void onInterstitialAdLoad(string unitId)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdLoad :" + unitId);
            // isShowInterstitial is set by ShowInterstitialAd when no ad was ready; it is cleared
            // after any successful load, so only the first load after a request is shown, and the
            // reloads started on close stay cached.
            if (_adManager.isShowInterstitial)
            {
                ATInterstitialAd.Instance.showInterstitialAd(unitId);
            }
            _adManager.isShowInterstitial = false;
        }
        /*
         * 全屏插屏的加载失败回调
         */
        public void onInterstitialAdLoadFail(string unitId, string code, string message)
        {
            // A failed load leaves isShowInterstitial set, so a pending show request is served by
            // the next successful interstitial load.
            Debug.Log("[Ad.IAListener]  onInterstitialAdLoadFail :" + unitId + "--code:" + code + "--msg:" + message);
        }
        /*
         * 全屏插屏的展示回调，如果重复展示同一条广告，会多次回调
         */
        public void onInterstitialAdShow(string unitId)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdShow :" + unitId);
        }

        /*
         * 全屏插屏视频开始播放的回调
         */
        public void onInterstitialAdStartPlayingVideo(string unitId)
        {
            Debug.Log("[Ad.IAListener]  onInterstitialAdStartPlayingVideo :" + unitId);
        }

        /*
         * 全屏插屏展示失败的回调
         */
        public void onInterstitialAdFailedToShow(string unitId)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToShow :" + unitId);
        }
    }

    /*
	* ================================================
	* 激励视频
	* ================================================
	*/
    private class RewardedVideoListener : ATRewardedVideoListener
    {
		/// <summary>
		/// Back-reference used to report playback events and to reload after a close.
		/// </summary>
		private readonly ToponAdManager _adManager;

		public RewardedVideoListener(ToponAdManager adManager)
		{
			_adManager = adManager;
		}
        /*
		* 激励视频加载完成
		*/
		public void onRewardedVideoAdLoaded(string unitId) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdLoaded------");
		}

		/*
		* 激励视频加载失败
		*/
		public void onRewardedVideoAdLoadFail(string unitId, string code, string message) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
		}

		/*
		* 视频开始播放
		*/
		public void onRewardedVideoAdPlayStart(string unitId) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayStart------");
			if(null != _adManager)
			{
				// Play start is the point where the rewarded ad counts as shown; OnAdShown
				// dispatches only when the context has an event source.
				_adManager.OnAdShown(AdsShowType.RewardedVideo);
            }
		}

		/*
		* 视频播放结束
		*/
		public void onRewardedVideoAdPlayEnd(string unitId) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayEnd------");
		}

		/*
		* 视频播放失败
		*/
		public void onRewardedVideoAdPlayFail(string unitId, string code, string message) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
		}

		/*
		* 视频播放关闭
		*/
		public void onRewardedVideoAdPlayClosed(string unitId, bool isReward) {
			Debug.Log("[Ad.RVListener] onRewardedVideoAdPlayClosed------isReward:" + isReward);
            // Starts the next rewarded load before reporting the close, so a fresh ad is being
            // fetched while the caller handles Closed.
            _adManager.LoadVideo();
            if (null != _adManager)
			{
				_adManager.OnAdClosed(AdsShowType.RewardedVideo);
            }
		}

		/*
		* 视频点击
		*/
		public void onRewardedVideoAdPlayClicked(string unitId) {
			Debug.Log("[Ad.RVListener] onRewardVideoAdPlayClicked------");
			if(null != _adManager)
			{
				_adManager.OnAdClicked(AdsShowType.RewardedVideo);

            }
		}

		/*
		* 视频奖励
		*/
		public void onReward(string unitId) {
			Debug.Log("[Ad.RewardedVideoCallback] onReward------");
			if(null != _adManager)
			{
				// The reward callback is what runs the onSuccess passed to ShowVideo, and only the
				// first reward per context does so.
				_adManager.OnAdReward(AdsShowType.RewardedVideo);
            }
		}
	}

	/*
	* ================================================
	* 信息流广告
	* ================================================
	*/
	private class NativeAdListener : ATNativeAdListener
	{
		/// <summary>
		/// Back-reference used to report native events and to request the next native ad.
		/// </summary>
		private readonly ToponAdManager _adManager;

		public NativeAdListener(ToponAdManager adManager)
		{
			_adManager = adManager;
		}
		/*
		* 广告请求成功
		*/
		public void onAdLoaded(string unitId) {
			Debug.Log("[Ad.NADListener] onAdLoaded------:" + unitId);
		}

		/*
		* 广告请求失败
		*/
		public void onAdLoadFail(string unitId, string code, string message) {
			Debug.Log("[Ad.NADListener] onAdLoadFail------:" + unitId + "--code:" + code + "--msg:" + message);
		}

		/*
		* 广告曝光
		*/
		public void onAdImpressed(string unitId) {
			Debug.Log("[Ad.NADListener] onAdImpressed------:" + unitId);
			if(null != _adManager)
			{
				_adManager.OnAdShown(AdsShowType.NativeAd);
                // Each impression reports Shown and loads the next native ad so one is ready for a
                // later ShowNativeAd; OnAdShown has no counter, so this and onAdVideoStart can
                // both dispatch Shown for one ad.
                _adManager.LoadNativeAd();
            }
		}

		/*
		* 广告点击
		*/
		public void onAdClicked(string unitId) {
			Debug.Log("[Ad.NADListener] onAdClicked------:" + unitId);
			if(null != _adManager)
			{
				_adManager.OnAdClicked(AdsShowType.NativeAd);
            }
		}

		/*
		* 视频播放开始
		*/
		public void onAdVideoStart(string unitId) {
			Debug.Log("[Ad.NADListener] onAdVideoStart------:" + unitId);
			if(null != _adManager)
			{
				_adManager.OnAdShown(AdsShowType.NativeAd);
                // Same as the impression path: reports Shown and begins loading the following
                // native ad.
                _adManager.LoadNativeAd();
            }
		}

		/*
		* 视频播放结束
		*/
		public void onAdVideoEnd(string unitId) {
			Debug.Log("[Ad.NADListener] onAdVideoEnd------:" + unitId);
			if(null != _adManager)
			{
				// For native video the end of playback is reported as Closed, counted once per
				// context.
				_adManager.OnAdClosed(AdsShowType.NativeAd);
            }
		}

		/*
		* 视频播放进度
		*/
		public void onAdVideoProgress(string unitId, int progress) {
			Debug.Log("[Ad.NADListener] onAdVideoProgress------:" + unitId);
		}
    }


    /*
    * ================================================
    * banner
    * ================================================
    */
    private class BannerCallback : ATBannerAdListener
    {
        private readonly ToponAdManager _adManager;
        /// <summary>
        /// Keeps the manager so banner events can be reported and the banner reloaded.
        /// </summary>
        public BannerCallback(ToponAdManager adManager)
        {
            _adManager = adManager;
        }
        /*
         * The banner ad auto-refresh successfully.
         */
        public void onAdAutoRefresh(string unitId) {
            Debug.Log("Developer callback onAdAutoRefresh :" + unitId);
        }

        /*
         * The banner ad auto-refresh failed.
         */
        public void onAdAutoRefreshFail(string unitId, string code, string message) {
            Debug.Log("Developer callback onAdAutoRefreshFail : " + unitId + "--code:" + code + "--msg:" + message);
        }

        /*
         * The banner ad was clicked.
         */
        public void onAdClick(string unitId) {
            Debug.Log("Developer callback onAdClick :" + unitId);
            if (null != _adManager)
            {
                _adManager.OnAdClicked(AdsShowType.BannerAd);
                // After reporting the click, loadBannerAd removes the current banner and requests
                // a new one, which onAdLoad then places on screen.
                _adManager.loadBannerAd();
            }
        }

        /*
         * The banner ad closed.
         */
        public void onAdClose(string unitId) {
            Debug.Log("Developer callback onAdClose :" + unitId);
            if (null != _adManager)
            {
                // Closed is dispatched only the first time per BannerAd context.
                _adManager.OnAdClosed(AdsShowType.BannerAd);
            }
           
        }
        /*
         * The banner ad impression.
         */
        public void onAdImpress(string unitId) {
            Debug.Log("Developer callback onAdImpress :" + unitId);
            if (null != _adManager)
            {
                // OnAdShown finds a context only if one was registered for BannerAd; ShowBannerAd
                // does not register one.
                _adManager.OnAdShown(AdsShowType.BannerAd);
            }          
        }

        /*
         * The banner ad is loaded.
         */
        public void onAdLoad(string unitId) {
            Debug.Log("Developer callback onAdLoad :" + unitId);
            if (null != _adManager)
            {
                // Every successful banner load, including reloads after clicks, immediately places
                // the banner at the bottom centre.
                _adManager.ShowBannerAd();
            }            
        }

        /*
         * The banner ad failed to load.
         */
        public void onAdLoadFail(string unitId, string code, string message) {
            Debug.Log("Developer callback onAdLoadFail : : " + unitId + "--code:" + code + "--msg:" + message);
        }

        public void onAdCloseButtonTapped(string unitId) {
            Debug.Log("onAdCloseButtonTapped : : " + unitId);
        }
    }
    /// <summary>
    /// Per-request record that ties SDK callbacks back to the caller's event source and success
    /// callback.
    /// </summary>
    private class AdContext
    {
        public readonly object AdsEventSource;
        public readonly AdsShowType ShowType;
        public readonly Action Callback;
        public string UnitId;
        /// <summary>
        /// Counters start at zero and are only used to let the first click, reward and close of a
        /// request dispatch; later ones are counted but ignored.
        /// </summary>
        public int ClickTimes;
        public int RewardTimes;
        public int CloseTimes;
        public AdContext(object adsEventSource, AdsShowType showType, Action callback)
        {
            AdsEventSource = adsEventSource;
            ShowType = showType;
            Callback = callback;
        }
    }


    public void Initlaize()
	{
	
        // Reads the app id, app key and each placement id from Zalrevik.Env by key.
        _anyThinkAdsAppId =  Zalrevik.Env.Get("social.top-on.app-id");
        _anyThinkAdsAppKey = Zalrevik.Env.Get("social.top-on.app-key");
        Debug.Log("[Ad] _anyThinkAdsAppId: " + _anyThinkAdsAppId);
        mPlacementId_rewardVideo_all = Zalrevik.Env.Get("social.top-on.rewardVideo-all");
        Debug.Log("[Ad] mPlacementId_rewardVideo_all: " + mPlacementId_rewardVideo_all);
        mPlacementId_interstitial_all = Zalrevik.Env.Get("social.top-on.interstitial-all");
        mPlacementId_interstitial_image = Zalrevik.Env.Get("social.top-on.interstitial-image");
        mPlacementId_native_all = Zalrevik.Env.Get("social.top-on.native-all");
        mPlacementId_banner_all = Zalrevik.Env.Get("social.top-on.banner-all");


        // Init is handed to AsyncTaskUtils.Invoke with a 2.0f argument rather than run here, so
        // nothing is loaded when Initlaize returns.
        AsyncTaskUtils.Invoke(Init, 2.0f);

        
	}
	private void Init()
	{

		Debug.Log("[Ad] Init: ");

		// On other platforms Init does nothing; the show methods there report a reward at once
		// instead of calling the SDK.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {

          
            // Order matters: the SDK is set up and consent submitted before any load request is
            // issued.
            ATManager.loadToolsPlugins ();
			InitSDK ();
			ShowGDPRAuth ();
			LoadVideo ();
            // Setting curInterstitial here means the first ShowInterstitialAd finds the same
            // placement and can show a cached ad instead of reloading.
            curInterstitial = mPlacementId_interstitial_all;
            LoadInterstitialAd(curInterstitial);
			LoadNativeAd ();
            // The banner load gets its own further 0.5f deferral through AsyncTaskUtils.Invoke.
            AsyncTaskUtils.Invoke(loadBannerAd, 0.5f);

        }
    }
	private void InitSDK()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log ("[Ad] Developer Version of the runtime: " + Application.unityVersion);

			Debug.Log ("[Ad] Developer init sdk");
			Debug.Log ("[Ad] Developer Screen size : {" + Screen.width + ", " + Screen.height + "}");

            //setChannel目前非必传.
            ATSDKAPI.setChannel ("unity3d_test_channel");
            //PIDv2版本才支持initCustomMap.
            Dictionary<string, string> map = new Dictionary<string, string> ();
            // Custom key-value map handed to the SDK before initialisation.
            map.Add ("unity3d_data", "test_data");
            ATSDKAPI.initCustomMap (map);

            //初始化前设置代码块相关
            ATSDKAPI.setLogDebug(true);

            // Uses the credentials read in Initlaize; the listener only logs the outcome.
            ATSDKAPI.initSDK (_anyThinkAdsAppId, _anyThinkAdsAppKey, new SdkInitListener ());
		}

	}
	// 向各广告网络提交GDPR授权信息.
	private void ShowGDPRAuth()
	{
		Debug.Log ("[Ad] Developer showGDPRAuth");
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AddNetworkGDPR ();
		}
	}
	/// <summary>
	/// 为各广告网络添加GDPR信息.
	/// </summary>
	private void AddNetworkGDPR()
	{
		Debug.Log("[Ad] Developer addNetworkGDPR");

		// Each numeric network id gets its own newly built map of string keys and string values,
		// passed to addNetworkGDPRInfo exactly as written here.
		Dictionary<string, object> gdtMap = new Dictionary<string, object>();
		gdtMap.Add("ConsentStaus", "true");//"true"：授权，"false"：拒绝授权
		ATSDKAPI.addNetworkGDPRInfo(2, gdtMap);


		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("GDPRAvailable", "true");
		gdtMap.Add ("GDPRScope", "1");
		// Maps may carry more than one entry; both pairs go to the same network id in one call.
		ATSDKAPI.addNetworkGDPRInfo (3, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("ConsentString", "");
		gdtMap.Add ("GDPRScope", "true");
		ATSDKAPI.addNetworkGDPRInfo (4, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("HasUserConstent", "true");
		ATSDKAPI.addNetworkGDPRInfo (5, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("GDPRAvailable", "1");
		ATSDKAPI.addNetworkGDPRInfo (6, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("Consent", "true");;
		ATSDKAPI.addNetworkGDPRInfo (7, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("restrictData", "true");;
		ATSDKAPI.addNetworkGDPRInfo (9, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("userConsent", "1");
		gdtMap.Add ("subjectGDPR", "true");
		ATSDKAPI.addNetworkGDPRInfo (10, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("Consent", "true");;
		ATSDKAPI.addNetworkGDPRInfo (11, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("GDPRConsent", "true");;
		ATSDKAPI.addNetworkGDPRInfo (12, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("Consent", "true");;
		ATSDKAPI.addNetworkGDPRInfo (13, gdtMap);

		gdtMap = new Dictionary<string, object> ();
		gdtMap.Add ("GDPRConstentString", "1");
		gdtMap.Add ("GDPRRequired", "true");;
		ATSDKAPI.addNetworkGDPRInfo (14, gdtMap);

	}
	/// <summary>
	/// Builds a map from a numeric id written as a string to JSON text; most entries serialise an
	/// empty dictionary, and only the last three carry option values.
	/// </summary>
	private Dictionary<String, object> AddSetting()
	{
		Dictionary<String, object> settings = new Dictionary<String, object>();


		Dictionary<String, object> gdtMap = new Dictionary<String, object> ();
		// Json.Serialize turns each dictionary into a JSON object string, so the SDK receives text
		// rather than nested dictionaries.
		settings.Add(2.ToString(), Json.Serialize(gdtMap));

		Dictionary<String, object> iMap = new Dictionary<String, object> ();
		settings.Add(6.ToString(), Json.Serialize(iMap));

		Dictionary<String, object> jMap = new Dictionary<String, object> ();
		settings.Add(5.ToString(), Json.Serialize(jMap));

		Dictionary<String, object> tappxMap = new Dictionary<String, object> ();
		settings.Add(4.ToString(), Json.Serialize(tappxMap));

		Dictionary<String, object> iqiyiMap = new Dictionary<String, object> ();
		settings.Add(3.ToString(), Json.Serialize(iqiyiMap));

		Dictionary<String, object> buzzMap = new Dictionary<String, object> ();
		settings.Add(7.ToString(), Json.Serialize(buzzMap));

		Dictionary<String, object> inmobiMap = new Dictionary<String, object> ();
		settings.Add(9.ToString(), Json.Serialize(inmobiMap));

		Dictionary<String, object> unityMap = new Dictionary<String, object> ();
		settings.Add(10.ToString(), Json.Serialize(unityMap));

        Dictionary<String, object> vunglleMap = new Dictionary<String, object>();
        settings.Add(11.ToString(), Json.Serialize(vunglleMap));

        Dictionary<String, object> applovinMap = new Dictionary<String, object>();
        settings.Add (12.ToString(), Json.Serialize(applovinMap));

		Dictionary<String, object> pangleMap = new Dictionary<String, object> ();
		pangleMap.Add ("orientation", 1);
		pangleMap.Add ("isSoundEnable", true);
		pangleMap.Add ("isBackButtonImmediatelyEnable", false);
		settings.Add(13.ToString(), Json.Serialize(pangleMap));

		Dictionary<String, object> mintegralMap = new Dictionary<String, object>();
		mintegralMap.Add("enableConfirmationDialog", false);
		mintegralMap.Add("enableResultsDialog", false);
		settings.Add(14.ToString(), Json.Serialize(mintegralMap));

		Dictionary<String, object> facebookMap = new Dictionary<String, object>();
		facebookMap.Add("requirePermission", true);
		facebookMap.Add("orientation", 1);
		facebookMap.Add("supportDeepLink", true);
		facebookMap.Add("rewardName", "金币");
		facebookMap.Add("rewardCount", 1);
		settings.Add(15.ToString(), Json.Serialize(facebookMap));
		// LoadVideo passes this map to addsetting only on its first run, so later changes here
		// need a fresh manager to take effect.
		return settings;
	}

	#region 激励视频        

	public void LoadVideo()
	{
		// First call only: registers the listener and the per-network settings, so repeated loads
		// do not re-register them.
		if (_rewardedVideoListener == null)
		{
			_rewardedVideoListener = new RewardedVideoListener(this);
			Debug.Log ("[Ad.RV] Developer init video....unitId:" + mPlacementId_rewardVideo_all);
			ATRewardedVideo.Instance.setListener (_rewardedVideoListener); 
			ATRewardedVideo.Instance.addsetting (mPlacementId_rewardVideo_all, AddSetting());
		}
		// The same fixed key-value extras are sent with every rewarded load request.
		Dictionary<string, string> localExtra = new Dictionary<string, string>();
		localExtra.Add("age", "22");
		localExtra.Add("sex", "lady");
		localExtra.Add ("rv", "1");


		Debug.LogFormat ("[Ad.RV] LoadVideo.");
		ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardVideo_all, localExtra);
		// Stamping the time after the request lets ReloadVideoIfNecessary throttle repeated loads.
		_loadRewardVideoTime = Time.time;
	}

	private void ReloadVideoIfNecessary()
	{
		// A ready ad means no reload is needed, whatever its age.
		if (IsVideoReady ()) {
			return;
		}

		// Example: a load at Time.time 10 checked at 25 gives 15, not above 30, so nothing
		// happens; checked at 45 it gives 35 and LoadVideo runs again.
		if (Time.time - _loadRewardVideoTime>_checkReloadRewardVideoTime) {
			LoadVideo ();
		}
	}

	public void ShowRewarded(object adsEventSource, VoidCallback onSuccess)
	{
		// Alias of ShowVideo with the same context and callback handling.
		ShowVideo(adsEventSource, onSuccess);
	}

	public void ShowVideo(object adsEventSource,VoidCallback onSuccess)
	{
       
        Debug.Log("测试————————————————————————————激励播放" );
        // The context is registered before readiness is checked; when no ad is ready the call
        // returns without showing or calling back, and the context stays until the next show
        // replaces it.
        AddAdContext(adsEventSource, AdsShowType.RewardedVideo, onSuccess);
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if(!IsVideoReady())
			{
                
                ReloadVideoIfNecessary ();
				return;
			}
			Debug.Log("[Ad.RV] Developer show video....");
			// After this, playback start, reward and close arrive through RewardedVideoListener
			// and are matched to the context registered above.
			ATRewardedVideo.Instance.showAd(mPlacementId_rewardVideo_all);

		} else{

			// Off device the reward is reported at once, so onSuccess runs before ShowVideo
			// returns.
			OnAdReward(AdsShowType.RewardedVideo);
        }
	}

	public bool IsRewardedReady()
	{
        return IsVideoReady();
    }

    public bool IsVideoReady()
    {
		// Each readiness check also writes a log line.
		bool isReady = ATRewardedVideo.Instance.hasAdReady(mPlacementId_rewardVideo_all);
		Debug.LogFormat ("[Ad.RV] IsVideoReady ....{0}", isReady);

		return isReady;
	}
	#endregion
    #region 插屏
    public bool IsInterstitialReady()
    {
        // Checks curInterstitial, which stays empty until Init or the first ShowInterstitialAd
        // sets it.
        return ATInterstitialAd.Instance.hasInterstitialAdReady(curInterstitial);
    }

    /// <summary>
    /// Placement last chosen for loading; ShowInterstitialAd compares against it to decide whether
    /// a fresh load is needed.
    /// </summary>
    string curInterstitial = "";

    public void LoadInterstitialAd(string placementId)
    {
        // The listener is registered on the first load only; later loads reuse it.
        if (_interstitialAdListener == null)
        {
            _interstitialAdListener = new InterstitialAdListener(this);
            ATInterstitialAd.Instance.setListener(_interstitialAdListener);
        }
        Dictionary<string, string> localExtra = new Dictionary<string, string>();
        localExtra.Add("age", "22");
        localExtra.Add("sex", "lady");
        localExtra.Add("interstitial", "3");
        Debug.LogFormat("[Ad.IA] loadInterstitialAd.");
        // Loads the given placement; curInterstitial is not changed here, so callers set it
        // themselves.
        ATInterstitialAd.Instance.loadInterstitialAd(placementId, localExtra);
    }

    /// <summary>
    /// Set when a show request could not be served at once, so onInterstitialAdLoad shows the next
    /// loaded ad.
    /// </summary>
    private bool isShowInterstitial;

    public void ShowInterstitialAd(object adsEventSource, VoidCallback onSuccess)
    {
        // isImage is fixed at false, so the full interstitial placement is always chosen below.
        bool isImage = false;
        Debug.Log("测试————————————————————————————插屏播放");
        // Registering the context first means the close of whichever ad ends up shown runs this
        // request's onSuccess.
        AddAdContext(adsEventSource, AdsShowType.InterstitialAd, onSuccess);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
            Debug.LogFormat("[Ad.IA] showInterstitialAd.");
            isShowInterstitial = false;
            string cur = "";
            if (isImage)
            {
                cur = mPlacementId_interstitial_image;
            }
            else
            {
                cur = mPlacementId_interstitial_all;
            }
            // Example: a show before Init has curInterstitial "" versus the full placement, so it
            // switches, sets the flag and loads, and the ad appears when onInterstitialAdLoad
            // fires.
            if (curInterstitial != cur )
            {
                curInterstitial = cur;
                isShowInterstitial = true;
                LoadInterstitialAd(curInterstitial);
            }            
            else if (ATInterstitialAd.Instance.hasInterstitialAdReady(curInterstitial))
            {
                // Same placement and an ad is cached: shown at once, and the flag stays false.
                ATInterstitialAd.Instance.showInterstitialAd(curInterstitial);
            }
            else
            {
                // Same placement but nothing cached: load and show on arrival.
                isShowInterstitial = true;
                LoadInterstitialAd(curInterstitial);
            }
            
        }
        else
        {
            // Off device the reward is reported at once, so onSuccess runs synchronously.
            OnAdReward(AdsShowType.InterstitialAd);
        }
    }
    #endregion

    #region 原生广告
    public void LoadNativeAd()
	{
		Debug.Log ("[Ad.NAD] Developer load native, unit id = " + mPlacementId_native_all);
		// The listener is registered once; later calls only send new load requests.
		if (_nativeAdListener == null) 
		{
			_nativeAdListener = new NativeAdListener(this);
			ATNativeAd.Instance.setListener (_nativeAdListener); 
		}
		Dictionary<string, string> localExtra = new Dictionary<string, string>();
		// These keys are set on the placement through setLocalExtra before loading and are kept
		// apart from the request extras passed to loadNativeAd.
		localExtra.Add("gdtadtype", "3"); // #gdt广告样式图片视频都兼容.
		localExtra.Add("gdtad_width", "-1");
		localExtra.Add("gdtad_height", "-1");
		localExtra.Add("tt_image_wdith", "690"); // #pangle广告样式图片.
		localExtra.Add("tt_image_height", "388");
		ATNativeAd.Instance.setLocalExtra(mPlacementId_native_all, localExtra);
		Dictionary<string, string> ulocalExtra = new Dictionary<string, string>();
		ulocalExtra.Add("age", "22");
		ulocalExtra.Add("sex", "lady");
		ulocalExtra.Add ("native", "0");
		ATNativeAd.Instance.loadNativeAd(mPlacementId_native_all, ulocalExtra);
	}

	public void ShowNativeAd(object adsEventSource, Rect nativeAdRect)
	{
        Debug.Log("测试————————————————源生播放");
        // A null callback means native ads never run caller code; their context only feeds Shown,
        // Clicked and Closed dispatches.
        AddAdContext(adsEventSource, AdsShowType.NativeAd, null);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (ATNativeAd.Instance.hasAdReady (mPlacementId_native_all)) {
				Debug.Log ("Developer renderAdToScene--->");
				
				ShowATNativeAdView (nativeAdRect);
			} else {
				// When nothing is ready the ad is only loaded, not rendered; the caller has to
				// call ShowNativeAd again once it is ready.
				LoadNativeAd ();
			}
		}
	}

	/// <summary>
	/// Shows the AT native ad view.
	/// </summary>
	public void ShowATNativeAdView(Rect nativeAdRect)
	{
		Debug.Log("[Ad.NAD] Developer show native....");

		ATNativeConfig nativeAdConfiguration = new ATNativeConfig();
		string bgColor = "#00000000";
		string btnColor = "#ffffff";

		// The casts truncate the float rect, so fractional positions and sizes are dropped.
		int parentX = (int)nativeAdRect.x;//父控件展示区域

		int parentY = (int)nativeAdRect.y;
		int width = (int)nativeAdRect.width;
		int height = (int)nativeAdRect.height;

		int x = parentX;//子控件展示区域
		int y = parentY;
		int w = width;
		int h = height;
		int textSize = 17;

		//父控件layout
		nativeAdConfiguration.parentProperty = new ATNativeItemProperty(x, y, w, h, bgColor, btnColor, textSize);

		//广告logo区域
		x = 0;
		// The logo area gets zero position and size.
		y = 0;
		w = 0;
		h = 0;
		textSize = 17;
		nativeAdConfiguration.adLogoProperty = new ATNativeItemProperty(x, y, w, h, bgColor, btnColor, textSize);

		//应用图标区域
		x = 0; //相对于父控件的左上角
		y = 0; //相对于父控件的左上角
		w = 0;
		h = 0;
		textSize = 17;
		// The app icon area is zero-sized as well.
		nativeAdConfiguration.appIconProperty = new ATNativeItemProperty(x, y, w, h, bgColor, btnColor, textSize);


		//下载控件
		x = 0;
		// The button sits 245 px above the bottom edge and is centred across. For a 600-wide rect,
		// x = (600-450)/2 = 75. Rects narrower than 450 give a negative x, and ones shorter
		// than 245 give a negative y.
		y = height - 245;
		// The button width is fixed at 450 whatever the rect width.
		w = 450;
		h = 100;
		//按钮应该在x轴正中
		x = (width - w)/2;
		// The button uses its own colours instead of the shared bgColor and btnColor.
		nativeAdConfiguration.ctaButtonProperty = new ATNativeItemProperty(x, y, w, h, "#E5A63D", "#ffffff", textSize);
//        按钮背景颜色 #E5A63D橘红色.

		//描述控件
		x = 0;
		// Example: for a rect 800 high the description runs from 445 to 495, above the button at
		// 555.
		y = height - 355;
		w = width;
		h = 50;
		textSize = 12;
		nativeAdConfiguration.descProperty = new ATNativeItemProperty(x, y, w, h, bgColor, "#777777", textSize);

		//主图控件区域
		x = 0;
		y = 0;
		w = width;
		h = height;
		// The main image covers the whole parent area, so the title, description and button are
		// laid out over it.
		nativeAdConfiguration.mainImageProperty = new ATNativeItemProperty(x, y, w, h, "#ffffff", "#000000", textSize);

		//标题控件
		x = 0;
		y = 0;
		w = width;
		h = 50;
		textSize = 12;
		// The title is a 50-high strip across the top of the parent area.
		nativeAdConfiguration.titleProperty = new ATNativeItemProperty(x, y, w, h, bgColor, "#777777", textSize);

		ATNativeAdView nativeAdView = new ATNativeAdView(nativeAdConfiguration);

		// 保存ATNativeAdView对象,关闭时使用.
		ATManager.anyThinkNativeAdView = nativeAdView;

		// The view is rendered for the native placement with the layout built above.
		ATNativeAd.Instance.renderAdToScene(mPlacementId_native_all, nativeAdView);
	}

    public void CloseNativeAd()
    {
        CleanNativeAdView();
    }

    public void CleanNativeAdView()
	{
        Debug.Log("测试————————————————————————————源生关闭");
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("[Ad.NAD] CleanNativeAdView.");
			// Passes the view stored by ShowATNativeAdView, so a clean matches the last render
			// made through this manager.
			ATNativeAd.Instance.cleanAdView(mPlacementId_native_all, ATManager.anyThinkNativeAdView);
		}
	}

    public bool IsNativeAdReady()
    {
		// Each readiness check also writes a log line.
		bool isReady = ATNativeAd.Instance.hasAdReady(mPlacementId_native_all);
		Debug.LogFormat ("[Ad.NAD] IsNativeAdReady:{0}", isReady);

		return isReady;
	}
	#endregion


    #region banner广告
    public void loadBannerAd()
    {

        Debug.Log("[Ad] loadBannerAd: ");

        // Removing first means each load replaces the banner currently on screen instead of
        // stacking another one.
        removeBannerAd();
        
        if (bannerCallback == null)
        {
            bannerCallback = new BannerCallback(this);
            // The listener is registered on the first banner load only.
            ATBannerAd.Instance.setListener(bannerCallback);
        }

        Dictionary<string, object> localExtra = new Dictionary<string, object>();
        localExtra.Add("age", "22");
        localExtra.Add("sex", "lady");
        localExtra.Add("banner", "2");

        // banner广告的尺寸,按屏幕宽度自定义

        int bannerWidth = 640;
        // Example: a 720 wide screen gives 620 and height 62000/640 = 96 after integer division; a
        // 1440 wide screen gives 1080 and height 168.
        if (Screen.width <= 1080)
        {
            bannerWidth = Screen.width - 100;
        }
        else
        {
            bannerWidth = 1080;
        }
        // Keeps a 640:100 aspect ratio, with integer division rounding the height down.
        int bannerHeight = ((bannerWidth * 100) / 640);

        var size = new ATSize(bannerWidth, bannerHeight, true);
        // The computed size is passed in the load extras under the SDK's size key, along with the
        // fixed pairs above.
        localExtra.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, size);

        // The banner appears only when onAdLoad calls ShowBannerAd.
        ATBannerAd.Instance.loadBannerAd(mPlacementId_banner_all, localExtra);

    }

    // 展示banner广告,位于屏幕底部居中
    public void ShowBannerAd(object adsEventSource = null)
    {

        // Repeats loadBannerAd's size formula so the shown rect matches the size that was loaded.
        int bannerWidth = 640;
        if (Screen.width <= 1080)
        {
            bannerWidth = Screen.width - 100;
        }
        else
        {
            bannerWidth = 1080;
        }
        int bannerHeight = ((bannerWidth * 100) / 640);

        // Centres the banner horizontally; for a 720 wide screen and 620 wide banner, x = 50.
        int bannerX = (Screen.width - bannerWidth)/2;
        // Places the banner flush with the bottom edge of the screen.
        int bannerY = Screen.height - bannerHeight ;

        ATRect myrect = new ATRect(bannerX, bannerY, bannerWidth, bannerHeight, true);

        ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all, myrect);

    }

    // 移除banner广告，再次展示广告得重新加载
    public void removeBannerAd()
    {
        // Called from loadBannerAd before each load, so the banner must be loaded again before it
        // can be shown.
        ATBannerAd.Instance.cleanBannerAd(mPlacementId_banner_all);

    }

    // 隐藏banner广告
    public void hideBannerAd()
    {
        Debug.Log("测试————————————————————————————banner关闭" );
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Hides the banner on device only; on other platforms nothing happens.
            ATBannerAd.Instance.hideBannerAd(mPlacementId_banner_all);
        }
    }

    // 重新显示banner广告
    public void reshowBannerAd()
    {
        Debug.Log("测试————————————————————————————banner播放");
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {         
            // Shows the already loaded banner again without passing a rect.
            ATBannerAd.Instance.showBannerAd(mPlacementId_banner_all);
        }
    }

    #endregion

    /// <summary>
    /// Wraps onSuccess in a lambda that checks for null, so handlers can call Callback without a
    /// check, and overwrites any earlier context for the same format.
    /// </summary>
    private AdContext AddAdContext(object adsEventSource, AdsShowType showType, VoidCallback onSuccess = null)
    {
        var adContext = new AdContext(adsEventSource, showType, () =>
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        });
        _adContextMap[showType] = adContext;
        return adContext;
    }
    /// <summary>
    /// Returns null when no show request has yet been made for the format, and every handler below
    /// then does nothing.
    /// </summary>
    private AdContext GetAdContext(AdsShowType showType)
    {
        if (_adContextMap.ContainsKey(showType))
        {
            return _adContextMap[showType];
        }
        return null;
    }

    private void OnAdShown(AdsShowType showType)
    {
        var adContext = GetAdContext(showType);
        // Shown is dispatched on every call with no counter, and only when the context has an
        // event source; the other handlers dispatch even when the source is null.
        if (adContext != null && adContext.AdsEventSource != null)
        {
            StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(adContext.AdsEventSource, adContext.ShowType, AdsActionType.Shown));
        }
    }

    private void OnAdReward(AdsShowType showType)
    {
        var adContext = GetAdContext(showType);
        if (null != adContext)
        {
            // Example: if a rewarded ad fires onReward twice, the first call runs the callback and
            // dispatches Rewarded, and the second only raises RewardTimes to 2.
            if (adContext.RewardTimes == 0)
            {
                
                if (adContext.Callback != null)
                {
                    adContext.Callback();
                }
                StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(adContext.AdsEventSource, adContext.ShowType, AdsActionType.Rewarded));
            }
            // Counting continues after the first reward, so the counter reflects every reward
            // callback for this context.
            adContext.RewardTimes++;
        }
    }

    private void OnAdClicked(AdsShowType showType)
    {
        var adContext = GetAdContext(showType);
        if (adContext != null)
        {
            // Only the first click for a context dispatches Clicked; later clicks on the same ad
            // only raise ClickTimes.
            if (adContext.ClickTimes == 0)
            {               
                StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(adContext.AdsEventSource, adContext.ShowType, AdsActionType.Clicked));
            }
            adContext.ClickTimes++;
        }
    }

    private void OnAdClosed(AdsShowType showType)
    {
        var adContext = GetAdContext(showType);
        if (adContext != null)
        {
            // Only the first close for a context dispatches Closed; the count resets when the next
            // show request replaces the context.
            if (adContext.CloseTimes == 0)
            {
                StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.Ads_CommonEvent, new AdsEvent(adContext.AdsEventSource, adContext.ShowType, AdsActionType.Closed));
            }
            adContext.CloseTimes++;
        }
    }
}
