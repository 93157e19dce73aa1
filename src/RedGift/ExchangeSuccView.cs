/*
 * Shows the result of a successful exchange, the order number and the bound account. Init blanks
 * both and wires the close button. Values are taken as objects and formatted by interpolation, so
 * a null becomes an empty string.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class ExchangeSuccView : RedGiftBaseView
    {
        public Button CloseButton;
        public Text OrderNumText;
        public Text AccountText;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            SetOrderNum("");
            SetAccount("");
            CloseButton.onClick.AddListener(OnCloseButtonClick);
        }

        private void OnCloseButtonClick()
        {
            Hide();
        }

        public void SetOrderNum(object value)
        {
            OrderNumText.text = $"{value}";
        }

        public void SetAccount(object value)
        {
            // The suffix is appended even to an empty value, so after Init this text reads just
            // "(已绑定)".
            AccountText.text = $"{value}(已绑定)";
        }
    }
}
