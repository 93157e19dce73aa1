/*
 * Fills one row of the exchange history list. Clear blanks all three texts, and each setter writes
 * its value after a fixed label. SetAmount applies "N" only to a numeric value, so 12.5 shows as
 * "金额:12.50" while a string passes through unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RedGift
{
    public class ExchangeHistoryItemView : MonoBehaviour
    {
        public Text OrderNumText;
        public Text CreateDateText;
        public Text AmountText;

        public void Clear()
        {
            OrderNumText.text = "";
            CreateDateText.text = "";
            AmountText.text = "";
        }

        public void SetOrderNumber(string value)
        {
            OrderNumText.text = "订单号:" + value;
        }
        
        public void SetCreateDate(string value)
        {
            CreateDateText.text = "日期:" + value;
        }
        
        public void SetAmount(object value)
        {
            AmountText.text = string.Format("金额:{0:N}", value);
        }
    }
}
