/*
 * Lets every quest be shown, and on accept plays an ad through GameMediator with the success
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RedGift;


public class RedGiftListener: RedGiftListenerLike
{
    private Action onSuccess;

    public bool PreShowAccept(ScRedGiftQuestState state)
    {
        return true;
    }

    public void OnAcceptQuest(Action onSuccess)
    {
        GameMediator.instance.PlayVoidAd(onSuccess);
    }
}
