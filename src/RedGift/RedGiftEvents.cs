namespace RedGift
{
    /// <summary>
    /// Event keys of the red-gift module, dispatched on the context dispatcher (ViewShow and ViewClosing on a
    /// view's own dispatcher).
    /// </summary>
    public enum RedGiftEvents
    {
        CommandSetup, ViewShow, ViewClosing, Notice,
        AcceptOpenReq, AcceptReq, GiveUpReq,
        BagInfoReq, BagInfo,
        CheckQuestStateReq, CheckQuestAndShowReq, QuestState, QuestRewarded,
        ExchangeGemOpenReq, ExchangeInputOpenReq, ExchangeGemReq, ExchangeGemOnlyAmountReq, ExchangeResult,
        ExchangeOpenHistoryReq, ExchangeHistoryReq, ExchangeHistory, ExchangeRuleLinkOpenReq,
        NativeAdShowReq, NativeAdHideReq,
        SignInSuccess, SocialAuthorizeReq, SocialConnectReq, SocialConnectResult, SocialUserConnections, SocialUserConnectionInfo
    }

    /// <summary>
    /// Injection names of the module.
    /// </summary>
    public enum RedGiftContextKeys
    {
        /// <summary>
        /// The dispatcher that carries server replies, keyed by MessageTypeEnum, with the Sc* reply as data.
        /// </summary>
        MESSAGE_DISPATCHER
    }
}
