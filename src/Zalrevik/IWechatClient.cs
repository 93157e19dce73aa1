namespace Zalrevik {
    /// <summary>
    /// The WeChat login steps; each answer comes back through the listener.
    /// </summary>
    public interface IWechatClient {
        void Initialize(string appId, string appSecret);
        void Authorize();
        void ExchangeAccessToken(string code);
        void GetUserInfo(string accessToken, string openid);
        void SetListener(IWechatListener listener);
    }

    public interface IWechatListener {
        void OnAuthorizeResult(WechatResponse response);
        void OnAccessToken(WechatResponse response);
        void OnUserInfo(WechatResponse response);
    }
}
