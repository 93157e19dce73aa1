/*
 * Attribute carrying an optional prefix; the parameterless constructor leaves Prefix null.
 */
using System;

namespace Zalrevik {
    #nullable enable
    public class ConfigurationProperties : Attribute {
        public string? Prefix { get; }
        public ConfigurationProperties() {
        }
        public ConfigurationProperties(string param) {
            Prefix = param;
        }
    }
}
