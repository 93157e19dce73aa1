/*
 * Forwards app-log calls to static methods of a Java class through Unity's Android bridge, passing
 * the application context where the Java side needs one. The bridge class is resolved once in the
 * constructor and reused by every call. onInitSDK sets the _initialized flag. onEventPurchase is
 * dropped until that flag is set, while onLogin forwards at any time.
 */
using UnityEngine;
internal class AppLogSdkAndroid : AppLogSdkOperations
{
    /// <summary>
    /// Set only by onInitSDK; read only by onEventPurchase.
    /// </summary>
    bool _initialized;
    AndroidJavaObject _appLogAndroidProxy;

    public AppLogSdkAndroid()
    {
        _appLogAndroidProxy = CreateAppLogAndroidProxy();
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="aid"></param>
    public void onInitSDK(string aid, string channelID)
    {
        _appLogAndroidProxy.CallStatic("initSdk", getAndroidContext(), aid, channelID);
        // Set after the Java call returns, so if initSdk throws the flag stays false and purchases
        // keep being skipped.
        _initialized = true;
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="id"></param>
    public void onLogin(string id)
    {
        _appLogAndroidProxy.CallStatic("onEventLogin", id);
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="contentType"></param>
    /// <param name="contentName"></param>
    /// <param name="contentId"></param>
    /// <param name="contentNumber"></param>
    /// <param name="paymentChannel"></param>
    /// <param name="currencyAmount"></param>
    public void onEventPurchase(string contentType, string contentName, string contentId, int contentNumber,
           string paymentChannel, int currencyAmount)
    {
        // Purchases sent before initialization are discarded, not queued.
        if (_initialized == false)
            return;
        _appLogAndroidProxy.CallStatic("onEventPurchase", contentType, contentName, contentId, contentNumber,
            paymentChannel, currencyAmount);
    }

    string getMetaData(string metaKey)
    {
        return _appLogAndroidProxy.CallStatic<string>("getMetaData", getAndroidContext(), metaKey);
    }

    AndroidJavaObject CreateAppLogAndroidProxy()
    {
        return new AndroidJavaClass("com.obririo.sdk.AppLogSDK.AppLogSDK");
    }

    /// <summary>
    /// Resolves the current activity on every call and returns its application context rather than
    /// the activity itself.
    /// </summary>
    AndroidJavaObject getAndroidContext()
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<AndroidJavaObject>("getApplicationContext");
    }
}
