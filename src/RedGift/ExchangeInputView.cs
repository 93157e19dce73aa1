/*
 * Collects the payout account, real name and phone number for an amount set earlier through
 * SetAmount. It validates them, then dispatches a CsRedGiftExchange with ExchangeGemReq, which
 * RedGiftManager sends to the server. A failed check dispatches a Notice string instead.
 */
using Zalrevik;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class ExchangeInputView : RedGiftBaseView
    {
        public Button CloseButton;
        public Button SubmitButton;

        /// <summary>
        /// Holds the amount from the last SetAmount call; it is 0 if submit happens before any
        /// call.
        /// </summary>
        private double _amount;

        public Text AmountText;
        public Text AccountText;
        public Text RealNameText;
        public Text PhoneText;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            CloseButton.onClick.AddListener(OnCloseButtonClick);
            SubmitButton.onClick.AddListener(OnSubmitButtonClick);
        }

        private void OnSubmitButtonClick()
        {
            var submit = new CsRedGiftExchange();
            submit.amount = _amount;
            submit.alipayAccount = AccountText.text;
            submit.realName = RealNameText.text;
            submit.mobilePhone = PhoneText.text;
            Debug.Log($"ExchangeInputView Submit: {submit}");
            // Checks run in order and return at the first failure, so only one notice appears per
            // click.
            if (string.IsNullOrWhiteSpace(submit.alipayAccount))
            {
                contextDispatcher.Dispatch(RedGiftEvents.Notice, R.strings.exchange_account_error);
                return;
            }

            if (string.IsNullOrWhiteSpace(submit.realName))
            {
                contextDispatcher.Dispatch(RedGiftEvents.Notice, R.strings.exchange_real_name_error);
                return;
            }

            // The phone check counts characters, not digits: eleven spaces fail the whitespace
            // test, but "1234567890a" passes.
            if (string.IsNullOrWhiteSpace(submit.mobilePhone) || submit.mobilePhone.Length < 11)
            {
                contextDispatcher.Dispatch(RedGiftEvents.Notice, R.strings.exchange_phone_error);
                return;
            }

            contextDispatcher.Dispatch(RedGiftEvents.ExchangeGemReq, submit);
        }

        private void OnCloseButtonClick()
        {
            Hide();
        }

        public void SetAmount(double amount)
        {
            _amount = amount;
            // For example, 50 renders as "提现金额：50.00元".
            AmountText.text = $"提现金额：{amount:N}元";
        }
    }
}
