/*
 * Connects the card-unlock panel to the app dispatcher. On register it sets up the view's close
 * button and listens for the show-card-open command. Closing the panel sends a follow-up command
 * to the rest of the game.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using Data;

public class CardOpenMediator : EventMediator
{
    [Inject]
    public PlayerManager model { get; set; } = null;
    [Inject]
    public CardOpenView view { get; set; } = null;

    public override void OnRegister()
    {
        // Init has to run before any click, because it creates the Button that raises the close
        // event.
        view.Init();
        view.dispatcher.AddListener(CardOpenView.Event_Click_Close, OnClose);
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowCardOpenUI, OnShowView);
    }

    private void OnClose()
    {
        dispatcher.Dispatch(ApplicationCmd.MainGame_CloseLevelUp_OpenLvUPUI);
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
