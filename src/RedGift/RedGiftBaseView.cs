/*
 * Serves as the base for the red-gift panels. Show activates the object, announces it with
 * ViewShow, then calls the OnOpen hook. Hide deactivates it, announces ViewClosing, then calls
 * OnClose. Subclasses override the hooks, as ExchangeGemView does to show and hide its native ad.
 */
using Zalrevik;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace RedGift
{
    public class RedGiftBaseView : strange.extensions.mediation.impl.View
    {
        [Inject]
        public IEventDispatcher eventDispatcher { get; set; }

        public void Show()
        {
            this.gameObject.SetActive(true);
            eventDispatcher.Dispatch(RedGiftEvents.ViewShow, this);
            OnOpen();
        }

        protected virtual void OnOpen()
        {
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
            eventDispatcher.Dispatch(RedGiftEvents.ViewClosing, this);
            OnClose();
        }

        protected virtual void OnClose()
        {
        }
    }
}
