using System.Collections.Generic;

namespace Zalrevik {
    /// <summary>
    /// Messages held in memory by code and locale.
    /// </summary>
    public class StaticMessageSource {
        private readonly IDictionary<string, IDictionary<string, string>> _messages =
            new Dictionary<string, IDictionary<string, string>>();

        /// <summary>
        /// A second message for the same code and locale replaces the first.
        /// </summary>
        public void AddMessage(string code, string locale, string msg) {
            if (!_messages.TryGetValue(locale, out var messages)) {
                _messages[locale] = messages = new Dictionary<string, string>();
            }
            messages[code] = msg;
        }

        /// <summary>
        /// Null when the locale has no message for the code.
        /// </summary>
        public string GetMessage(string code, string locale) {
            return _messages.TryGetValue(locale, out var messages) && messages.TryGetValue(code, out var msg)
                ? msg : null;
        }
    }
}
