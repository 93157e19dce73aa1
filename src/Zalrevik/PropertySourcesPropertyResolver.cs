/*
 * Resolves a key by asking each source in list order and converting the first non-null value to
 * the requested type.
 */
namespace Zalrevik {
    public class PropertySourcesPropertyResolver {

        private readonly PropertySources _propertySources;

        public PropertySourcesPropertyResolver(PropertySources propertySources) {
            _propertySources = propertySources;
        }

        /// <summary>
        /// 根据key获取配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetProperty(string key) {
            return GetPropertyAs<string>(key);
        }
        
        public T GetProperty<T>(string key) {
            return GetPropertyAs<T>(key);
        }

        private T GetPropertyAs<T>(string key) {
            // First match wins and later sources are not consulted. A key missing everywhere, or a
            // null list, yields default(T), so GetProperty<int> cannot tell a missing key from 0.
            if (_propertySources != null) {
                foreach (var propertySource in _propertySources) {
                    var v = propertySource.GetProperty(key);
                    if (v != null) {
                        return ConvertUtils.ConvertTo<T>(v);
                    }
                }
            }
            return default;
        }
    }
}
