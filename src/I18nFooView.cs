using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Game.UI
{
    /// <summary>
    /// Test view with one label that I18nFooMediator keeps in the current locale.
    /// </summary>
    public class I18nFooView : View
    {
        public Text label;
    }
}
