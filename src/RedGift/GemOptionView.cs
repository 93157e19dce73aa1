/*
 * Represents one selectable cash-out amount. Its toggle's state is mirrored into the selected flag
 * and SelectedIcon, which ExchangeGemView reads on submit. SetAmount stores the numeric amount
 * together with its label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RedGift
{
    public class GemOptionView : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        public Toggle Toggle;
        public Text Text;
        public GameObject SelectedIcon;
        public GameObject NewbieIcon;

        public bool selected { get; set; }
        public double amount { get; set; }

        /// <summary>
        /// For an active prefab, Awake runs during Instantiate. These defaults are therefore
        /// applied before SetGemOptions calls SetNewbie and SetAmount, and they do not overwrite
        /// those values.
        /// </summary>
        private void Awake()
        {
            Toggle.onValueChanged.AddListener(onToggleValueChanged);
            SetNewbie(false);
            SetSelected(false);
        }

        void onToggleValueChanged(bool value)
        {
            SetSelected(value);
        }

        public void SetNewbie(bool value)
        {
            NewbieIcon.SetActive(value);
        }

        public void SetSelected(bool value)
        {
            selected = value;
            SelectedIcon.SetActive(value);
        }
        
        public void OnSelect(BaseEventData eventData)
        {
        }

        public void OnDeselect(BaseEventData eventData)
        {
        }

        public void SetAmount(double value)
        {
            amount = value;
            // Example: 0.3 shows as "0.30元".
            Text.text = $"{value:N}元";
        }
    }
}
