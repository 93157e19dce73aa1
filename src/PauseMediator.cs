/*
 * Wires the three buttons on PauseView and the context's MainGame_ShowPauseUI to handlers. Each
 * choice acts on the running game through the static GameMediator.instance rather than through an
 * injected mediator.
 */
using strange.extensions.mediation.impl;

/// <summary>
/// Shows the pause/game-over screen and hands its three choices to the running GameMediator.
/// </summary>
public class PauseMediator : EventMediator
{
    [Inject]
    public PauseView view { get; set; }

    public override void OnRegister()
    {
        view.Init();
        view.dispatcher.AddListener(PauseView.Event_Click_Continue, OnContinue);
        view.dispatcher.AddListener(PauseView.Event_Click_Restart, OnRestart);
        view.dispatcher.AddListener(PauseView.Event_Click_Home, OnHome);
        // Listens on the context dispatcher, not the view's, so any command or mediator can raise
        // this screen.
        dispatcher.AddListener(ApplicationCmd.MainGame_ShowPauseUI, OnShowView);
    }

    private void OnShowView()
    {
        view.OnShow();
    }

    private void OnContinue()
    {
        GameMediator.instance.RecoverGame();
    }

    private void OnRestart()
    {
        GameMediator.instance.ClearRecoverGame();
    }

    private void OnHome()
    {
        // Recovers the game before hiding the board, then raises StartMediatorShow so the start
        // screen appears.
        GameMediator.instance.RecoverGame();
        GameMediator.instance.OnHide();
        dispatcher.Dispatch(ApplicationCmd.StartMediatorShow);
    }
}
