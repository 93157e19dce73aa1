// Stand-in for the TalkingData analytics SDK's Unity plugin: it only logs what it is asked to report.
using System.Collections.Generic;
using UnityEngine;

public enum TalkingDataAccountType { ANONYMOUS }

public static class TalkingDataPlugin
{
    public static void SessionStarted(string appKey, string channelId) { Log("SessionStarted " + appKey + " " + channelId); }
    public static void SessionStoped() { Log("SessionStoped"); }
    public static void SetExceptionReportEnabled(bool enabled) { Log("SetExceptionReportEnabled " + enabled); }
    public static void OnLogin(string accountId, TalkingDataAccountType type, string name) { Log("OnLogin " + accountId + " " + type + " " + name); }
    public static void TrackEventWithParameters(string actionId, string label, Dictionary<string, object> parameters)
    {
        var sb = new System.Text.StringBuilder();
        if (parameters != null) foreach (var kv in parameters) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
        Log("TrackEvent " + actionId + " " + label + sb);
    }
    private static void Log(string what) { Debug.Log("[TalkingData] " + what); }
}
