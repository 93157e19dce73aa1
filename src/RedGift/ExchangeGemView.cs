/*
 * Lets the player pick a gem amount to cash out, showing the balance and a list of amount toggles
 * built from server options. On submit it takes the first selected option, requires the rule
 * toggle, and dispatches the amount either for direct exchange or to the input form, depending on
 * RedGiftProperties.hbType. Opening dispatches the NativeAd placeholder's screen rect to request a
 * native ad, and closing dispatches the matching hide request. Init must run once before use to
 * wire the buttons and reset the display.
 */
using UnityEngine;
using Zalrevik;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class ExchangeGemView : RedGiftBaseView
    {
        public Button HistoryButton;
        public Button SubmitButton;
        public Button CloseButton;
        public Text BalanceText;
        public GameObject OptionGroup;
        public GameObject OptionPrefab;
        public ToggleGroup ToggleGroup;
        public GameObject NativeAd;
        public Toggle RuleToggle;
        public Button RuleLinkButton;

        [Inject]
        public RedGiftProperties redGiftProperties { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            SubmitButton.onClick.AddListener(OnSubmitButtonClick);
            HistoryButton.onClick.AddListener(OnHistoryButtonClick);
            CloseButton.onClick.AddListener(OnCloseButtonClick);
            RuleLinkButton.onClick.AddListener(OnRuleLinkButtonClick);
            // Starts with a zero balance and an empty list, so nothing from the prefab shows
            // before real data is pushed in.
            SetBalance(0);
            SetGemOptions(new PsRedGiftGoodsOpt[0]);
        }
        
        private void OnRuleLinkButtonClick()
        {
            contextDispatcher.Dispatch(RedGiftEvents.ExchangeRuleLinkOpenReq);
        }

        protected override void OnOpen()
        {
            ShowNativeAd();
        }

        public void ShowNativeAd()
        {
            // Needs a GameObject tagged CanvasGame that carries a Canvas. If none exists,
            // FindGameObjectWithTag returns null and this line throws.
            var canvas = GameObject.FindGameObjectWithTag("CanvasGame").GetComponent<Canvas>();
            var nativeRt = NativeAd.GetComponent<RectTransform>();
            var rect = GuiUtils.GetRectInCanvas(nativeRt, canvas, Camera.main, GuiUtils.SpaceType.AndroidScreen);
            // The computed rect is the payload, so whatever handles NativeAdShowReq positions the
            // ad from it.
            contextDispatcher.Dispatch(RedGiftEvents.NativeAdShowReq, rect);
        }

        public void HideNativeAd()
        {
            contextDispatcher.Dispatch(RedGiftEvents.NativeAdHideReq);
        }

        protected override void OnClose()
        {
            HideNativeAd();
        }

        private void OnHistoryButtonClick()
        {
            contextDispatcher.Dispatch(RedGiftEvents.ExchangeOpenHistoryReq);
        }

        private void OnSubmitButtonClick()
        {
            // Stays -1 when no option is selected, and that value is what gets dispatched.
            double amount = -1;
            for (int i = 0; i < OptionGroup.transform.childCount; i++)
            {
                var option = OptionGroup.transform.GetChild(i).gameObject.GetComponent<GemOptionView>();
                // Only the first selected child is taken. All toggles share one ToggleGroup, so at
                // most one is normally on. GemOptionView's toggle listener keeps the selected flag
                // current.
                if (option.selected)
                {
                    amount = option.amount;
                    break;
                }
            }

            // When the rule toggle is off, submit does nothing, not even a notice.
            if (!RuleToggle.isOn)
            {
                return;
            }

            // hbType 3 sends the amount for direct exchange, where RedGiftManager checks it
            // against the balance. Any other value opens the input form so account details are
            // collected first.
            if (redGiftProperties.hbType == 3)
            {
                contextDispatcher.Dispatch(RedGiftEvents.ExchangeGemOnlyAmountReq, amount);
            }
            else
            {
                contextDispatcher.Dispatch(RedGiftEvents.ExchangeInputOpenReq, amount);    
            }
        }

        void Test1()
        {
            var camera = Camera.main;
            var testRt = (RectTransform) NativeAd.transform;
            var screenPoint = camera.WorldToScreenPoint(testRt.position);
            var canvasPoint = Vector2.zero;
            var uiCanvas = GameObject.FindGameObjectWithTag("CanvasUI").GetComponent<Canvas>();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas.GetComponent<RectTransform>(),
                screenPoint, camera, out canvasPoint);
            var mouseOnScreen =
                RectTransformUtility.WorldToScreenPoint(camera, Input.mousePosition);

            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            var scale = uiCanvas.scaleFactor;
            var canvasRect = uiCanvas.GetComponent<RectTransform>();
            var targetSize = testRt.sizeDelta;
            var leftBottomPos = canvasPoint - targetSize / 2;
            var rightTopPos = canvasPoint + targetSize / 2;
            leftBottomPos *= scale;
            rightTopPos *= scale;
            leftBottomPos += screenSize / 2;
            rightTopPos += screenSize / 2;

            var canvasPoint2 = canvasPoint * scale;

            Debug.Log($"screenSize: {screenSize}, screenPos : {screenPoint}, canvasSize : {canvasRect.sizeDelta}, " +
                      $"canvasPos : {canvasPoint}, canvasPos2 : {canvasPoint2}");

            Debug.Log($"leftBottomPos: {leftBottomPos}, rightTopPos : {rightTopPos}");
            Debug.Log($"leftBottomPos: {leftBottomPos * scale}, rightTopPos : {rightTopPos * scale}");
            Debug.Log($"mousePosition: {Input.mousePosition}");
            Debug.Log($"mouseScreenPoint: {mouseOnScreen}");
        }

        Rect GetScreenRectInCanvas(RectTransform transform, Canvas canvas)
        {
            var canvasRect = canvas.GetComponent<RectTransform>();
            var canvasSize = canvasRect.sizeDelta;
            var scale = canvas.scaleFactor;

            var anchorPos = Vector2.zero;

            Vector2 anchorMinPos = canvasSize * transform.anchorMin;
            Vector2 anchorMaxPos = canvasSize * transform.anchorMax;

            Vector2 leftBottomPos = anchorMinPos + transform.offsetMin;
            Vector2 rightTopPos = anchorMaxPos + transform.offsetMax;

            leftBottomPos *= scale;
            rightTopPos *= scale;

            return new Rect(leftBottomPos, rightTopPos - leftBottomPos);
        }

        private void OnCloseButtonClick()
        {
            Hide();
        }

        public void SetBalance(double balance)
        {
            // "N" formats with group separators and two decimals under the current culture, e.g.
            // 1234.5 becomes "1,234.50".
            BalanceText.text = $"{balance:N}";
        }

        public void SetGemOptions(PsRedGiftGoodsOpt[] options)
        {
            // Old option objects are destroyed first, so each call replaces the list instead of
            // appending to it.
            GuiUtils.DestroyChildren(OptionGroup);
            for (int i = 0; i < options.Length; i++)
            {
                var opt = options[i];
                var optionObj = Instantiate(OptionPrefab, OptionGroup.transform);
                var optionView = optionObj.GetComponent<GemOptionView>();
                // Options whose type is 1 get the newbie badge; every other type shows none.
                optionView.SetNewbie(opt.type == 1);
                optionView.SetAmount(opt.amount);
                // Joining the shared ToggleGroup keeps the toggles mutually exclusive, which the
                // submit loop relies on.
                optionObj.GetComponent<Toggle>().group = ToggleGroup;
            }
        }
    }
}
