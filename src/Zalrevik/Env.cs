/*
 * Static entry point that builds one shared environment on first access, layering a "default"
 * source under one source per active profile, and answers key lookups and attribute-driven object
 * filling from it. The dictionaries come from LoadMultiProperties or LoadProperties, chosen by
 * MultiEnabled. Profile selection and the multi flag must be set before the first read of
 * SharedInstance, Get or GetProperties, since the instance is built once and then cached. Building
 * it also logs a dump of every layer and of the resolved result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Zalrevik {

    public partial class Env {
        private static string[] _activeProfiles = new string[] { };
        private static bool _multiEnabled = true;
        private static IEnvironment _sharedInstance;

        public static bool MultiEnabled {
            set => _multiEnabled = value;
            get => _multiEnabled;
        }
        
        public static string ActiveProfile {
            // Replaces the whole profile list with a single profile.
            set => ActiveProfiles = new[] {value};
        }

        public static string[] ActiveProfiles {
            get => _activeProfiles;
            set => _activeProfiles = value;
        }

        public static IEnvironment SharedInstance {
            get {
                // Created once and never reset here, so later changes to ActiveProfiles or
                // MultiEnabled do not reach an instance that is already built.
                if (_sharedInstance == null) {
                    _sharedInstance = NewInstance();
                }
                return _sharedInstance;
            }
        }

        public static string Get(string key) {
            return SharedInstance.GetProperty(key);
        }

        /// <summary>
        /// Creates T through its parameterless constructor, then for each field handed over by
        /// DoWithFields (the filter v =&gt; true accepts all) that carries a Value attribute with a
        /// non-null Key, assigns the string found for that key. Fields whose Value has no Key are
        /// left as constructed. A key no layer defines yields null, and that null is still
        /// assigned.
        /// </summary>
        public static T GetProperties<T>() {
            var type = typeof(T);
            var instance = (T) System.Activator.CreateInstance(type);
            ReflectionUtils.DoWithFields(type, field => {
                var valueAttr = ReflectionUtils.GetCustomAttribute<Value>(field, false);
                if (valueAttr != null) {
                    if (valueAttr.Key != null) {
                        field.SetValue(instance, Get(valueAttr.Key));
                    }
                }
            }, v => true);
            return instance;
        }
        

        /// <summary>
        /// Each AddFirst puts the new source at the front and lookups scan front to back, so the
        /// last profile in _activeProfiles wins, then earlier profiles, then default. Example:
        /// profiles {"dev", "local"} give the order local, dev, default.
        /// </summary>
        private static AbstractEnvironment NewInstance() {
            StandardEnvironment environment = new StandardEnvironment();
            if (_multiEnabled) {
                // In multi mode one dictionary holds a sub-dictionary per profile name plus one
                // under "default".
                IDictionary profiles = LoadMultiProperties("Config/AppMulti");
                var defaultMap = (IDictionary) profiles["default"];
                environment.propertySources.AddFirst(new MapPropertySource("default", defaultMap));
                foreach (var s in _activeProfiles) {
                    var part = (IDictionary) profiles[s];
                    environment.propertySources.AddFirst(new MapPropertySource(s, part));
                }
            }
            else {
                // Otherwise each layer has its own resource, named by appending the profile to
                // this prefix, e.g. "Config/App-dev".
                var p = "Config/App-";
                environment.propertySources.AddFirst(
                    new MapPropertySource("default", LoadProperties(p + "default")));
                foreach (var s in _activeProfiles) {
                    IDictionary part = LoadProperties(p + s);
                    environment.propertySources.AddFirst(new MapPropertySource(s, part));
                }
            }

            // Filled from the same static array used for layering, so ActiveProfiles and the dump
            // report the profiles that were layered.
            environment.SetActiveProfiles(_activeProfiles);
            
            Dump(environment);
            return environment;
        }

        /// <summary>
        /// Each layer's section prints the layer's own values. The result section lists the sorted
        /// union of all keys with their resolved values.
        /// </summary>
        private static void Dump(StandardEnvironment environment) {
    
            // Union of key names across enumerable layers; the set keeps a key defined in several
            // layers only once.
            ISet<string> s = new HashSet<string>();
            foreach (PropertySource propertySource in environment.propertySources) {
                if (propertySource is EnumerablePropertySource) {
                    string[] propertyNames = ((EnumerablePropertySource) propertySource).GetPropertyNames();
                    CollectionUtils.AddAll(s, propertyNames);
                }
            }

            // Sorting only affects the result section; layer sections follow layer order, front
            // first, with each layer's own key order.
            List<string> list = new List<string>(s);
            list.Sort();

            StringBuilder sb = new StringBuilder();
            sb.Append("[Env] Dump \n");
            sb.AppendFormat("activeProfile: {0} \n", ObjectUtils.NullSafeToString(environment.ActiveProfiles, true));
            foreach (PropertySource propertySource in environment.propertySources) {
                if (propertySource is EnumerablePropertySource) {
                    sb.AppendFormat("#################  {0} ################# \n", propertySource.Name);
                    foreach (var propertyName in ((EnumerablePropertySource) propertySource).GetPropertyNames()) {
                        sb.AppendFormat("{0} = {1}\n", propertyName, propertySource.GetProperty(propertyName));
                    }
                    sb.Append("\n\n");
                }
            }

            sb.Append("#################  result ################# \n");
            foreach (string s1 in list) {
                // Resolved through the environment, so each key shows the value from the frontmost
                // layer that has it.
                sb.AppendFormat("{0} = {1}\n", s1, environment.GetProperty(s1));
            }

            sb.Append("\n\n");
            
            Debug.Log(sb);
        }
    }
}
