using Game.UI;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// Test mediator: binds I18nFooView's label to a message code and relabels it on each locale change.
    /// </summary>
    public class I18nFooMediator : I18nSupportedMediator
    {
        [Inject]
        public I18nFooView view { get; set; }

        public override void OnRegister()
        {
            BindLabelText(view.label, R.strings.common_start);
            LocaleChangedSupport = true;
        }

        protected override void OnLocaleChanged(string locale)
        {
            Debug.LogFormat("[I18nFoo] {0}: {1}", locale, view.label.text);
        }
    }
}
