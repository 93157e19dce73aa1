namespace Zalrevik {
    /// <summary>
    /// A property source whose keys can be listed. Env.Dump relies on this to print them.
    /// </summary>
    public abstract class EnumerablePropertySource: PropertySource {

        /// <summary>
        /// Return the names of all properties contained in the source object.
        /// </summary>
        public abstract string[] GetPropertyNames();
        
        protected EnumerablePropertySource(string name, object source)
            : base(name, source) {
        }
    }
}
