/*
 * Named wrapper around an arbitrary backing object; subclasses decide how a key is read from it.
 */
namespace Zalrevik {
    public abstract class PropertySource {
        private readonly string _name;
        private readonly object _source;
        public string Name => _name;
        public object Source => _source;
        public abstract object GetProperty(string name);

        public PropertySource(string name, object source) {
            _name = name;
            _source = source;
        }

        /// <summary>
        /// A key whose stored value is null counts as absent, just like a missing key.
        /// </summary>
        public bool ContainsProperty(string name) {
            return GetProperty(name) != null;
        }
    }
}
