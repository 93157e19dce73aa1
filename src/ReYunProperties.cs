/*
 * Configuration holder whose two fields carry key attributes; ToString prints its fields through
 * reflection.
 */
using UnityEngine;
using Zalrevik;
using LSModels;

[ConfigurationProperties]
public class ReYunProperties
{
    [Value("social.re-yun.app-key")]
    public string AppKey;
    [Value("social.re-yun.channel-id")]
    public string ChannelId;

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}
