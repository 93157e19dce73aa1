/*
 * Ordered list of property sources where position is priority: the resolver walks it from index 0,
 * so AddFirst makes a source the highest priority and AddLast the lowest. Adding a source already
 * in the list moves it rather than duplicating it. Name lookup returns the first source whose name
 * matches.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalrevik {
    #nullable enable
    public class MutablePropertySources: PropertySources, IEnumerable<PropertySource> {

        private readonly IList<PropertySource> _propertySourceList = new List<PropertySource>();

        public void AddFirst(PropertySource propertySource) {
            // Removal goes by object equality, not by name, so a different source with the same
            // name stays alongside, and Get(name) then returns the frontmost one.
            RemoveIfPresent(propertySource);
            _propertySourceList.Insert(0, propertySource);
        }
        
        /// <summary>
        /// 添加末尾
        /// </summary>
        /// <param name="propertySource"></param>
        public void AddLast(PropertySource propertySource) {
            RemoveIfPresent(propertySource);
            _propertySourceList.Add(propertySource);
        }

        private void RemoveIfPresent(PropertySource propertySource) {
            _propertySourceList.Remove(propertySource);
        }

        public IEnumerator<PropertySource> GetEnumerator() {
            return _propertySourceList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public  bool Contains(string name) {
            return IndexOf(name) > -1;
        }

        public PropertySource? Get(string name) {
            var index = IndexOf(name);
            return index == -1 ? null : _propertySourceList[index];
        }

        /// <summary>
        /// 查找下标
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private int IndexOf(string name) {
            // The counter starts at -1 and is incremented before the check, so it holds the
            // current index when a name matches; -1 means no match.
            var i = -1;
            foreach (var propertySource in _propertySourceList) {
                i++;
                if (ObjectUtils.NullSafeEquals(name, propertySource.Name)) {
                    return i;
                }
            }
            return -1;
        }
    }
}
