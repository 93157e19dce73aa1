/*
 * Mediator that runs the red-gift screens. On registration it initialises the sub-views, ties the
 * exchange sub-screens to the gem view's native ad, hides the switchable views, and listens on the
 * context dispatcher. Request events open views or send further requests, and data events fill the
 * views in. OpenView leaves only its target active among the views in allViews. A repeating
 * one-second tick is forwarded to RedGiftManager.
 */
using System.Collections.Generic;
using Attachments.Service;
using LitJson;
using Zalrevik;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

namespace RedGift
{
    public class RedGiftMediator : EventMediator
    {
        [Inject]
        public RedGiftView viewGroup { get; set; }

        [Inject]
        public RedGiftProperties redGiftProperties { get; set; }

        [Inject]
        public RedGiftManager redGiftManager { get; set; }

        /// <summary>
        /// These are the views that OpenView and CloseView switch between; ExchangeHistoryView and
        /// WechatView are not in the list, so CloseView never hides them.
        /// </summary>
        private List<Component> allViews = new List<Component>();

        public override void OnRegister()
        {
            //初始化UI按钮
            viewGroup.Init();
            viewGroup.AcceptView.Init();
            viewGroup.RewardedView.Init();
            viewGroup.ExchangeGemView.Init();
            viewGroup.ExchangeHistoryView.Init();
            viewGroup.ExchangeIcon.Init();
            viewGroup.ExchangeInputView.Init();
            viewGroup.ExchangeSuccView.Init();
            viewGroup.WechatView.Init();
            
            //兑换记录界面事件
            viewGroup.ExchangeHistoryView.eventDispatcher.AddListener(RedGiftEvents.ViewShow, () =>
            {
                // The history, input and success screens each hide the gem view's native ad on
                // ViewShow and show it again on ViewClosing.
                viewGroup.ExchangeGemView.HideNativeAd();
            });
            viewGroup.ExchangeHistoryView.eventDispatcher.AddListener(RedGiftEvents.ViewClosing, () =>
            {
                viewGroup.ExchangeGemView.ShowNativeAd();
            });
            
            //兑换界面事件
            viewGroup.ExchangeInputView.eventDispatcher.AddListener(RedGiftEvents.ViewShow, () =>
            {
                viewGroup.ExchangeGemView.HideNativeAd();
            });
            viewGroup.ExchangeInputView.eventDispatcher.AddListener(RedGiftEvents.ViewClosing, () =>
            {
                viewGroup.ExchangeGemView.ShowNativeAd();
            });
            
            //兑换成功界面事件
            viewGroup.ExchangeSuccView.eventDispatcher.AddListener(RedGiftEvents.ViewShow, () =>
            {
                viewGroup.ExchangeGemView.HideNativeAd();
            });
            viewGroup.ExchangeSuccView.eventDispatcher.AddListener(RedGiftEvents.ViewClosing, () =>
            {
                viewGroup.ExchangeGemView.ShowNativeAd();
            });
            

            //存收view对象
            allViews.Add(viewGroup.AcceptView);
            allViews.Add(viewGroup.RewardedView);
            allViews.Add(viewGroup.ExchangeGemView);
            allViews.Add(viewGroup.ExchangeInputView);
            allViews.Add(viewGroup.ExchangeSuccView);
            allViews.Add(viewGroup.ExchangeIcon);

            //关闭界面
            CloseView();

            dispatcher.AddListener(RedGiftEvents.ExchangeGemOpenReq, OnExchangeGemOpenReq);
            dispatcher.AddListener(RedGiftEvents.ExchangeRuleLinkOpenReq, OnExchangeRuleLinkOpenReq);
            dispatcher.AddListener(RedGiftEvents.AcceptOpenReq, OnAcceptOpenReq);
            dispatcher.AddListener(RedGiftEvents.ExchangeInputOpenReq, OnExchangeInputOpenReq);
            dispatcher.AddListener(RedGiftEvents.ExchangeOpenHistoryReq, OnExchangeOpenHistoryReq);

            dispatcher.AddListener(RedGiftEvents.Notice, OnNotice);
            dispatcher.AddListener(RedGiftEvents.BagInfo, OnBagInfo);
            dispatcher.AddListener(RedGiftEvents.QuestState, OnQuestState);
            dispatcher.AddListener(RedGiftEvents.QuestRewarded, OnQuestRewarded);
            dispatcher.AddListener(RedGiftEvents.SocialUserConnectionInfo, OnSocialUserConnectionInfo);
            dispatcher.AddListener(RedGiftEvents.ExchangeResult, OnExchangeResult);
            dispatcher.AddListener(RedGiftEvents.ExchangeHistory, OnExchangeHistory);
        }

        private void OnExchangeRuleLinkOpenReq()
        {
            Application.OpenURL(redGiftProperties.ruleFileUrl);
        }

        private void OnNotice(IEvent payload)
        {
            // The notice payload must be a string, and it is only logged, not shown in the UI.
            var text = (string) payload.data;
            Debug.Log("[RedGift] Notice: " + text);
        }

        private void OnAcceptOpenReq()
        {
            OpenView(viewGroup.AcceptView);
        }

        private void OnExchangeGemOpenReq()
        {
            // When IsSignInNotice returns false, no view opens and no bag request is sent.
            if (!redGiftManager.IsSignInNotice())
            {
                return;
            }

            OpenView(viewGroup.ExchangeGemView);
            // The answer comes back as BagInfo, and OnBagInfo uses it to fill in this view's
            // balance and options.
            dispatcher.Dispatch(RedGiftEvents.BagInfoReq);
        }

        private void OnExchangeInputOpenReq(IEvent payload)
        {
            // The payload must be a boxed double, or the unboxing throws. With a balance of 15, an
            // amount of 20 raises the not-enough notice, while 10 opens the input view.
            var amount = (double) payload.data;
            if (redGiftManager.balance < amount)
            {
                dispatcher.Dispatch(RedGiftEvents.Notice, R.strings.balance_not_enough);
                return;
            }

            viewGroup.ExchangeInputView.Show();
            viewGroup.ExchangeInputView.SetAmount(amount);
        }

        private void OnExchangeOpenHistoryReq()
        {
            // The view opens at once, and its orders are filled in later by OnExchangeHistory.
            dispatcher.Dispatch(RedGiftEvents.ExchangeHistoryReq);
            viewGroup.ExchangeHistoryView.Show();
        }

        private void OnQuestRewarded(IEvent payload)
        {
            var data = (ScRedGiftOpenReward) payload.data;
            // A reward with giveUpFlag 1 shows nothing; otherwise the rewarded view opens with the
            // wallet balance and the reward amount.
            if (data.giveUpFlag == 1)
            {
                return;
            }

            OpenView(viewGroup.RewardedView);
            viewGroup.RewardedView.SetBalanceAmount(data.wallet.balance);
            viewGroup.RewardedView.SetRewardAmount(data.redPacketAmount);
        }

        private void OnSocialUserConnectionInfo(IEvent payload)
        {
            var data = (PsSocialUserConnection) payload.data;
            // Only connection info whose providerId is "7" updates the WeChat view; this is the
            // same id its connect button sends.
            if (!"7".Equals(data.providerId))
            {
                return;
            }

            viewGroup.WechatView.SetNickname(data.displayName);
            viewGroup.WechatView.SetImageUrl(data.imageUrl);
        }

        private void OnExchangeResult(IEvent payload)
        {
            var data = (ScRedGiftExchange) payload.data;
            // With hbType 3 the result is only reported as a success notice and the input view
            // stays open; any other type swaps it for the success view with the order id and
            // account.
            if (redGiftProperties.hbType == 3)
            {
                dispatcher.Dispatch(RedGiftEvents.Notice, R.strings.exchange_success);
                return;
            }

            viewGroup.ExchangeInputView.Hide();
            viewGroup.ExchangeSuccView.Show();
            viewGroup.ExchangeSuccView.SetOrderNum(data.withdrawalOrder.id);
            viewGroup.ExchangeSuccView.SetAccount(data.withdrawalOrder.alipayAccount);
        }

        private void OnExchangeHistory(IEvent e)
        {
            var data = (ScRedGiftExchangeHistory) e.data;
            // Null-conditional access passes null to SetOrders when the data or its order list is
            // missing.
            viewGroup.ExchangeHistoryView.SetOrders(data?.orders?.ToArray());
        }

        private void OnBagInfo(IEvent payload)
        {
            // The bag and its withdrawalOpts must be non-null here. The balance goes to both the
            // gem view and the exchange icon, which is also made visible.
            var data = (PsRedGiftBag) payload.data;
            viewGroup.ExchangeGemView.SetBalance(data.balance);
            viewGroup.ExchangeGemView.SetGemOptions(data.withdrawalOpts.ToArray());
            viewGroup.ExchangeIcon.Show();
            viewGroup.ExchangeIcon.SetBalance(data.balance);
        }

        private void OnQuestState(IEvent payload)
        {
            ScRedGiftQuestState data = (ScRedGiftQuestState) payload.data;
            // PreShowAccept is the first gate. After it, only stateCode 0 shows the accept view,
            // and it does so through Show rather than OpenView, so views already open stay open.
            if (!redGiftManager.PreShowAccept(data))
            {
                return;
            }

            if (data.stateCode == 0)
            {
                viewGroup.AcceptView.Show();
            }
        }

        private void OpenView(RedGiftBaseView targetView)
        {
            // The target is passed as the exclusion, so CloseView hides every other view in
            // allViews and leaves the target active.
            targetView.Show();
            CloseView(targetView);
        }

        private void CloseView(Component excludeView = null)
        {
            foreach (Component view in allViews)
            {
                // Null entries are skipped, and Unity's overloaded comparison also treats
                // destroyed views as null; the others are hidden by deactivating their GameObject
                // directly.
                if (view != excludeView && view != null)
                {
                    view.gameObject.SetActive(false);
                }
            }
        }

        private void Start()
        {
            // OnTick is called by name once a second, starting one second after Start, so this
            // string must match the method name.
            InvokeRepeating("OnTick", 1f, 1f);
        }

        private void OnTick()
        {
            redGiftManager?.OnTick();
        }
    }
}
