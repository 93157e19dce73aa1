/*
 * Debug keyboard driver for the red-gift flow. Start fetches the context dispatcher, then each
 * frame a key press dispatches one request event: A for bag info, S for quest state, D for the
 * accept view, F for the exchange view.
 */
using System.Collections.Generic;
using Attachments.Service;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace RedGift
{
    public class ExampleScript : MonoBehaviour
    {
        private IEventDispatcher _dispatcher;

        public void Start()
        {
            // Start runs before the first Update, so _dispatcher is set by the time KeyControl
            // uses it.
            _dispatcher = StrangeIocUtils.GetContextDispatcher();
        }

        public void Update()
        {
            KeyControl();
        }

        /// <summary>
        /// Keys are checked in the order A, S, D, F, and each branch returns after dispatching, so
        /// when several keys go down in the same frame only the first in that order fires.
        /// </summary>
        private void KeyControl()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                _dispatcher.Dispatch(RedGiftEvents.BagInfoReq);
                return;
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                _dispatcher.Dispatch(RedGiftEvents.CheckQuestStateReq);
                return;
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                _dispatcher.Dispatch(RedGiftEvents.AcceptOpenReq);
                return;
            }
            
            if (Input.GetKeyDown(KeyCode.F))
            {
                _dispatcher.Dispatch(RedGiftEvents.ExchangeGemOpenReq);
                return;
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                var list = new List<PsRedGiftGoodsOpt>();
                list.Add(new PsRedGiftGoodsOpt(){ type = 1, amount = 10});
                list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 20});
                list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 50});
                list.Add(new PsRedGiftGoodsOpt(){ type = 0, amount = 100});
            }
        }
    }
}
