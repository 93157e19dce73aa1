/*
 * Connects the card-info panel to the app dispatcher. On register it sets up the view's close
 * button and listens for the show-card command. Closing the panel sends a follow-up command to the
 * game.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using Data;

public class CardShowMediator : EventMediator
{
    [Inject]
    public PlayerManager model { get; set; } = null;
    [Inject]
    public CardShowView view { get; set; } = null;

    public override void OnRegister()
    {
        // The view's close Button exists only after Init, so Init runs first.
        view.Init();
        view.dispatcher.AddListener(CardShowView.Event_Click_Close, OnClose);
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowCardUI, OnShowView);
    }

    private void OnClose()
    {
        dispatcher.Dispatch(ApplicationCmd.MainGame_CloseLevelUp_AD);
    }

    private void OnShowView(IEvent payload)
    {
        // The event data must be a CardType, or this cast throws.
        view.OnShow((CardType)payload.data);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
