using UnityEngine;

/// <summary>
/// ReYun tracking (attribution). init starts the native SDK through the Android bridge, as
/// AppLogSdkAndroid does for AppLog.
/// </summary>
public class ReYunSdk : SdkLike
{
    public void init(string appKey, string channelId)
    {
        Debug.LogFormat("[ReYun] init appKey={0} channelId={1}", appKey, channelId);
        var tracking = new AndroidJavaClass("com.reyun.tracking.sdk.Tracking");
        tracking.CallStatic("initWithKeyAndChannelId", getApplication(), appKey, channelId);
    }

    AndroidJavaObject getApplication()
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<AndroidJavaObject>("getApplication");
    }
}
