/*
 * Turns server responses into application events. Initialize runs after injection and subscribes
 * one handler per message type on the message dispatcher. Each handler casts the event data to
 * that type's response class and logs it under the [NetMessage] tag. Most handlers then
 * re-dispatch the response, or part of it, on the context dispatcher. The sign-in handler also
 * stores the returned access token in AccessTokenHolder, and the request sender checks that token
 * before every request except sign-in.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace RedGift
{
    /// <summary>
    /// 消息处理器
    /// </summary>
    public class RenrerioMessageHandler
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }
        
        [Inject(RedGiftContextKeys.MESSAGE_DISPATCHER)]
        public IEventDispatcher messageDispatcher { get; set; }

        /// <summary>
        /// This runs once injection has filled both dispatchers, which is why messageDispatcher is
        /// already non-null here. This class forwards no message type that lacks a listener below.
        /// </summary>
        [PostConstruct]
        public void Initialize()
        {
            this.messageDispatcher.AddListener(MessageTypeEnum.account_signInSocial, account_signInSocial);
            this.messageDispatcher.AddListener(MessageTypeEnum.system_keepAlive, system_keepAlive);
            this.messageDispatcher.AddListener(MessageTypeEnum.system_error, system_error);
            this.messageDispatcher.AddListener(MessageTypeEnum.system_getGameOptionValue, system_getGameOptionValue);
            this.messageDispatcher.AddListener(MessageTypeEnum.redQuest_getQuestBag, redQuest_getQuestBag);
            this.messageDispatcher.AddListener(MessageTypeEnum.redQuest_getQuestState, redQuest_getQuestState);
            this.messageDispatcher.AddListener(MessageTypeEnum.redQuest_claimQuestReward, redQuest_claimQuestReward);
            this.messageDispatcher.AddListener(MessageTypeEnum.redQuest_exchangeGem, redQuest_exchangeGem);
            this.messageDispatcher.AddListener(MessageTypeEnum.redQuest_getExchangeOrders, redQuest_getExchangeOrders);
            this.messageDispatcher.AddListener(MessageTypeEnum.account_connectSocial, account_connectSocial);
            this.messageDispatcher.AddListener(MessageTypeEnum.account_getSocialConnections, account_getSocialConnections);
        }

        /// <summary>
        /// The token is stored before SignInSuccess is dispatched, so listeners of that event
        /// already see it when they send guarded requests. The cast requires e.data to be a
        /// ScAccountSignInSocial and throws InvalidCastException otherwise.
        /// </summary>
        private void account_signInSocial(IEvent e)
        {
            var rsp = (ScAccountSignInSocial) e.data;
            Debug.LogFormat("[NetMessage] 登陆成功 {0}", rsp.userId);
            AccessTokenHolder.accessToken = rsp.accessToken;
            this.contextDispatcher.Dispatch(RedGiftEvents.SignInSuccess, rsp);
        }

        private void account_getSocialConnections(IEvent e)
        {
            var rsp = (ScAccountGetSocialConnections)e.data;
            Debug.LogFormat("[NetMessage] 社交用户关联列表 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.SocialUserConnections, rsp);
        }

        private void account_connectSocial(IEvent e)
        {
            var rsp = (ScAccountConnectSocial)e.data;
            Debug.LogFormat("[NetMessage] 社交用户关联结果 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.SocialConnectResult, rsp);
        }

        /// <summary>
        /// Keep-alive replies are only logged; nothing is dispatched to the context.
        /// </summary>
        private void system_keepAlive(IEvent e)
        {
            var rsp = (ScSystemKeepAlive) e.data;
            Debug.LogFormat("[NetMessage] 心跳返回 {0}", rsp);
        }

        /// <summary>
        /// Only the message text is forwarded, as a Notice event, so listeners receive a string
        /// rather than the error object.
        /// </summary>
        private void system_error(IEvent e)
        {
            var rsp = (ScSystemError) e.data;
            Debug.LogFormat("[NetMessage] 系统错误 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.Notice, rsp.message);
        }

        /// <summary>
        /// BagInfo carries the wallet alone, the same payload that the reward and exchange handlers
        /// also send.
        /// </summary>
        private void redQuest_getQuestBag(IEvent e)
        {
            var rsp = (ScRedGiftBag) e.data;
            Debug.LogFormat("[NetMessage] 背包信息 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.BagInfo, rsp.wallet);
        }

        private void redQuest_getQuestState(IEvent e)
        {
            var rsp = (ScRedGiftQuestState) e.data;
            Debug.LogFormat("[NetMessage] 任务状态 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.QuestState, rsp);
        }

        /// <summary>
        /// Two events go out in this order: QuestRewarded with the full response, then BagInfo with
        /// its wallet.
        /// </summary>
        private void redQuest_claimQuestReward(IEvent e)
        {
            var rsp = (ScRedGiftOpenReward) e.data;
            Debug.LogFormat("[NetMessage] 领取任务奖励 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.QuestRewarded, rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.BagInfo, rsp.wallet);
        }

        /// <summary>
        /// The order is the reverse of reward claiming: BagInfo with the wallet goes out before
        /// ExchangeResult with the full response.
        /// </summary>
        private void redQuest_exchangeGem(IEvent e)
        {
            var rsp = (ScRedGiftExchange) e.data;
            Debug.LogFormat("[NetMessage] 兑换成功 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.BagInfo, rsp.wallet);
            this.contextDispatcher.Dispatch(RedGiftEvents.ExchangeResult, rsp);
        }

        private void redQuest_getExchangeOrders(IEvent e)
        {
            var rsp = (ScRedGiftExchangeHistory) e.data;
            Debug.LogFormat("[NetMessage] 获得历史记录返回 {0}", rsp);
            this.contextDispatcher.Dispatch(RedGiftEvents.ExchangeHistory, rsp);
        }

        /// <summary>
        /// Option values are only logged and not dispatched, like keep-alive replies.
        /// </summary>
        private void system_getGameOptionValue(IEvent e)
        {
            var rsp = (ScSystemOptionValue) e.data;
            Debug.LogFormat("[NetMessage] 版本控制返回 {0}", rsp);
        }
    }
}
