/*
 * Implements the WeChat client calls by logging only. Nothing is sent, and SetListener keeps no
 * listener, so no result ever comes back.
 */
using UnityEngine;

namespace Zalrevik
{
    internal class WechatNoopClient : IWechatClient
    {
        public void Initialize(string appId, string appSecret)
        {
            // The "$" is literal text in this string, not interpolation, so the log reads
            // "appId:$" followed by the id.
            Debug.Log("[WechatNoopClient] Initialize appId:$" + appId);
        }


        public void Authorize()
        {
            Debug.Log("[WechatNoopClient] Authorize");
        }

        public void ExchangeAccessToken(string code)
        {
            Debug.Log("[WechatNoopClient] ExchangeAccessToken");
        }

        public void GetUserInfo(string accessToken, string openid)
        {
            Debug.Log("[WechatNoopClient] GetUserInfo");
        }

        public void SetListener(IWechatListener listener)
        {
            Debug.Log("[WechatNoopClient] SetListener");
        }
    }
}
