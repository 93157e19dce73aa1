/*
 * Drives the game through the Play harness to check which ad service the config picks, the order
 * in which the ad SDK is started and its show and hide calls, the analytics and report calls made
 * on ad events and at login, and how report URLs are signed. A static Hashtable is put at the
 * front of the shared environment's property sources. Each test sets configuration keys in it
 * before calling Launch, and Dispose empties it after every test so no key reaches the next one.
 * Assertions read the player's log lines through the Count, Request and Query helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using AnyThinkAds.Api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using Xunit;

/// <summary>Ads, analytics SDKs and Play800 reports. Settings are switched through an environment layer.</summary>
public class AdsTests : IDisposable
{
    private static readonly Hashtable Settings = new Hashtable();

    static AdsTests()
    {
        // Play.Server is read and discarded only for the static setup the read triggers, which
        // then happens before the next line changes the shared environment.
        _ = Play.Server;
        ((Zalrevik.AbstractEnvironment)Zalrevik.Env.SharedInstance).propertySources.AddFirst(new Zalrevik.MapPropertySource("ads-tests", Settings));
    }

    public void Dispose() => Settings.Clear();

    /// <summary>
    /// The platform is switched after NewPlayer returns, so only code that reads it later sees
    /// Android, such as the ad start that appears about two seconds into the run; with device false
    /// the platform is left as NewPlayer set it.
    /// </summary>
    private static Play Launch(bool device, string scene = "main")
    {
        // The ad SDK stand-in keeps its state in statics: a new process starts with no ad loaded.
        foreach (var sdk in new object[] { ATRewardedVideo.Instance, ATInterstitialAd.Instance, ATNativeAd.Instance, ATBannerAd.Instance })
            ((HashSet<string>)sdk.GetType().GetField("_loaded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sdk)).Clear();
        var play = Play.NewPlayer(scene);
        if (device) Application.platform = RuntimePlatform.Android;   // as the host's --platform android
        return play;
    }

    /// <summary>
    /// Reads ToponAdManager's private listener from the instance bound for AdsServiceLike, so tests
    /// can fire reward and click callbacks as the SDK would; this assumes the bound service is a
    /// ToponAdManager.
    /// </summary>
    private static ATRewardedVideoListener RewardedListener() => (ATRewardedVideoListener)typeof(ToponAdManager)
        .GetField("_rewardedVideoListener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StrangeIocUtils.GetInstance<AdsServiceLike>());

    /// <summary>
    /// Counts matching lines, not occurrences: two matches on one line count once.
    /// </summary>
    private static int Count(Play play, string fragment) => play.Log.Count(l => l.Contains(fragment));

    /// <summary>
    /// Returns the URL of the latest logged report request containing path, with the log prefix cut
    /// off; Last throws InvalidOperationException if none was logged.
    /// </summary>
    private static string Request(Play play, string path) => play.Log.Last(l => l.StartsWith("send play800 request:") && l.Contains(path)).Substring("send play800 request:".Length);

    /// <summary>
    /// Splits the text after the first '?' on '&amp;' and then on '=', keeping only the part before
    /// any second '='; values stay as logged, not URL-decoded, and a repeated name makes
    /// ToDictionary throw. Example: "u?x=1&amp;y=2" gives {x: "1", y: "2"}.
    /// </summary>
    private static Dictionary<string, string> Query(string url) => url.Substring(url.IndexOf('?') + 1).Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 bytes, the form the sign parameter is compared against.
    /// </summary>
    private static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

    [Fact]
    public void AdsConfigPicksTheServiceByProviderType()
    {
        Settings["ads-provider-type"] = "Demo";
        var play = Launch(device: true);
        // The second refresh has no undo left and asks for an ad, but under Demo no undo comes
        // back within the wait, unlike the default run below.
        play.Do("click StartBtn", "click refreshBtn", "click refreshBtn", "wait 3");
        Assert.True(play.Logged("[Ads] using provider: Demo"));
        Assert.Equal(0, play.Player.UndoNum);
        Assert.False(play.Logged("[TopOn]"));

        // Neither an unknown name nor a number string is accepted as a provider type.
        foreach (var unknown in new[] { "Nope", "7" })
        {
            Settings["ads-provider-type"] = unknown;
            Assert.ThrowsAny<Exception>(() => new AdsConfig { env = Zalrevik.Env.SharedInstance }.Initialize());
        }

        // With the settings cleared the default provider is used. Off device it logs nothing
        // tagged TopOn, yet the ad asked for by the second refresh still grants an undo, so
        // UndoNum returns to 1.
        Settings.Clear();
        play = Launch(device: false);
        play.Do("click StartBtn", "wait 3", "click refreshBtn", "click refreshBtn");
        Assert.Equal(1, play.Player.UndoNum);
        // Level 6 plus the dispatched command opens the level-up view; closing it triggers the
        // interstitial, counted once by its completion line.
        play.Player.Level = 6;
        StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.MainGame_ShowLevelUP_UI);
        play.Do("wait 1", "click Canvas/UpLevelView/closeBtn", "wait 1");
        Assert.Equal(1, Count(play, "OnInterstitialAdComplete"));
        Assert.False(play.Logged("[TopOn]"));
    }

    [Fact]
    public void TopOnOnADeviceGoesThroughTheAdSdk()
    {
        var play = Launch(device: true);
        // At 1.9 s the SDK has not been initialized; after another 1.3 s the init and all four
        // loads have been logged.
        play.Do("wait 1.9");
        Assert.False(play.Logged("[Ad] Init"));
        play.Do("wait 0.3", "wait 1");
        // Each expected line's first log index: no -1 proves every line appeared, and equality
        // with the sorted copy proves they came in this order.
        var order = new[] { "[TopOn] initSDK", "[TopOn] addNetworkGDPRInfo 14", "[TopOn] rewarded load", "[TopOn] interstitial load", "[TopOn] native load", "[TopOn] banner load" }
            .Select(s => play.Log.FindIndex(l => l.Contains(s))).ToArray();
        Assert.DoesNotContain(-1, order);
        Assert.Equal(order.OrderBy(i => i), order);
        Assert.True(play.Logged("[TopOn] banner show b-fake-banner at (50,1767 980x153)"));

        // The first refresh spends the starting undo and the second asks for a rewarded video,
        // shown once; UndoNum is 1 after the show.
        play.Do("click StartBtn", "click refreshBtn", "click refreshBtn", "wait 1");
        Assert.Equal(1, play.Player.UndoNum);
        Assert.Equal(1, Count(play, "[TopOn] rewarded show"));

        play.Player.Level = 6;
        // Cleared so the banner and native checks see only lines from the level-up view onward.
        play.Log.Clear();
        StrangeIocUtils.GetContextDispatcher().Dispatch(ApplicationCmd.MainGame_ShowLevelUP_UI);
        play.Do("wait 1");
        Assert.True(play.Logged("[TopOn] native render b-fake-native at (90,720 900x500)"));
        Assert.True(play.Logged("[TopOn] banner hide b-fake-banner"));
        // Closing the view cleans the native ad, shows the banner again (the last banner line is a
        // show) and plays the interstitial once.
        play.Do("click Canvas/UpLevelView/closeBtn", "wait 1");
        Assert.True(play.Logged("[TopOn] native clean b-fake-native"));
        Assert.Equal("[TopOn] banner show b-fake-banner", play.Log.Last(l => l.Contains("banner show")));
        Assert.True(play.Logged("[TopOn] interstitial show b-fake-interstitial"));
        Assert.Equal(1, Count(play, "OnInterstitialAdComplete"));
    }

    [Fact]
    public void AdEventsAreReportedToAppLogAndPlay800()
    {
        // Both are on in the debug profile that every run here takes.
        var play = Launch(device: true);
        play.Do("wait 3", "click StartBtn", "click refreshBtn", "click refreshBtn", "wait 1");
        // Fires the SDK's click callback for the rewarded video shown by the second refresh.
        RewardedListener().onRewardedVideoAdPlayClicked("b-fake-rewarded-video");
        play.Do("wait 1");
        Assert.True(play.Logged("AppLogSDK.onEventPurchase(ad, RewardedVideo, Shown, 1, Shown, 1)"));
        Assert.True(play.Logged("send play800 request:http://data.tiantianlol.com/log/advShow?"));
        Assert.True(play.Logged("send play800 request:http://data.tiantianlol.com/log/advClick?"));
    }

    [Fact]
    public void SdksStartReportTheLoginAndTheTalkingDataSessionStopsOnQuit()
    {
        // The test scene starts every SDK at launch, off device; each start is checked by its
        // logged call with the configured key and channel.
        var play = Launch(device: false, scene: "test");
        Assert.True(play.Logged("[TalkingData] SessionStarted FAKE-TALKINGDATA-APP-KEY fake-channel"));
        Assert.True(play.Logged("com.reyun.tracking.sdk.Tracking.initWithKeyAndChannelId(getApplication, fake-reyun-app-key, fake-channel)"));
        Assert.True(play.Logged("com.obririo.sdk.AppLogSDK.AppLogSDK.initSdk(getApplicationContext, 000000, fake-channel)"));
        Assert.True(play.Logged("send play800 request:http://data.play800.cn/sdklog/activate_log?"));

        // The login reports use SystemInfo.deviceUniqueIdentifier as the user id.
        play.Do("gui sdk", "wait 1");
        var device = SystemInfo.deviceUniqueIdentifier;
        Assert.True(play.Logged("AppLogSDK.onEventLogin(" + device + ")"));
        Assert.True(play.Logged("send play800 request:http://data.play800.cn/sdklog/login_log?"));
        Assert.True(play.Logged("[TalkingData] OnLogin " + device + " ANONYMOUS user"));

        // The session is still open before quit and is stopped only by it.
        Assert.False(play.Logged("[TalkingData] SessionStoped"));
        play.Do("quit");
        Assert.True(play.Logged("[TalkingData] SessionStoped"));
    }

    [Fact]
    public void Play800RequestsAreSignedAndFailAtOnceWithNoNetwork()
    {
        var play = Launch(device: false);
        var url = Request(play, "activate_log");
        // site and aid lead the query in fixed order, followed by time.
        Assert.StartsWith("http://data.play800.cn/sdklog/activate_log?site=YOUR_SITE_ID&aid=YOUR_AID&time=", url);
        var q = Query(url);
        // The activate sign is MD5 of the secret key, the "WX" separator, the site id, the
        // separator again and then time twice.
        Assert.Equal(Md5("YOUR_SECRET_KEY" + "WX" + "YOUR_SITE_ID" + "WX" + q["time"] + q["time"]), q["sign"]);
        Assert.Equal("127.0.0.1", q["ip"]);
        Assert.Equal("android", q["modeltype"]);
        // With no network the GET fails at once with the full URL. Contains on the log list needs
        // a line that is exactly "response:", so the callback runs a frame later with empty
        // response text.
        Assert.True(play.Logged("[UnityWebRequest] GET no network: " + url));
        play.Do("wait 0.1");
        Assert.Contains("response:", play.Log);
    }

    [Fact]
    public void Play800AdSignatureIsTheSortedPairsBetweenSiteAndKey()
    {
        var play = Launch(device: true);
        play.Do("wait 3", "click StartBtn", "click refreshBtn", "click refreshBtn", "wait 1");
        var q = Query(Request(play, "advShow"));
        Assert.Equal("2", q["link_type"]);
        Assert.Equal("YOUR_REWARD_CODE_ID", q["link_code"]);
        // Every parameter but sign, sorted by ordinal name and joined as name=value with '&', then
        // wrapped by site id before and secret key after. Example: link_type and link_code sort as
        // "link_code=…&link_type=2".
        var pairs = q.Keys.Where(k => k != "sign").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + q[k]);
        Assert.Equal(Md5("YOUR_SITE_ID" + string.Join("&", pairs) + "YOUR_SECRET_KEY"), q["sign"]);
    }

    [Fact]
    public void ARewardOrClickIsReportedOncePerShowAndANewShowReplacesTheOlder()
    {
        var play = Launch(device: true);
        // Before the SDK starts no video is ready: both requests wait, the second replacing the first.
        play.Do("click StartBtn", "click refreshBtn", "click refreshBtn", "click rollbackBtn", "click rollbackBtn", "wait 3");
        // Each count starts at 1 and the first click of each pair spent it; the second clicks wait
        // for a video, so nothing is granted yet.
        Assert.Equal(0, play.Player.UndoNum);
        Assert.Equal(0, play.Player.RockyNum);
        var sdk = RewardedListener();
        // Two rewards and two clicks on one show: the reward goes once to the pending request,
        // which is the rollback (rocky +1, undo still 0), and the click is reported once.
        sdk.onReward("b-fake-rewarded-video");
        sdk.onReward("b-fake-rewarded-video");
        sdk.onRewardedVideoAdPlayClicked("b-fake-rewarded-video");
        sdk.onRewardedVideoAdPlayClicked("b-fake-rewarded-video");
        play.Do("wait 1");
        Assert.Equal(0, play.Player.UndoNum);
        Assert.Equal(1, play.Player.RockyNum);
        Assert.Equal(1, Count(play, "send play800 request:http://data.tiantianlol.com/log/advClick?"));

        // A new show starts with fresh counts.
        play.Do("click refreshBtn", "wait 1");
        // The refresh with UndoNum 0 starts a new show, so its click is reported again and its
        // reward adds the undo.
        sdk.onRewardedVideoAdPlayClicked("b-fake-rewarded-video");
        sdk.onReward("b-fake-rewarded-video");
        play.Do("wait 1");
        Assert.Equal(1, play.Player.UndoNum);
        Assert.Equal(2, Count(play, "send play800 request:http://data.tiantianlol.com/log/advClick?"));
    }

    [Fact]
    public void ReYunStartsUnlessTheMissReportRollSkipsIt()
    {
        var play = Launch(device: false);
        // Runs SdkManager.Initialize with the given miss-report rate after seeding Unity's random,
        // and tells whether the init line was logged.
        bool Starts(int rate, int seed)
        {
            Settings["social.re-yun.miss-report"] = rate.ToString();
            play.Log.Clear();
            UnityEngine.Random.InitState(seed);
            new SdkManager { environment = Zalrevik.Env.SharedInstance, dispatcher = new EventDispatcher() }.Initialize();
            return play.Logged("[ReYun] init");
        }
        // It starts when the rate is at most the roll of 0..99.
        int roll = new System.Random(1).Next(0, 100);
        Assert.True(Starts(roll, 1));
        Assert.False(Starts(roll + 1, 1));
    }
}
