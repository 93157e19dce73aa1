/*
 * Keeps profile names and an ordered list of property sources, with a resolver built over that
 * same list instance, so sources added later through propertySources are seen by every lookup.
 * Profile names are kept in insertion order without duplicates.
 */
using System.Collections.Generic;

namespace Zalrevik {
    public abstract class AbstractEnvironment : IEnvironment {


        private readonly MutablePropertySources _propertySources;

        /// <summary>
        /// Clears the previous profiles first, and drops repeats in the argument, so ("a", "b",
        /// "a") stores a, b.
        /// </summary>
        public void SetActiveProfiles(params string[] profiles) {
            _activeProfiles.Clear();
            foreach (string s in profiles) {
                if (!_activeProfiles.Contains(s)) {
                    _activeProfiles.Add(s);    
                }
            }
        }

        public string[] ActiveProfiles => CollectionUtils.ToArray(_activeProfiles);

        public string GetProperty(string key) {
            return _propertyResolver.GetProperty(key);
        }

        public T GetProperty<T>(string key) {
            return _propertyResolver.GetProperty<T>(key);
        }

        public MutablePropertySources propertySources => _propertySources;
        public string this[string key] => this.GetProperty(key);

        private readonly IList<string> _activeProfiles = new List<string>();

        private readonly PropertySourcesPropertyResolver _propertyResolver;

        public AbstractEnvironment() {
            _propertySources = new MutablePropertySources();
            // The resolver gets the list created just above, not a separate one.
            _propertyResolver = new PropertySourcesPropertyResolver(_propertySources);
        }
    }
}
