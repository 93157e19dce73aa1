/*
 * Acts as the on-screen entry point to gem exchange. It shows the balance and can play an
 * attention animation; a click stops that animation and dispatches ExchangeGemOpenReq. Init must
 * run once to set a zero balance, stop the animation and attach the click handler.
 */
using Zalrevik;
using RedGift;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class ExchangeIcon : RedGiftBaseView
    {
        public Text BalanceText;
        public Animation Animation;
        public Button Button;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            SetBalance(0);
            SetAnimationPlay(false);
            Button.onClick.AddListener(() =>
            {
                SetAnimationPlay(false);
                contextDispatcher.Dispatch(RedGiftEvents.ExchangeGemOpenReq);
            });
        }

        public void SetBalance(double balance)
        {
            // Formatted like the exchange view's balance, e.g. 3 shows as "3.00".
            BalanceText.text = $"{balance:N}";
        }

        public void SetAnimationPlay(bool value)
        {
            if (value)
            {
                Animation.Play();
            }
            else
            {
                Animation.Stop();
            }
        }
    }
}
