using UnityEngine;
using Zalrevik;
using LSModels;
using LitJson;

public class AppLogSdk : SdkLike
{
    private AppLogSdkOperations _operations;

    /// <summary>
    /// Always binds the Android implementation; AppLogSdkNull is never chosen here.
    /// </summary>
    public AppLogSdk()
    {
        _operations = new AppLogSdkAndroid();
    }

    /// <summary>
    /// 初始化AppLogsdk
    /// </summary>
    /// <param name="aid">apps_id</param>
    /// <param name="channelID">渠道id</param>
    public void onInitSDK(string aid, string channelID)
    {
        _operations.onInitSDK(aid, channelID);
    }

    /// <summary>
    /// 登录逻辑
    /// </summary>
    /// <param name="id">用户唯一标识id</param>
    public void onLogin(string id)
    {
        _operations.onLogin(id);
    }

    /// <summary>
    /// 支付逻辑
    /// </summary>
    /// <param name="contentType"></param>
    /// <param name="contentName"></param>
    /// <param name="contentId"></param>
    /// <param name="contentNumber"></param>
    /// <param name="paymentChannel"></param>
    /// <param name="currencyAmount"></param>
    public void onEventPurchase(string contentType, string contentName, string contentId, int contentNumber,
        string paymentChannel, int currencyAmount)
    {
        _operations.onEventPurchase(contentType, contentName, contentId, contentNumber, paymentChannel, currencyAmount);
    }
}
