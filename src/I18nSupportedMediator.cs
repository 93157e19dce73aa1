/*
 * Base mediator that fills Unity Text labels from message codes through an injected
 * MessageSourceAccessor and can refresh them when the locale changes. Subclasses bind labels with
 * BindLabelText, which stores each pairing and sets the text immediately. Turning
 * LocaleChangedSupport on adds a listener that rewrites every bound label and then calls the
 * OnLocaleChanged hook. Nothing here removes a binding, so binding a label twice makes it update
 * twice.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

public class I18nSupportedMediator : EventMediator
{
    [Inject]
    public MessageSourceAccessor MessageSourceAccessor { get; set; }

    /// <summary>
    /// Every bound label with its code; UpdateLabelTexts walks this list in binding order.
    /// </summary>
    private IList<I18nTextItem> _i18NTextItems = new List<I18nTextItem>();

    /// <summary>
    /// Returns null with a warning when no accessor has been injected.
    /// </summary>
    protected string getString(string code, params object[] args)
    {
        if (MessageSourceAccessor == null)
        {
            Debug.LogWarning("[I18nSupportedMediator] MessageSourceAccessor Null");
            return null;
        }

        return MessageSourceAccessor.GetMessage(code, args);
    }

    private bool _localeChangedSupport = false;

    protected bool LocaleChangedSupport
    {
        get { return _localeChangedSupport; }
        set
        {
            // Setting the same value again is ignored, so the listener is never added twice.
            if (value == _localeChangedSupport)
            {
                return;
            }

            _localeChangedSupport = value;

            if (_localeChangedSupport)
            {
                // The event data must be the locale string; OnLocaleChangedEvent casts it.
                dispatcher.AddListener(ApplicationCmd.Setting_LocaleChanged, OnLocaleChangedEvent);
            }
            else
            {
                dispatcher.RemoveListener(ApplicationCmd.Setting_LocaleChanged, OnLocaleChangedEvent);
            }
        }
    }

    private void OnLocaleChangedEvent(IEvent e)
    {
        UpdateLabelTexts();
        // All bound labels are rewritten before the subclass hook runs.
        OnLocaleChanged((string)e.data);
    }

    protected virtual void OnLocaleChanged(string locale)
    {

    }

    protected void BindLabelText(Text textObject, string code)
    {
        if (textObject == null)
        {
            return;
        }

        var textItem = new I18nTextItem(textObject, code);
        _i18NTextItems.Add(textItem);

        UpdateLabelTexts(textItem);
    }

    /// <summary>
    /// Only a Text on the object itself counts; null objects and objects without one are ignored.
    /// </summary>
    protected void BindLabelText(GameObject gameObject, string code)
    {
        if (gameObject == null)
        {
            return;
        }

        var textObject = gameObject.GetComponent<Text>();
        if (textObject != null)
        {
            BindLabelText(textObject, code);
            return;
        }
    }

    /// <summary>
    /// Looks for a Text as the component itself, then on its object, then in its children, and
    /// binds the first one found; if none exists, nothing is bound.
    /// </summary>
    protected void BindLabelText(Component component, string code)
    {
        if (component == null)
        {
            return;
        }

        if (component is Text)
        {
            BindLabelText((Text)component, code);
            return;
        }

        var textObject = component.GetComponent<Text>();
        if (textObject != null)
        {
            BindLabelText(textObject, code);
            return;
        }

        textObject = component.GetComponentInChildren<Text>();
        if (textObject != null)
        {
            BindLabelText(textObject, code);
            return;    
        }
    }

    private void UpdateLabelTexts()
    {
        foreach (var item in _i18NTextItems)
        {
            UpdateLabelTexts(item);
        }
    }

    private void UpdateLabelTexts(I18nTextItem item)
    {
        // Items with no text object or an empty code are skipped.
        if (item != null && item.TextObj != null && StringUtils.HasText(item.Code))
        {
            item.TextObj.text = getString(item.Code);
        }        
    }

    /// <summary>
    /// Read-only pairing of a label with its message code.
    /// </summary>
    class I18nTextItem
    {
        public readonly Text TextObj;
        public readonly string Code;

        public I18nTextItem(Text textObj, string code)
        {
            TextObj = textObj;
            Code = code;
        }
    }
}
