/*
 * Holds the pause screen's three buttons and turns each click into a string event on the injected
 * dispatcher, which PauseMediator listens to.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Pause and game-over screen. Each button hides the screen and forwards its click as an event.
/// </summary>
public class PauseView : View
{
    /// <summary>
    /// These strings are the event keys PauseMediator subscribes to on this view's dispatcher.
    /// </summary>
    internal const string Event_Click_Continue = "Click_Continue";
    internal const string Event_Click_Restart = "Click_Restart";
    internal const string Event_Click_Home = "Click_Home";

    public GameObject continueBtn;
    public GameObject restartBtn;
    public GameObject homeBtn;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        // The Button components are only added here, so Init must run before any click can reach
        // the dispatcher.
        continueBtn.AddComponent<Button>().onClick.AddListener(() => OnClick(Event_Click_Continue));
        restartBtn.AddComponent<Button>().onClick.AddListener(() => OnClick(Event_Click_Restart));
        homeBtn.AddComponent<Button>().onClick.AddListener(() => OnClick(Event_Click_Home));
        // Hidden until MainGame_ShowPauseUI.
        gameObject.SetActive(false);
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    private void OnClick(string evt)
    {
        // Hiding comes before dispatching, so a handler that raises MainGame_ShowPauseUI again
        // leaves the screen visible.
        gameObject.SetActive(false);
        dispatcher.Dispatch(evt);
    }
}
