using RedGift;
using UnityEngine;

/// <summary>
/// Test helper for the developer panel: reports a sample ad event through the game server's client report.
/// </summary>
public class GSLogReportTests
{
    [Inject]
    public RenrerioMessageSender MessageSender { get; set; }

    public void TestAds()
    {
        var adsEvent = new AdsEvent("GSLogReportTests", AdsShowType.RewardedVideo, AdsActionType.Shown);
        Debug.LogFormat("[GSLogReportTests] report ad {0} {1}", adsEvent.ShowType, adsEvent.ActionType);
        MessageSender.CsSystemClientReport("ad", adsEvent.ShowType, adsEvent.ActionType, adsEvent.EventSource);
    }
}
