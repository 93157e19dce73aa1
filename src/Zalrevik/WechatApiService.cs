using System.Collections.Generic;
using System.Threading;

namespace Zalrevik
{
    /// <summary>
    /// Each call spawns a raw thread, and onSuccess runs on that thread, not on Unity's main
    /// thread.
    /// </summary>
    internal class WechatApiService
    {
        private WechatRestTemplate _restTemplate;

        // https://api.weixin.qq.com/sns/oauth2/access_token?appid=APPID&secret=SECRET&code=CODE&grant_type=authorization_code
        public void ExchangeAccessTokenAsync(string code, System.Action<WechatResponse> onSuccess)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["appid"] = "appId";
            parameters["secret"] = "appSecret";
            parameters["code"] = code;
            parameters["grant_type"] = "authorization_code";

            // An exception thrown inside the thread, whether from the request or from JSON
            // decoding, never reaches onSuccess or the caller.
            new Thread(delegate()
            {
                var response = new WechatResponse(WechatUtils.decodeValues(_restTemplate.GetForString(
                    "https://api.weixin.qq.com/sns/oauth2/access_token", parameters)));
                
                onSuccess(response);
            }).Start();
        }

        // https://api.weixin.qq.com/sns/userinfo?access_token=ACCESS_TOKEN&openid=OPENID
        public void GetUserInfoAsync(string accessToken, string openid, System.Action<WechatResponse> onSuccess)
        {
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["access_token"] = accessToken;
            parameters["openid"] = openid;

            // Same threading rules as ExchangeAccessTokenAsync.
            new Thread(delegate()
            {
                var response = new WechatResponse(WechatUtils.decodeValues(_restTemplate.GetForString(
                    "https://api.weixin.qq.com/sns/userinfo", parameters)));

                onSuccess(response);
            }).Start();
        }
    }
}
