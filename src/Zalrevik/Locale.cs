namespace Zalrevik {
    /// <summary>
    /// Locale names as used by the message source and the settings.
    /// </summary>
    public static class Locale {
        public const string SIMPLIFIED_CHINESE = "zh-CN";
        public const string TRADITIONAL_CHINESE = "zh-TW";
        public const string ENGLISH = "en";
    }
}
