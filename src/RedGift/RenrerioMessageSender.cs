/*
 * Builds request messages and hands each one to the injected httpService. Sign-in is the only
 * request sent without checking AccessTokenHolder.accessToken. Every other method, including the
 * generic SendMessage, returns silently when that token is null or empty, so nothing but sign-in
 * goes out until a sign-in response has stored a token. Sign-in fills in platform, package and
 * version details from Unity's Application and SystemInfo, plus values from the injected
 * RedGiftProperties.
 */
using Zalrevik;
using UnityEngine;

namespace RedGift
{
    /// <summary>
    /// 发送消息相关工具类集合
    /// </summary>
    public class RenrerioMessageSender
    {
        [Inject] public IGameHttpService httpService { get; set; }

        [Inject] public RedGiftProperties redGiftProperties { get; set; }

        /// <summary>
        /// Sign in Message CS.
        /// </summary>
        public void CsAccountSignInSocial(string providerId = null, string providerUserId = null)
        {
            // The Android provider is the starting value, so platforms other than Android and
            // iPhone, such as the editor or a desktop build, also sign in with providerAndroid;
            // the Android branch below reassigns the same value.
            var platformProviderId = redGiftProperties.providerAndroid;
            if (Application.platform == RuntimePlatform.Android)
            {
                platformProviderId = redGiftProperties.providerAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platformProviderId = redGiftProperties.providerIos;
            }
            // An explicitly passed providerId wins over the platform choice; only null falls back
            // to it, so an empty string is sent as-is.
            providerId = providerId ?? platformProviderId;
            // By default the device identifier is the provider user id, so sign-in is tied to the device.
            providerUserId = providerUserId ?? GetDeviceID();
            var message = new CsAccountSignInSocial();
            message.providerId = providerId;
            message.providerUserId = providerUserId;
            message.runtimePlatform = GetRuntimePlatform();
            message.packageName = Application.identifier;
            message.versionName = Application.version;
            message.hbType = redGiftProperties.hbType;
            // Sign-in skips the token check because its response is what stores the token.
            httpService.SendMessage(message);
        }

        private static string GetDeviceID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
        

        /// <summary>
        /// Any platform that is neither iPhone nor Android reports "windows", including macOS,
        /// Linux and the editor.
        /// </summary>
        private string GetRuntimePlatform()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) return "ios";
            if (Application.platform == RuntimePlatform.Android) return "android";
            return "windows";
        }

        /// <summary>
        /// 心跳
        /// </summary>
        public void CsSystemKeepAlive(string clientTimeMillis, string pingTimeMillis)
        {
            // The return is silent: callers get no signal that the heartbeat was skipped for lack
            // of a token.
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsSystemKeepAlive();
            message.clientTimeMillis = clientTimeMillis;
            message.pingTimeMillis = pingTimeMillis;
            httpService.SendMessage(message);
        }

        public void CsAccountGetSocialConnections()
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            httpService.SendMessage(new CsAccountGetSocialConnections());
        }

        /// <summary>
        /// 背包信息.
        /// </summary>
        public void CsRedGiftBag()
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsRedGiftBag();
            httpService.SendMessage(message);
        }
        
        /// <summary>
        /// 任务消息.
        /// </summary>
        public void CsRedGiftQuestState(int type, int param = 0)
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsRedGiftQuestState();
            message.redPacketType = type;
            // Types 1 and 2 both send a redPacketParam of 100; any other type leaves the field at
            // the message's default.
            if (type == 1) message.redPacketParam = 100;
            else if (type == 2) message.redPacketParam = 100;
            httpService.SendMessage(message);
        }

        /// <summary>
        /// 打开红包.
        /// </summary>
        public void CsRedGiftOpenReward(string redPacketToken, int giveUpFlag = 0)
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsRedGiftOpenReward();
            message.redPacketToken = redPacketToken;
            message.giveUpFlag = giveUpFlag;
            httpService.SendMessage(message);
        }

        /// <summary>
        /// Up to five values are sent as text through ObjectUtils.NullSafeToString, with false as
        /// its second argument; omitted trailing values are passed to it as null.
        /// </summary>
        public void CsSystemClientReport(string key, object value, object value2 = null, object value3 = null,
            object value4 = null, object value5 = null)
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsSystemClientReport();
            message.key = key;
            message.value = ObjectUtils.NullSafeToString(value, false);
            message.value2 = ObjectUtils.NullSafeToString(value2, false);
            message.value3 = ObjectUtils.NullSafeToString(value3, false);
            message.value4 = ObjectUtils.NullSafeToString(value4, false);
            message.value5 = ObjectUtils.NullSafeToString(value5, false);
            httpService.SendMessage(message);
        }

        /// <summary>
        /// Generic send for any message under the same token guard, so it cannot be used to sign
        /// in.
        /// </summary>
        public void SendMessage(BasedProtoMsg message)
        {
            if (string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            httpService.SendMessage(message);
        }
        
        /// <summary>
        /// 兑换记录.
        /// </summary>
        public void CsRedGiftExchangeHistory()
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsRedGiftExchangeHistory();
            httpService.SendMessage(message);
        }

        /// <summary>
        /// 获取游戏参数-版本控制
        /// </summary>
        public void CsSystemOptionValue(string appVersion, string optionId)
        {
            if(string.IsNullOrEmpty(AccessTokenHolder.accessToken)) return;
            var message = new CsSystemOptionValue();
            message.appVersion = appVersion;
            message.optionId = optionId;
            httpService.SendMessage(message);
        }
    }
}
