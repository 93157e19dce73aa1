/*
 * Root red-gift view that holds public references to each sub-screen, which the mediator reaches
 * through it; Init does nothing.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace RedGift
{
    public class RedGiftView : RedGiftBaseView
    {
        public AcceptView AcceptView;
        public RewardedView RewardedView;
        public ExchangeGemView ExchangeGemView;
        public ExchangeInputView ExchangeInputView;
        public ExchangeSuccView ExchangeSuccView;
        public ExchangeHistoryView ExchangeHistoryView;
        public WaitingIcon WaitingIcon;
        public ExchangeIcon ExchangeIcon;
        public RedGiftWechatView WechatView;

        public void Init()
        {
            
        }

        /// <summary>
        /// Fills the gem view with four sample options: one of type 1 worth 10, and three of type 0
        /// worth 20, 50 and 100.
        /// </summary>
        private void Tests()
        {
            var list = new List<PsRedGiftGoodsOpt>();
            list.Add(new PsRedGiftGoodsOpt(){ type = 1, amount = 10});
            list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 20});
            list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 50});
            list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 100});
            ExchangeGemView.SetGemOptions(list.ToArray());
        }
    }
}
