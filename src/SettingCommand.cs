/*
 * Command that, when executed, subscribes to settings request events on the dispatcher and hands
 * them to SettingManager. A get request makes the manager send every item, and a set request
 * updates one item.
 */
using UnityEngine;

using Zalrevik;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class SettingCommand : EventCommand
{

    [Inject]
    public SettingManager SettingManager { get; set; }

    public override void Execute()
    {
     
        // Retain keeps the command alive after Execute so its listeners stay registered.
        Retain();

        dispatcher.AddListener(ApplicationCmd.Setting_GetItemValuesReq, Setting_GetItemValues);
        dispatcher.AddListener(ApplicationCmd.Setting_SetItemValueReq, Setting_SetItemValue);

        Debug.Log(string.Format("[Setting] SettingCommand Initialized."));
    }


    private void Setting_GetItemValues(IEvent e)
    {
        Debug.Log(string.Format("[Setting] Setting_GetItemValues"));
        this.SettingManager.SendSettingItems();
    }

    private void Setting_SetItemValue(IEvent e)
    {
        Debug.Log(string.Format("[Setting] Setting_SetItemValue {0}", ObjectUtils.NullSafeToString(e.data, true)));
        // The payload must be an object array with the SettingItemType at index 0 and the value at
        // index 1. Any other shape throws here.
        object[] data = (object[])e.data;
        SettingItemType itemType = (SettingItemType)data[0];
        object value = data[1];
        this.SettingManager.SetItemValue(itemType, value);
    }
}
