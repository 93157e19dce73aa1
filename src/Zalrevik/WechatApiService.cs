/*
 * Calls the WeChat OAuth endpoints over HTTP without blocking the caller. Each method builds its
 * query parameters and starts a new thread that runs the blocking GET through WechatRestTemplate.
 * That thread decodes the JSON body with WechatUtils.decodeValues and hands a WechatResponse to
 * the callback on the same background thread, not the caller's. The app id and secret come from
 * Env.Get.
 */
using System.Collections.Generic;
using System.Threading;

namespace Zalrevik
{
    internal class WechatApiService
    {
        private WechatRestTemplate _restTemplate = new WechatRestTemplate();

        // https://api.weixin.qq.com/sns/oauth2/access_token?appid=APPID&secret=SECRET&code=CODE&grant_type=authorization_code
        public void ExchangeAccessTokenAsync(string code, System.Action<WechatResponse> onSuccess)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["appid"] = Env.Get("social.wechat.app-id");
            parameters["secret"] = Env.Get("social.wechat.app-secret");
            parameters["code"] = code;
            // Each value is URI-escaped when WechatRestTemplate builds the query, and a null value
            // becomes an empty one.
            parameters["grant_type"] = "authorization_code";

            // An exception thrown inside the thread, whether from the request or from JSON
            // decoding, reaches onSuccess as a failed response (errcode -1, its message as errmsg).
            new Thread(delegate()
            {
                WechatResponse response;
                try
                {
                    response = new WechatResponse(WechatUtils.decodeValues(_restTemplate.GetForString(
                        "https://api.weixin.qq.com/sns/oauth2/access_token", parameters)));
                }
                catch (System.Exception e)
                {
                    // The boxed -1 reads back through WechatResponse.errcode as -1, so isSuccess
                    // is false.
                    response = new WechatResponse(new Dictionary<string, object> {{"errcode", -1}, {"errmsg", e.Message}});
                }
                
                // onSuccess also runs for failures, so the callback must check isSuccess.
                onSuccess(response);
            }).Start();
        }

        // https://api.weixin.qq.com/sns/userinfo?access_token=ACCESS_TOKEN&openid=OPENID
        public void GetUserInfoAsync(string accessToken, string openid, System.Action<WechatResponse> onSuccess)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["access_token"] = accessToken;
            parameters["openid"] = openid;

            // Uses the same thread, failure and callback handling as ExchangeAccessTokenAsync.
            new Thread(delegate()
            {
                WechatResponse response;
                try
                {
                    response = new WechatResponse(WechatUtils.decodeValues(_restTemplate.GetForString(
                        "https://api.weixin.qq.com/sns/userinfo", parameters)));
                }
                catch (System.Exception e)
                {
                    response = new WechatResponse(new Dictionary<string, object> {{"errcode", -1}, {"errmsg", e.Message}});
                }

                onSuccess(response);
            }).Start();
        }
    }
}
