/// <summary>
/// Marks the analytics and attribution SDK wrappers.
/// </summary>
public interface SdkLike
{
}

/// <summary>
/// The AppLog calls, done natively by AppLogSdkAndroid or skipped by AppLogSdkNull.
/// </summary>
public interface AppLogSdkOperations
{
    void onInitSDK(string aid, string channelID);
    void onLogin(string id);
    void onEventPurchase(string contentType, string contentName, string contentId, int contentNumber,
        string paymentChannel, int currencyAmount);
}
