/*
 * Reward popup. It shows the reward and balance, asks for the exchange screen when its button is
 * pressed, and while open places a native ad over the NativeAd placeholder by sending its
 * on-screen rectangle.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

namespace RedGift
{
    public class RewardedView : RedGiftBaseView
    {
        public Button ExchangeButton;
        public Button CloseButton;
        public Text RewardAmountText;
        public Text BalanceAmountText;
        public GameObject NativeAd;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            ExchangeButton.onClick.AddListener(OnExchangeButtonClick);
            CloseButton.onClick.AddListener(OnCloseButtonClick);
        }

        protected override void OnOpen()
        {
            ShowNativeAd();
        }

        protected override void OnClose()
        {
            HideNativeAd();
        }

        public void ShowNativeAd()
        {
            // This needs an object tagged CanvasGame that has a Canvas. The placeholder's
            // RectTransform is turned into an Android-screen rectangle, and the ad request carries
            // that rectangle.
            Canvas canvasGame = GameObject.FindGameObjectWithTag("CanvasGame").GetComponent<Canvas>();

            Rect rect = Zalrevik.GuiUtils.GetRectInCanvas(
                NativeAd.GetComponent<RectTransform>(), 
                canvasGame,
                Camera.main,
                Zalrevik.GuiUtils.SpaceType.AndroidScreen
            );
            
            contextDispatcher.Dispatch(RedGiftEvents.NativeAdShowReq, rect);
        }

        public void HideNativeAd()
        {
            contextDispatcher.Dispatch(RedGiftEvents.NativeAdHideReq);
        }

        private void OnCloseButtonClick()
        {
            // The object is deactivated first, then OnClose hides the ad.
            gameObject.SetActive(false);
            OnClose();
        }

        private void OnExchangeButtonClick()
        {
            contextDispatcher.Dispatch(RedGiftEvents.ExchangeGemOpenReq);
        }

        public void SetRewardAmount(double value)
        {
            // The N format follows the current culture with two decimals; for example, 1234.5
            // gives "1,234.50元" under an English or invariant culture.
            RewardAmountText.text = string.Format("{0:N}元", value);
        }

        public void SetBalanceAmount(double value)
        {
            BalanceAmountText.text = string.Format("当前余额{0:N}元", value);
        }
    }
}
