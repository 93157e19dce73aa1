/*
 * Lists the player's past exchange orders, one instantiated row per order, or shows an
 * empty-history message when there are none. Init wires the close button and starts in the empty
 * state until SetOrders receives server data.
 */
using Zalrevik;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RedGift
{
    public class ExchangeHistoryView : RedGiftBaseView
    {
        public GameObject ItemPrefab;
        public Button CloseButton;
        public GameObject ItemGroup;
        public Text EmptyHistoryText;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        public void Init()
        {
            CloseButton.onClick.AddListener(OnCloseButtonClick);
            SetOrders(new PsRedGiftGemOrder[0]);
        }

        private void OnCloseButtonClick()
        {
            Hide();
        }
        
        public void SetOrders(PsRedGiftGemOrder[] orders)
        {
            // Rows are destroyed before either branch, so an empty or null list also clears what
            // was listed before.
            GuiUtils.DestroyChildren(ItemGroup);
            if (orders == null || orders.Length == 0)
            {
                EmptyHistoryText.gameObject.SetActive(true);
                ItemGroup.SetActive(false);
                return;
            }
            
            EmptyHistoryText.gameObject.SetActive(false);
            ItemGroup.SetActive(true);

            for (int i = 0; i < orders.Length; i++)
            {
                var ord = orders[i];
                var itemObj = Instantiate(ItemPrefab, ItemGroup.transform);
                var item = itemObj.GetComponent<ExchangeHistoryItemView>();
                // Resets the prefab's texts before the three values are written.
                item.Clear();
                item.SetOrderNumber(ord.id);
                item.SetAmount(ord.amount);
                item.SetCreateDate(ord.createdAt);
            }
        }
    }
}
