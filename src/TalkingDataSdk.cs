/*
 * Thin wrapper over TalkingDataPlugin. Init opens a session, TrackEventKeyValue sends
 * one-parameter events and Destroy ends the session.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataSdk : SdkLike
{
    public void Init(string appKey, string channelId)
    {
        Debug.Log("[TalkingDataSdk] Init");
        // Exception reporting is turned on before the session starts.
        TalkingDataPlugin.SetExceptionReportEnabled(true);

        TalkingDataPlugin.SessionStarted(appKey, channelId);
    }

    public void TrackEventKeyValue(string action_id, string key, string value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(key, value);
        // The action id is passed as both the event id and its label.
        TalkingDataPlugin.TrackEventWithParameters(action_id, action_id, dic);
    }
    public void Destroy() {
        TalkingDataPlugin.SessionStoped ();
        Debug.Log("[TalkingDataSdk] onDestroy");
    }

}
