/*
 * Builds the localized message lookup from the string table of the game constants manager,
 * registering each entry for simplified Chinese and English. Create sets the manager and then
 * calls Initialize itself. Under injection, PostConstruct runs Initialize once GameDefManager is
 * set, which Initialize needs.
 */
using Zalrevik;
using UnityEngine;

public class I18nCfg
{
    public string DefaultLocale;
    private StaticMessageSource _messageSource;
    private MessageSourceAccessor _messageSourceAccessor;

    public static I18nCfg Create(string defaultLocale, GameDefManager gameDefManager)
    {
        var cfg = new I18nCfg
        {
            DefaultLocale = defaultLocale,
            GameDefManager = gameDefManager
        };
        cfg.Initialize();
        return cfg;
    }


    /// <summary> 游戏常量表 </summary>
    [Inject]
    public GameDefManager GameDefManager { get; set; }
	
	public MessageSourceAccessor MessageSourceAccessor { get => _messageSourceAccessor; }

    [PostConstruct]
    public void Initialize()
    {
        var messageSource = new StaticMessageSource();
        var messages = this.GameDefManager.GetStringItems();
        // A null string table leaves an empty message source instead of failing.
        if (messages != null)
        {
            foreach (var item in messages)
            {
                AddMessageTo(messageSource, item.code, Locale.SIMPLIFIED_CHINESE, item.zhcnValue);
                AddMessageTo(messageSource, item.code, Locale.ENGLISH, item.enValue);
            }
        }
        _messageSource = messageSource;
        _messageSourceAccessor = new MessageSourceAccessor(messageSource, null);
    }

    private void AddMessageTo(StaticMessageSource source, string code, string locale, string msg)
    {
        // An entry missing one translation is registered only for the other locale, and entries
        // with a blank code are skipped.
        if (StringUtils.HasText(code) && StringUtils.HasText(msg))
        {
            source.AddMessage(code, locale, msg);
        }
    }
}
