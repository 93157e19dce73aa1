/*
 * Bridges WeChat login to a Java helper on Android. The constructor makes this object a proxy for
 * the Java WechatListener interface, and Initialize hands it to a new WechatHelper that the later
 * calls forward to. Initialize must come first, or those calls hit a null helper. The Java side
 * reports back through the lower-case callback methods, whose names match that interface. Each
 * callback decodes the JSON text into a WechatResponse and passes it to the listener, if one is
 * set.
 */
#pragma warning disable CS0024
using UnityEngine;

namespace Zalrevik
{
    internal class WechatAndroidClient : AndroidJavaProxy, IWechatClient
    {
        private string _appId;
        private string _appSecret;
        private AndroidJavaObject _weixinHelper;

        private IWechatListener _listener;
        private WechatApiService _wechatApiService;

        public WechatAndroidClient() : base("com.zalrevik.social.wechat.WechatListener")
        {
            Debug.Log("[WechatAndroidClient] construct");
        }

        public void Initialize(string appId, string appSecret)
        {
            Debug.Log("[WechatAndroidClient] Initialize appId:$" + appId);

            this._appId = appId;
            this._appSecret = appSecret;

            var helper = new AndroidJavaObject("com.zalrevik.social.wechat.WechatHelper", this);
            helper.Call("initialize", appId, appSecret);
            this._weixinHelper = helper;
        }

        public void Authorize()
        {
            Debug.Log("[WechatAndroidClient] Authorize");
            _weixinHelper.Call("authorize");
        }

        public void ExchangeAccessToken(string code)
        {
            _weixinHelper.Call("exchangeAccessToken", code);
        }

        public void GetUserInfo(string accessToken, string openid)
        {
            _weixinHelper.Call("getUserInfo", accessToken, openid);
        }

        public void SetListener(IWechatListener listener)
        {
            _listener = listener;
        }


        /// <summary>
        /// AndroidJavaProxy dispatches Java calls by method name, so renaming these methods breaks
        /// the callbacks. A result that arrives before SetListener is called is dropped.
        /// </summary>
        public void onAuthorizeResult(string rawResult)
        {
            Debug.Log("[WechatAndroidClient] onAuthorizeResult " + rawResult);
            _listener?.OnAuthorizeResult(new WechatResponse(WechatUtils.decodeValues(rawResult)));
        }

        public void onAccessToken(string rawResult)
        {
            Debug.Log("[WechatAndroidClient] onAccessToken");
            _listener?.OnAccessToken(new WechatResponse(WechatUtils.decodeValues(rawResult)));
        }

        public void onUserInfo(string rawResult)
        {
            Debug.Log("[WechatAndroidClient] onUserInfo " + rawResult);
            _listener?.OnUserInfo(new WechatResponse(WechatUtils.decodeValues(rawResult)));
        }
    }
}
