/// <summary>
/// Distribution channel. The names double as Env profile names and as the values of the Android
/// meta-data "renrerio.sdk-type".
/// </summary>
public enum AppChannelType
{
    demo,
}

/// <summary>
/// Build kind; the names double as Env profile names.
/// </summary>
public enum AppBuildType
{
    debug,
    release,
}

/// <summary>
/// What a Setting_SetItemValueReq payload sets: object[] { SettingItemType, value }.
/// </summary>
public enum SettingItemType
{
    SettingLocale,
    SoundMusic,
    SoundEffect,
}
