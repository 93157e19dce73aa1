/*
 * Property source over a non-generic dictionary. A missing key yields null, which the resolver
 * treats as absent, so lookup falls through to the next layer.
 */
using System;
using System.Collections;

namespace Zalrevik {
    public class MapPropertySource : EnumerablePropertySource {
        public MapPropertySource(string name, IDictionary source)
            : base(name, source) {
        }

        public override object GetProperty(string name) {
            var source = (IDictionary) Source;
            if (source.Contains(name)) {
                return source[name];
            }
            return null;
        }

        public override string[] GetPropertyNames() {
            // The result is cast to string[], so keys are expected to be strings.
            return (string[]) CollectionUtils.ToArray(((IDictionary) Source).Keys, typeof(string));
        }
    }
}
