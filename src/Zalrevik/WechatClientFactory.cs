/*
 * Always returns a new WechatAndroidClient, on every platform.
 */
using UnityEngine;

namespace Zalrevik
{
    public class WechatClientFactory
    {
        public static IWechatClient BuildWechatClient()
        {
            return new WechatAndroidClient();
        }
    }
}
