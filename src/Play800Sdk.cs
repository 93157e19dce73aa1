/*
 * Reports activation, login, ad-show and ad-click events as HTTP GET requests whose parameters go
 * in the query string. Each request is signed with an MD5 digest that mixes in the SITE and KEY
 * constants. Init sends only the activation log. Ad reports sign their sorted parameter list
 * through GetAdSign, while log reports sign a time-based string. Every request runs as a coroutine
 * on the AsyncTaskScript host, and nothing is returned to the caller. The device value comes from
 * GetImei, which falls back to Unity's device identifier.
 */
using UnityEngine;
using UnityEngine.Networking;
using Zalrevik;
using LSModels;
using System;
using System.Collections;
using System.Collections.Generic;

public class Play800Sdk : SdkLike
{
    private const string LOG_API_URL = "http://data.play800.cn/sdklog/";
    private const string AD_API_URL = "http://data.tiantianlol.com/log/";
    private const string SITE = "YOUR_SITE_ID";
    private const string KEY = "YOUR_SECRET_KEY";
    private const string SID = "1";
    private const string GID = "YOUR_GAME_ID";
    /// <summary>
    /// These are public static and writable; getCodeId matches an ad type against them by string
    /// value.
    /// </summary>
    public static string AD_TYPE_NATIVE="1";//原生信息流:

    public static string AD_TYPE_REWARD="2";//激励视频

    public static string AD_TYPE_SPLASH="4";//开屏

    public static string AD_TYPE_INTERSTITIAL="5";//全屏视频

    public static string AD_TYPE_BANNER="6";//Banner

    private string csj_banner_id = "YOUR_BANNER_CODE_ID";
    private string csj_native_id = "YOUR_NATIVE_CODE_ID";
    private string csj_splash_id = "YOUR_SPLASH_CODE_ID";
    private string csj_interstitial_id = "YOUR_INTERSTITIAL_CODE_ID";
    private string csj_reward_id = "YOUR_REWARD_CODE_ID";

    public void Init()
    {
        SendActivateLog();
    }

    public static AndroidJavaObject getApplicationContext()
    {
        // The class and activity wrappers are disposed on return; only the returned context
        // wrapper is left to the caller.
        using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            }
        }
    }

    public string GetImei()
    {
        // Any exception from the Java calls is logged and the Unity device identifier is returned
        // instead.
        try
        {
            AndroidJavaObject context = getApplicationContext();
            string value = new AndroidJavaClass("android.content.Context").GetStatic<string>("TELEPHONY_SERVICE");
            string imei = context.Call<AndroidJavaObject>("getSystemService", value).Call<string>("getDeviceId");
            Debug.Log(imei);
            return imei;
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
        return GameUtils.GetDeviceID();
    }

    /// <summary>
    /// 聚合页面查询的aid
    /// </summary>
    /// <returns></returns>
    public string getAID()
    {
        return "YOUR_AID";
    }

    /// <summary>
    /// 拼接广告请求参数签名
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    private string GetAdSign(Dictionary<string, string> parameters)
    {
        // Example: {b:"2", a:"1"} sorts to "a=1&b=2". SITE is prepended and KEY appended, then the
        // string is hashed to lowercase MD5 hex. The ad callers always pass a non-empty
        // dictionary, so trimming the trailing "&" has a character to remove.
        List<string> keys = new List<string>();
        keys.AddRange(parameters.Keys);
        keys.Sort();

        string sign = "";
        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];
            sign +=  key + "=" + parameters[key] + "&";
        }
        sign = sign.Substring(0, sign.Length-1);
        sign = SITE + sign + KEY;
        return GameUtils.Md5Encrypt(sign);
    }

    /// <summary>
    /// 获取广告id
    /// </summary>
    /// <param name="adType"></param>
    /// <returns></returns>
    private string getCodeId(string adType)
    {
        if (AD_TYPE_BANNER.Equals(adType))
        {
            return csj_banner_id;
        }
        if (AD_TYPE_NATIVE.Equals(adType))
        {
            return csj_native_id;
        }

        if (AD_TYPE_INTERSTITIAL.Equals(adType))
        {
            return csj_interstitial_id;
        }

        if (AD_TYPE_REWARD.Equals(adType))
        {
            return csj_reward_id;
        }

        if (AD_TYPE_SPLASH.Equals(adType))
        {
            return csj_splash_id;
        }

        // Unknown ad types yield an empty code, which is still sent and signed.
        return "";
    }

    /// <summary>
    /// 广告展示上报
    /// </summary>
    public void SendAdShow(string adType)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters["aid"] = getAID();
        parameters["sid"] = SID;
        parameters["uid"] = GameUtils.GetDeviceID();
        parameters["device"] = GetImei();
        parameters["device_type"] = "android";
        parameters["ip"] = "127.0.0.1";
        parameters["link_type"] =adType;
        // Seconds, not milliseconds, since the epoch.
        parameters["time"] = "" + GameUtils.CurrentTimeMillis() / 1000;
        parameters["site"] = SITE;
        parameters["channel"] = "csj";
        parameters["link_code"] = getCodeId(adType);

        // The signature is computed before "sign" is added, so it covers every other parameter but
        // not itself.
        String sign = GetAdSign(parameters);
        parameters["sign"] = sign;

        SendHttpRequest(AD_API_URL + "advShow", parameters);
    }

    /// <summary>
    /// 广告点击上报
    /// </summary>
    public void SendAdClick(string adType)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters["aid"] = getAID();
        parameters["sid"] = SID;
        parameters["uid"] = GameUtils.GetDeviceID();
        parameters["device"] = GetImei();
        parameters["device_type"] = "android";
        parameters["ip"] = "127.0.0.1";
        parameters["link_type"] = adType;
        parameters["time"] = "" + GameUtils.CurrentTimeMillis() / 1000;
        parameters["site"] = SITE;
        parameters["channel"] = "csj";
        parameters["link_code"] = getCodeId(adType);

        String sign = GetAdSign(parameters);
        parameters["sign"] = sign;

        SendHttpRequest(AD_API_URL + "advClick", parameters);
    }

    /// <summary>
    /// 激活日志
    /// </summary>
    public void SendActivateLog()
    {
        long time = GameUtils.CurrentTimeMillis() / 1000;

        // KEY, the literal "WX", SITE, "WX" again, then the seconds value appended twice; the
        // server must rebuild this exact string.
        string sign = GameUtils.Md5Encrypt(KEY + "WX" + SITE + "WX" + time + time);//不用Device作为标识

        Dictionary<string, string> parameters = new Dictionary<string, string>()
        {
            { "site", SITE },
            { "aid", getAID() },
            { "time", "" + time },
            { "sign", sign },
            { "device", GetImei() },
            { "ip", "127.0.0.1" },
            { "modeltype", "android" }
        };

        SendHttpRequest(LOG_API_URL + "activate_log", parameters);
    }

    /// <summary>
    /// 登录日志
    /// </summary>
    public void SendLoginLog()
    {
        long time = GameUtils.CurrentTimeMillis() / 1000;

        // Same signing formula as the activation log, so both depend only on time, SITE and KEY.
        string sign = GameUtils.Md5Encrypt(KEY + "WX" + SITE + "WX" + time + time);

        Dictionary<string, string> parameters = new Dictionary<string, string>()
        {
            { "site", SITE },
            { "aid", getAID() },
            { "time", "" + time },
            { "sign", sign },
            { "device", GetImei() },
            { "ip", "127.0.0.1" },
            { "uid", GameUtils.GetDeviceID() },
            { "gid", GID },
            { "sid", SID },
            { "roleid", "" },
            { "rolename", "" },
            { "level", "0" },
            { "device_model", SystemInfo.deviceModel},
            { "device_resolution", Screen.width + "*" + Screen.height},
            { "device_net", Application.internetReachability.ToString()},
            { "modeltype", "android" }
        };

        SendHttpRequest(LOG_API_URL + "login_log", parameters);
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="parameters"></param>
    private void SendHttpRequest(string url, Dictionary<string, string> parameters) {
        // Returns immediately; the request completes later on the host's coroutine.
        AsyncTaskUtils.StartCoroutine(_SendHttpRequest(url, parameters));
    }

    private IEnumerator _SendHttpRequest(string url, Dictionary<string, string> parameters) {
        // Null or empty parameters leave the URL unchanged. Otherwise pairs are appended as
        // key=value in dictionary enumeration order with values written as they are, then the
        // trailing "&" is removed.
        if (null != parameters && 0 < parameters.Count) {
            url += "?";
            foreach(KeyValuePair<string,string> p in parameters) {
                url += p.Key + "=" + p.Value + "&";
            }
            url = url.Substring(0, url.Length - 1);
        }
        Debug.Log("send play800 request:" + url);
        UnityWebRequest request = UnityWebRequest.Get(url);
        // The coroutine waits for the request to finish, then logs the body text and disposes the
        // request.
        yield return request.SendWebRequest();
        Debug.Log("response:" + request.downloadHandler.text);
        request.Dispose();
    }
}
