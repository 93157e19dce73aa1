// Stand-in for the WeChat SDK helper (a sign-in service) behind the Android bridge: the Java class
// com.zalrevik.social.wechat.WechatHelper, built with the game's listener proxy. There is no WeChat app here: one user is
// signed in on this device and agrees to every authorize. Each step answers at the next frame (the SDK answers later, once
// WeChat has) by calling the proxy's on* method with the JSON that WeChat gives: authorize a code; exchangeAccessToken,
// for a code it gave, an access token and openid; getUserInfo, for a token it gave, the nickname and avatar URL.
// An unknown code or token answers errcode 40029 / 40001, as WeChat does.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace WechatSdk
{
    public class WechatHelper
    {
        public const string JavaClass = "com.zalrevik.social.wechat.WechatHelper";
        public const string OpenId = "o-wechat-user-1", UnionId = "u-wechat-user-1", Nickname = "微信玩家";

        private readonly AndroidJavaProxy _listener;
        private readonly string _avatarUrl;
        private readonly HashSet<string> _codes = new HashSet<string>();
        private readonly HashSet<string> _tokens = new HashSet<string>();

        /// <summary>Makes the bridge answer the Java class with this stand-in; the user's avatar is the image at avatarUrl(), asked when the SDK is created.</summary>
        public static void Register(System.Func<string> avatarUrl)
        {
            AndroidBridge.RegisterObject(JavaClass, args => new WechatHelper((AndroidJavaProxy)args[0], avatarUrl()));
        }

        public WechatHelper(AndroidJavaProxy listener, string avatarUrl)
        {
            _listener = listener;
            _avatarUrl = avatarUrl;
        }

        public void initialize(string appId, string appSecret)
        {
            Debug.Log("[WechatHelper] initialize " + appId);
        }

        public void authorize()
        {
            var code = Guid.NewGuid().ToString("N");
            _codes.Add(code);
            Answer("onAuthorizeResult", Obj("errcode", 0, "code", code, "state", "none"));
        }

        public void exchangeAccessToken(string code)
        {
            if (code == null || !_codes.Remove(code))
            {
                Answer("onAccessToken", Obj("errcode", 40029, "errmsg", "invalid code"));
                return;
            }
            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            Answer("onAccessToken", Obj("access_token", token, "expires_in", 7200, "refresh_token", Guid.NewGuid().ToString("N"),
                "openid", OpenId, "scope", "snsapi_userinfo", "unionid", UnionId));
        }

        public void getUserInfo(string accessToken, string openid)
        {
            if (accessToken == null || !_tokens.Contains(accessToken) || openid != OpenId)
            {
                Answer("onUserInfo", Obj("errcode", 40001, "errmsg", "invalid credential, access_token is invalid or not latest"));
                return;
            }
            Answer("onUserInfo", Obj("openid", OpenId, "nickname", Nickname, "sex", 0, "headimgurl", _avatarUrl, "unionid", UnionId));
        }

        private void Answer(string method, JsonData result)
        {
            var json = result.ToJson();
            MainThreadQueue.Post(() => _listener.Invoke(method, new object[] {json}));
        }

        private static JsonData Obj(params object[] pairs)
        {
            var o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (var i = 0; i < pairs.Length; i += 2) o[(string)pairs[i]] = new JsonData(pairs[i + 1]);
            return o;
        }
    }
}
