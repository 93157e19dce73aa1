using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Shows the new-skin pop-up. Closing it records the skin so it is never announced again; a skin
/// reached by level then goes on to the level-up screen as CardOpenMediator does.
/// </summary>
public class NewCardMediator : EventMediator
{
    [Inject]
    public PlayerManager model { get; set; }
    [Inject]
    public NewCardView view { get; set; }

    private int curSkinId;

    public override void OnRegister()
    {
        view.Init();
        view.dispatcher.AddListener(NewCardView.Event_Click_Close, OnClose);
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowNewCardUI, OnShowView);
    }

    /// <summary>
    /// The payload data must be a boxed int skin id.
    /// </summary>
    private void OnShowView(IEvent payload)
    {
        curSkinId = (int)payload.data;
        view.OnShow();
        view.UpdataCardData(curSkinId);
    }

    private void OnClose()
    {
        // GameMediator announces only ids above NotAlertOpenSkinId, so it never goes down.
        model.Player.NotAlertOpenSkinId = System.Math.Max(model.Player.NotAlertOpenSkinId, curSkinId);
        model.SavePlayerData();
        if (GameDefManager.INSTANCE.GetSkinDefById(curSkinId).unlockType == 1)
            dispatcher.Dispatch(ApplicationCmd.MainGame_CloseLevelUp_OpenLvUPUI);
    }
}
