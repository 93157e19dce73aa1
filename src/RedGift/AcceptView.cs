/*
 * Shows the red-gift accept prompt and turns its two buttons into AcceptReq and GiveUpReq on the
 * context dispatcher, which RedGiftManager handles. Init must run once to wire the clicks. Each
 * click deactivates the object directly rather than through Hide, so no ViewClosing event is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class AcceptView : RedGiftBaseView
    {
        [SerializeField] private Button openButton;
        [SerializeField] private Button giveUpButton;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            openButton.onClick.AddListener(OnOpenButtonClick);
            giveUpButton.onClick.AddListener(OnGiveUpButtonClick);
        }

        protected override void OnOpen()
        {
            giveUpButton.gameObject.SetActive(false);
            // The give-up button stays hidden for two seconds after each Show. Invoke finds
            // ShowGiveUpButton by its name string, so renaming that method breaks the delay
            // without a compile error.
            Invoke("ShowGiveUpButton", 2);
        }

        private void ShowGiveUpButton()
        {
            giveUpButton.gameObject.SetActive(true);
        }

        private void OnGiveUpButtonClick()
        {
            gameObject.SetActive(false);
            contextDispatcher.Dispatch(RedGiftEvents.GiveUpReq);
        }

        private void OnOpenButtonClick()
        {
            gameObject.SetActive(false);
            contextDispatcher.Dispatch(RedGiftEvents.AcceptReq);
        }
    }
}
