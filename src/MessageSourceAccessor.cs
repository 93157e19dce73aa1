using Zalrevik;
using Zalrevik.I18n;

/// <summary>
/// Looks a message code up in the current locale (LocaleContextHolder), then in the default
/// locale, and fills {0}-style placeholders with the arguments. An unknown code answers itself.
/// </summary>
public class MessageSourceAccessor
{
    private readonly StaticMessageSource _messageSource;
    private readonly string _defaultLocale;

    /// <summary>
    /// A null default locale means Simplified Chinese.
    /// </summary>
    public MessageSourceAccessor(StaticMessageSource messageSource, string defaultLocale)
    {
        _messageSource = messageSource;
        _defaultLocale = defaultLocale ?? Locale.SIMPLIFIED_CHINESE;
    }

    public string GetMessage(string code, params object[] args)
    {
        var message = _messageSource.GetMessage(code, LocaleContextHolder.GetLocale())
                      ?? _messageSource.GetMessage(code, _defaultLocale)
                      ?? code;
        return args.Length == 0 ? message : string.Format(message, args);
    }
}
