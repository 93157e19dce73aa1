using Zalrevik;

namespace RedGift
{
    /// <summary>
    /// A Based ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public abstract class BasedProtoMsg
    {
        /// <summary>
        /// Reflection-based ToString makes the handlers' "{0}" log lines print the message's
        /// fields.
        /// </summary>
        public override string ToString()
        {
            return ObjectUtils.ToStringReflection(this);
        }
    }

    /// <summary>
    /// A Cs AccountSignInSocial ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class CsAccountSignInSocial : BasedProtoMsg
    {
        /// <summary>
        /// providerId
        /// </summary>
        public string providerId { get; set; }

        /// <summary>
        /// providerUserId
        /// </summary>
        public string providerUserId { get; set; }

        /// <summary>
        /// runtimePlatform
        /// </summary>
        public string runtimePlatform { get; set; }

        /// <summary>
        /// 包名
        /// </summary>
        public string packageName { get; set; }

        /// <summary>
        /// versionName
        /// </summary>
        public string versionName { get; set; }

        /// <summary>
        /// Filled from RedGiftProperties.hbType by the sender.
        /// </summary>
        public int hbType { get; set; }
    }

    /// <summary>
    /// A Sc AccountSignInSocial ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class ScAccountSignInSocial : BasedProtoMsg
    {
        /// <summary>
        /// accessToken
        /// </summary>
        public string accessToken { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public object userId { get; set; }
    }

    /// <summary>
    /// A Cs AccountConnectSocial ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class CsAccountConnectSocial : BasedProtoMsg
    {
        /// <summary>
        /// 提供者ID
        /// </summary>
        public string providerId { get; set; }

        /// <summary>
        /// 提供者用户ID
        /// </summary>
        public string providerUserId { get; set; }

        /// <summary>
        /// 提供者的AccessToken
        /// </summary>
        public string accessToken { get; set; }

        /// <summary>
        /// 提供者的RefreshToken，选填
        /// </summary>
        public string refreshToken { get; set; }

        /// <summary>
        /// 联合ID，选填
        /// </summary>
        public string unionId { get; set; }

        /// <summary>
        /// 昵称，选填
        /// </summary>
        public string nickname { get; set; }

        /// <summary>
        /// 头像路径，选填 
        /// </summary>
        public string imageUrl { get; set; }
    }

    /// <summary>
    /// A Sc AccountConnectSocial ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class ScAccountConnectSocial : BasedProtoMsg
    {
        /// <summary>
        /// 返回码，具体含义如下：value: 1更新头像, 2更新昵称, 4成功关联, 8重复关联
        /// </summary>
        public int resultCode { get; set; }
    }

    /// <summary>
    /// A Cs AccountGetSocialConnections ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class CsAccountGetSocialConnections : BasedProtoMsg
    {
    }

    /// <summary>
    /// A Sc AccountGetSocialConnections ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class ScAccountGetSocialConnections : BasedProtoMsg
    {
        /// <summary>
        /// Holds one entry per linked social account.
        /// </summary>
        public PsSocialUserConnection[] connections { get; set; }
    }

    /// <summary>
    /// A Ps SocialUserConnection ProtoMsg
    /// <para>Auto Generate By Zalrevik.CodeGen.Generator</para>
    /// </summary>
    public class PsSocialUserConnection : BasedProtoMsg
    {
        /// <summary>
        /// 提供者ID
        /// </summary>
        public string providerId { get; set; }

        /// <summary>
        /// 提供者用户ID
        /// </summary>
        public string providerUserId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string displayName { get; set; }

        /// <summary>
        /// 头像路径
        /// </summary>
        public string imageUrl { get; set; }
    }
}
