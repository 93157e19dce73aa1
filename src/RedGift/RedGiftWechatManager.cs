/*
 * Runs the WeChat login chain for red gifts. Authorize starts it, and the nested listener advances
 * it on each callback: the authorization code is exchanged for an access token, user info is
 * fetched, then SocialConnectReq is dispatched with a CsAccountConnectSocial for provider "7",
 * which RedGiftManager sends to the server. An unsuccessful response at any step is logged and the
 * chain stops there. Initialize builds the client with the environment's app id and secret and
 * must run before Authorize.
 */
using Zalrevik;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace RedGift
{
    public class RedGiftWechatManager
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
        
        [Inject]
        public IEnvironment environment { get; set; }
        
        private IWechatClient _wechatClient;
        RedGiftWechatListener _listener;

        /// <summary>
        /// Kept so the last step can combine the token fields with the user fields.
        /// </summary>
        private WechatResponse _accessToken;
        private WechatResponse _userInfo;

        class RedGiftWechatListener : IWechatListener
        {
            /// <summary>
            /// Through this reference the nested class reaches the manager's private client and
            /// fields.
            /// </summary>
            private RedGiftWechatManager _manager;
            
            public RedGiftWechatListener(RedGiftWechatManager manager)
            {
                _manager = manager;
            }

            public void OnAuthorizeResult(WechatResponse response)
            {
                Debug.Log($"RedGift Wechat OnAuthorizeResult ${response}");
                if (!response.isSuccess)
                {
                    return;
                }
                _manager._wechatClient.ExchangeAccessToken(response.code);
            }

            public void OnAccessToken(WechatResponse response)
            {
                Debug.Log($"RedGift Wechat OnAccessToken ${response}");
                if (!response.isSuccess)
                {
                    return;
                }
                _manager._accessToken = response;
                _manager._wechatClient.GetUserInfo(response.accessToken, response.openid);
            }

            public void OnUserInfo(WechatResponse response)
            {
                Debug.Log($"RedGift Wechat OnUserInfo ${response}");
                if (!response.isSuccess)
                {
                    return;
                }
                _manager._userInfo = response;
                
                CsAccountConnectSocial conn = new CsAccountConnectSocial();
                conn.providerId = "7";
                // Relies on OnAccessToken having stored a successful token response earlier in the
                // same chain.
                conn.accessToken = _manager._accessToken.accessToken;
                conn.refreshToken = _manager._accessToken.refreshToken;
                conn.providerUserId = _manager._userInfo.openid;
                conn.nickname = _manager._userInfo.nickname;
                conn.imageUrl = _manager._userInfo.headimgurl;
                conn.unionId = _manager._userInfo.unionid;
                
                _manager.dispatcher.Dispatch(RedGiftEvents.SocialConnectReq, conn);
            }
        }

        [PostConstruct]
        public void Initialize()
        {
            _wechatClient = WechatClientFactory.BuildWechatClient();
            var appId = environment["social.wechat.app-id"];
            var appSecret = environment["social.wechat.app-secret"];
            _wechatClient.Initialize(appId, appSecret);
            _listener = new RedGiftWechatListener(this);
            // Client callbacks reach this manager only through the listener set here.
            _wechatClient.SetListener(_listener);
        }

        public void Authorize()
        {
            _wechatClient.Authorize();
        }
    }
}
