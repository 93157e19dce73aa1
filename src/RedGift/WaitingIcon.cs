/*
 * Tappable waiting indicator. A tap dispatches AcceptOpenReq, the event the mediator answers by
 * opening the accept view, and SetAnimationPlay starts or stops its animation.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

namespace RedGift
{
    public class WaitingIcon : RedGiftBaseView
    {
        public Animation Animation;
        public Button Button;
        
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            Button.onClick.AddListener(() =>
            {
                contextDispatcher.Dispatch(RedGiftEvents.AcceptOpenReq);
            });
            
            // The animation starts stopped and stays so until SetAnimationPlay(true) is called.
            SetAnimationPlay(false);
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
