/*
 * Runs red-gift logic outside the views. It subscribes to request events from the panels and turns
 * them into messageSender calls. It also subscribes to reply events and caches the signed-in
 * account, the bag, quest states by packet type, social connections and exchange history.
 * Initialize registers the handlers after injection, and OnTick must be called regularly to drive
 * sign-in retries and keep-alive messages. Accepting a quest goes through the external
 * redGiftListener, which calls back into AfterAccept to open the packet.
 */
using System;
using System.Collections.Generic;
using Zalrevik;
using RedGift;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace RedGift
{
    public class RedGiftManager
    {
        public enum CheckShow
        {
            IDLE, READY,
            OK
        }

        private Action<PsRedGiftBag> _bagCallback;

        /// <summary>
        /// Periods are in seconds of Time.time. Starting both last times at -60 makes the first
        /// OnTick fire both checks at once: at time 0, 0 - (-60) = 60, which is at least 15 and at
        /// least 60.
        /// </summary>
        private float checkSignInPeriod = 15;
        private float _lastCheckSignInTime = -60;

        private float keepAlivePeriod = 60;
        private float _lastKeepAliveTime = -60;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public RenrerioMessageSender messageSender { get; set; }

        private ScAccountSignInSocial _account;
        /// <summary>
        /// Keyed by providerId and rebuilt whole from each connections reply.
        /// </summary>
        private IDictionary<string, PsSocialUserConnection> _socialUserConnections = new Dictionary<string, PsSocialUserConnection>();
        private PsRedGiftBag _bag;
        private ScRedGiftExchangeHistory _exchangeHistory;

        /// <summary>
        /// Keyed by redPacketType, holding the latest state per type. An entry is removed as soon
        /// as its token is used, so a second open or give-up for that type sends nothing until a
        /// new state arrives.
        /// </summary>
        private IDictionary<int, ScRedGiftQuestState> _questStates = new Dictionary<int, ScRedGiftQuestState>();

        private CheckShow _checkShow;

        public double balance
        {
            get
            {
                // Reads as 0 until the first bag reply arrives.
                if (_bag != null)
                {
                    return _bag.balance;
                }
                return 0;
            }
        }

        [PostConstruct]
        public void Initialize()
        {
            // Some handlers take no arguments and others take the IEvent; the dispatcher accepts
            // both forms, and the IEvent ones cast its data to the expected message type.
            dispatcher.AddListener(RedGiftEvents.BagInfoReq, OnBagInfoReq);

            dispatcher.AddListener(RedGiftEvents.CheckQuestStateReq, OnCheckQuestStateReq);
            dispatcher.AddListener(RedGiftEvents.CheckQuestAndShowReq, CheckQuestAndShowReq);

            dispatcher.AddListener(RedGiftEvents.AcceptReq, OnAcceptReq);
            dispatcher.AddListener(RedGiftEvents.GiveUpReq, OnGiveUpReq);

            dispatcher.AddListener(RedGiftEvents.ExchangeGemOnlyAmountReq, OnExchangeGemOnlyAmountReq);

            dispatcher.AddListener(RedGiftEvents.ExchangeHistoryReq, OnExchangeHistoryReq);

            dispatcher.AddListener(RedGiftEvents.ExchangeGemReq, OnExchangeGemReq);
            dispatcher.AddListener(RedGiftEvents.SocialConnectReq, OnSocialConnectReq);

            dispatcher.AddListener(RedGiftEvents.SignInSuccess, OnSignInSuccess);

            dispatcher.AddListener(RedGiftEvents.SocialConnectResult, OnSocialConnectResult);
            dispatcher.AddListener(RedGiftEvents.SocialUserConnections, OnSocialUserConnections);

            dispatcher.AddListener(RedGiftEvents.BagInfo, OnBagInfo);
            dispatcher.AddListener(RedGiftEvents.QuestState, OnQuestState);
            dispatcher.AddListener(RedGiftEvents.ExchangeHistory, OnExchangeHistory);
        }

        private void OnExchangeGemReq(IEvent payload)
        {
            // The payload must be a CsRedGiftExchange, as ExchangeInputView dispatches; any other
            // type throws InvalidCastException here.
            var exchange = (CsRedGiftExchange)payload.data;
            messageSender.SendMessage(exchange);
        }

        private void OnBagInfoReq()
        {
            GetBag();
        }
        
        private void OnCheckQuestStateReq()
        {
            CheckRedGift();
        }

        private void CheckQuestAndShowReq()
        {
            CheckRedGift();
            // The quest-state request is sent before READY is set.
            _checkShow = CheckShow.READY;
        }

        private void OnAcceptReq()
        {
            // Does nothing when no listener is set. Otherwise the listener decides when to call
            // AfterAccept.
            _redGiftListener?.OnAcceptQuest(AfterAccept);
        }

        private void OnGiveUpReq()
        {
            int packetType = 1;
            if (_questStates.ContainsKey(packetType))
            {
                var questState = _questStates[packetType];
                _questStates.Remove(packetType);
                // Giving up sends the stored token with 1 as the second argument, where
                // OpenRedGift sends 0. Both paths remove the state first.
                messageSender.CsRedGiftOpenReward(questState.redPacketToken, 1);
            }
        }

        private void AfterAccept()
        {
            OpenRedGift(1);
        }

        private void OnExchangeHistoryReq()
        {
            messageSender.CsRedGiftExchangeHistory();
        }

        private void OnExchangeGemOnlyAmountReq(IEvent payload)
        {
            // Unboxing requires the data to be a boxed double exactly, which ExchangeGemView
            // supplies.
            double amount = (double) payload.data;
            // E.g. with a balance of 5 and an amount of 10, a notice is shown and nothing is sent.
            // Before any bag arrives the balance is 0, so every positive amount is refused.
            if (balance < amount)
            {
                dispatcher.Dispatch(RedGiftEvents.Notice, R.strings.balance_not_enough);
                return;
            }
            var exchange = new CsRedGiftExchange();
            exchange.amount = amount;
            messageSender.SendMessage(exchange);
        }

        private void OnSocialConnectReq(IEvent payload)
        {
            messageSender.SendMessage((CsAccountConnectSocial) payload.data);
        }

        public bool IsSignInNotice()
        {
            var result = IsSignIn();
            if (!result)
            {
                // Shows the not-signed-in notice but still returns the result, so callers only
                // need to test the return value.
                dispatcher.Dispatch(RedGiftEvents.Notice, R.strings.account_not_sign_in);
            }
            return result;
        }

        public bool IsSignIn()
        {
            // True once OnSignInSuccess has stored an account.
            return _account != null;
        }

        private RedGiftListenerLike _redGiftListener;

        public RedGiftListenerLike redGiftListener
        {
            get { return _redGiftListener; }
            set { _redGiftListener = value; }
        }

        public bool PreShowAccept(ScRedGiftQuestState state)
        {
            // Requires redGiftListener to be set; with none this throws NullReferenceException.
            return _redGiftListener.PreShowAccept(state);
        }

        public void GetBag()
        {
            messageSender.CsRedGiftBag();
        }
        
        private void GetSocialConnections()
        {
            messageSender.CsAccountGetSocialConnections();
        }

        private void OnSignInSuccess(IEvent payload)
        {
            _account = (ScAccountSignInSocial) payload.data;

            // Requesting the bag and social connections right after sign-in fills the caches
            // through OnBagInfo and OnSocialUserConnections when the replies arrive.
            GetBag();
            GetSocialConnections();
        }

        private void OnSocialUserConnections(IEvent payload)
        {
            var res = (ScAccountGetSocialConnections) payload.data;
            // A null reply or a null list keeps the previous map. Otherwise the map is cleared and
            // refilled, and a later duplicate providerId replaces an earlier one.
            if (res != null && res.connections != null)
            {
                _socialUserConnections.Clear();
                foreach (var connection in res.connections)
                {
                    _socialUserConnections[connection.providerId] = connection;
                }
            }

            // Provider "7" is the id RedGiftWechatManager connects with, so that connection is
            // forwarded as SocialUserConnectionInfo. With no such entry nothing is dispatched.
            if (_socialUserConnections.ContainsKey("7"))
            {
                var conn = _socialUserConnections["7"];
                dispatcher.Dispatch(RedGiftEvents.SocialUserConnectionInfo, conn);
            }
        }

        private void OnSocialConnectResult(IEvent payload)
        {
            var res = (ScAccountConnectSocial) payload.data;
            // Only resultCode 0 refreshes the connection list; other codes are ignored here.
            if (res.resultCode == 0)
            {
                GetSocialConnections();
            }
        }

        private void OnBagInfo(IEvent payload)
        {
            _bag = (PsRedGiftBag) payload.data;
        }

        private void OnQuestState(IEvent e)
        {
            var state = (ScRedGiftQuestState) e.data;
            // A newer state for the same type replaces the older one.
            _questStates[state.redPacketType] = state;
        }

        private void OnExchangeHistory(IEvent e)
        {
            _exchangeHistory = (ScRedGiftExchangeHistory) e.data;
        }

        public void CheckRedGift()
        {
            // Always asks about packet type 1.
            messageSender.CsRedGiftQuestState(1, 0);
        }

        public void OpenRedGift(int packetType = 1)
        {
            if (_questStates.ContainsKey(packetType))
            {
                var questState = _questStates[packetType];
                _questStates.Remove(packetType);
                messageSender.CsRedGiftOpenReward(questState.redPacketToken, 0);
            }
        }

        public void ExchangeGem(int amount)
        {
            var exchange = new CsRedGiftExchange();
            // The int amount widens to double implicitly.
            exchange.amount = amount;
            messageSender.SendMessage(exchange);
        }

        public void DoKeepAlive()
        {
            _lastKeepAliveTime = UnityEngine.Time.time;
            // The current time in milliseconds goes out as text with the keep-alive.
            var nowText = DateUtils.CurrentTimeMillis().ToString();
            messageSender.CsSystemKeepAlive(nowText, "100");
        }

        public void OnTick()
        {
            // The sign-in timestamp advances on every check, whatever the token holds. A sign-in
            // with null arguments is therefore sent at most every 15 seconds, and only while the
            // access token is null, empty or whitespace.
            if (UnityEngine.Time.time - _lastCheckSignInTime >= checkSignInPeriod)
            {
                _lastCheckSignInTime = UnityEngine.Time.time;
                if (string.IsNullOrWhiteSpace(AccessTokenHolder.accessToken))
                {
                    messageSender.CsAccountSignInSocial(null, null);
                }
            }
            
            if (UnityEngine.Time.time - _lastKeepAliveTime >= keepAlivePeriod)
            {
                // DoKeepAlive resets the timer itself, so an external call also pushes the next
                // periodic keep-alive a full minute later.
                DoKeepAlive();
            }
        }
    }
}
