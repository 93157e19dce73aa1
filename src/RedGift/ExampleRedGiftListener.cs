/*
 * Example RedGiftListenerLike bound by RedGiftContext: it always allows the accept view, and on
 * accept it runs the success callback at once.
 */
using System;
using PbProtocol;
using UnityEngine;

namespace RedGift
{
    public class ExampleRedGiftListener : RedGiftListenerLike
    {
        private Action _onSuccess;
        
        public bool PreShowAccept(ScRedGiftQuestState state)
        {
            return true;
        }

        public void OnAcceptQuest(Action onSuccess)
        {
            onSuccess.Invoke();
        }
    }
}
