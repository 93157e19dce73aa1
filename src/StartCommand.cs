/*
 * Startup command that starts the UI controller and settings commands by dispatching their startup
 * events.
 */
using UnityEngine;

using Zalrevik;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class StartCommand : EventCommand
{
    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject contextView { get; set; }

    public override void Execute()
    {
        // The UI controller startup is dispatched first and the settings startup second.
        dispatcher.Dispatch(ApplicationCmd.UIController_Command_Startup);
        dispatcher.Dispatch(ApplicationCmd.Setting_Command_Startup);

        Debug.Log(string.Format("[Start] StartCommand Initialized."));
    }

   
}
