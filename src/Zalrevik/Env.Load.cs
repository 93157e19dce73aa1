using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Zalrevik {
    /// <summary>
    /// Reads the property files: JSON text assets under Resources with flat keys such as
    /// "social.wechat.app-id".
    /// </summary>
    public partial class Env {
        /// <summary>
        /// One JSON object holding an object of properties for each profile name. A missing file
        /// throws, since the default layer is required.
        /// </summary>
        private static IDictionary LoadMultiProperties(string path) {
            var json = LoadJson(path);
            if (json == null) {
                throw new System.IO.FileNotFoundException("[Env] Resources/" + path + " not found");
            }
            IDictionary profiles = new Dictionary<string, object>();
            foreach (var profile in json.Keys) {
                profiles[profile] = ToProperties(json[profile]);
            }
            return profiles;
        }

        /// <summary>
        /// One JSON object of properties; null when the file does not exist.
        /// </summary>
        private static IDictionary LoadProperties(string path) {
            var json = LoadJson(path);
            return json == null ? null : ToProperties(json);
        }

        private static JsonData LoadJson(string path) {
            var asset = Resources.Load<TextAsset>(path);
            return asset == null ? null : JsonMapper.ToObject(asset.text);
        }

        private static IDictionary ToProperties(JsonData json) {
            IDictionary properties = new Dictionary<string, object>();
            if (json != null && json.IsObject) {
                foreach (var key in json.Keys) {
                    properties[key] = LitJsonUtils.ToPlainValue(json[key]);
                }
            }
            return properties;
        }
    }
}
