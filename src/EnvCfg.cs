/*
 * Resolves the app's channel and build type into a two-element profile list such as {"demo",
 * "debug"}. Both values are also stored in static fields that other code reads, so GetProfiles
 * must run first. When customProfile is false, the arguments are ignored and the values come from
 * the platform.
 */
using UnityEngine;

public class EnvCfg
{

    public static AppChannelType ChannelType;
    public static AppBuildType BuildType;


    public static string[] GetProfiles(bool customProfile = false,
        AppChannelType channelType = AppChannelType.demo, AppBuildType buildType = AppBuildType.debug)
    {
        if (!customProfile)
        {
            channelType = GetChannelByAndroid();
            buildType = GetBuildType();
        }
        Debug.LogFormat("[Env] channelType = {0}, buildType = {1}", channelType, buildType);
        ChannelType = channelType;
        BuildType = buildType;
        return new string[] { channelType.ToString(), buildType.ToString() };
    }

    private static AppChannelType GetChannelByAndroid()
    {
        var channelType = AppChannelType.demo;
        AppChannelType channelTypeByAndroid;
        // Falls back to demo when the meta-data value is missing or is not an AppChannelType name.
        if (Zalrevik.EnumUtils.TryParse<AppChannelType>(Zalrevik.AndroidUtils.GetMetaDataValue("renrerio.sdk-type"), out channelTypeByAndroid))
        {
            channelType = channelTypeByAndroid;
        }
        return channelType;
    }
    private static AppBuildType GetBuildType()
    {
        var buildType = AppBuildType.release; ;
        // A development build counts as debug and any other build as release.
        if (Debug.isDebugBuild)
        {
            buildType = AppBuildType.debug;
        }
        return buildType;
    }
}
