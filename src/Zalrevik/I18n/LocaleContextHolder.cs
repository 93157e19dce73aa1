namespace Zalrevik.I18n {
    /// <summary>
    /// The current locale, shared by the whole game. Simplified Chinese until one is set; setting
    /// null goes back to it.
    /// </summary>
    public static class LocaleContextHolder {
        private static string _locale;

        public static string GetLocale() {
            return _locale ?? Locale.SIMPLIFIED_CHINESE;
        }

        public static void SetLocale(string locale) {
            _locale = locale;
        }
    }
}
