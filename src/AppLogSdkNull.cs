using UnityEngine;
/// <summary>
/// Every call does nothing, so this can stand wherever AppLogSdkOperations is expected without any
/// native library.
/// </summary>
internal class AppLogSdkNull : AppLogSdkOperations
{
    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="aid"></param>
    public void onInitSDK(string aid, string channelID)
    {
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="id"></param>
    public void onLogin(string id)
    {
    }

    /// <summary>
    /// 支付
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
    }
}
