/*
 * Parses a JSON object with LitJson into a flat dictionary, storing each value's text form. Keys
 * whose value reads as null are left out, and numbers such as errcode arrive as strings.
 */
#pragma warning disable CS0024
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Zalrevik
{
    internal class WechatUtils
    {
        public static IDictionary<string, object> decodeValues(string text)
        {
            JsonData jsonData = JsonMapper.ToObject(text);
            var values = new Dictionary<string, object>();

            foreach (var key in jsonData.Keys)
            {
                var v = jsonData[key];
                if (v != null)
                {
                    values.Add(key, jsonData[key].ToString());
                }
            }

            return values;
        }
    }
}
