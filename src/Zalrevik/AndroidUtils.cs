/*
 * Reads one meta-data value from the running app's Android manifest through Unity's Java bridge.
 * GetMetaDataValue gets the application context from UnityPlayer.currentActivity through
 * GetCurrentContext. It then asks that context's PackageManager for the ApplicationInfo, using the
 * GET_META_DATA flag, and looks the key up in the info's metaData Bundle. Off Android it returns
 * null at once.
 */
#pragma warning disable CS0024
using UnityEngine;

namespace Zalrevik
{
    public static class AndroidUtils
    {
        public static string GetMetaDataValue(string key)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return null;
            }

            AndroidJavaObject context = GetCurrentContext();
            var packageName = context.Call<string>("getPackageName");

            AndroidJavaObject pm = context.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject packageManagerClazz = new AndroidJavaClass("android.content.pm.PackageManager");
            var GET_META_DATA = packageManagerClazz.GetStatic<int>("GET_META_DATA");

            AndroidJavaObject applicationInfo =
                pm.Call<AndroidJavaObject>("getApplicationInfo", packageName, GET_META_DATA);

            // metaData is null if the manifest declares no meta-data; the value is then null too.
            AndroidJavaObject bundle = applicationInfo.Get<AndroidJavaObject>("metaData");
            // Bundle.get returns null for a missing key. Otherwise toString turns any stored type
            // into text, so an integer entry comes back as its digits.
            AndroidJavaObject value = bundle?.Call<AndroidJavaObject>("get", key);
            if (value != null)
            {
                return value.Call<string>("toString");
            }

            return null;
        }

        private static AndroidJavaObject GetCurrentContext()
        {
            AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = activity.GetStatic<AndroidJavaObject>("currentActivity");
            return currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }
    }
}
