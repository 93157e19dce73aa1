/*
 * Sets a Text on this object or a parent to a localized message and keeps it current. Start uses
 * StrangeIocUtils to find the accessor and context dispatcher when injection left them empty, then
 * subscribes to locale changes and writes the text. SetParams and SetMessage change the arguments
 * or code and rewrite the text immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.dispatcher.eventdispatcher.api;

public class I18nedText : MonoBehaviour
{
    public string MessageCode = null;
    public bool isParamText;
    public object[] MessageArgs = null;

    [Inject]
    private MessageSourceAccessor MessageSourceAccessor { get; set; }

    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher EventDispatcher { get; set; }

    private void Start()
    {
        if (MessageSourceAccessor == null)
        {
            MessageSourceAccessor = StrangeIocUtils.GetInstance<MessageSourceAccessor>();
        }
        if (EventDispatcher == null)
        {
            EventDispatcher = StrangeIocUtils.GetContextDispatcher();
        }

        // Removed again in OnDestroy.
        EventDispatcher.AddListener(ApplicationCmd.Setting_LocaleChanged, OnLocaleChanged);

        UpdateText();
    }

    private void OnDestroy()
    {
        if (EventDispatcher != null)
        {
            EventDispatcher.RemoveListener(ApplicationCmd.Setting_LocaleChanged, OnLocaleChanged);
        }
    }

    public void SetParams(params object[] args)
    {
        MessageArgs = args;
        OnLocaleChanged();
    }

    public void SetMessage(string messageCode, params object[] args)
    {
        MessageCode = messageCode;
        MessageArgs = args;
        OnLocaleChanged();
    }

    private void OnLocaleChanged()
    {
        UpdateText();
    }

    /// <summary>
    /// A null message leaves the current text as it is. GetComponentInParent checks this object
    /// first, then its parents.
    /// </summary>
    private void UpdateText()
    {
        string content = GetMessage();
        if (content != null)
        {
            var txt = GetComponentInParent<Text>();
            if (txt != null)
                txt.text = content;
        }
    }

    /// <summary>
    /// Explicit arguments come first. Without them, a param text passes a single space as its only
    /// argument, and otherwise the plain message is fetched. Returns null when the code is empty or
    /// there is no accessor.
    /// </summary>
    private string GetMessage()
    {
        if (StringUtils.HasText(MessageCode) && MessageSourceAccessor != null)
        {
            if (MessageArgs != null)
            {
                return MessageSourceAccessor.GetMessage(MessageCode, MessageArgs);
            }
            else if (isParamText)
            {
                return MessageSourceAccessor.GetMessage(MessageCode, " ");
            } else
            {
                return MessageSourceAccessor.GetMessage(MessageCode);
            }
        }

        return null;
    }
}
