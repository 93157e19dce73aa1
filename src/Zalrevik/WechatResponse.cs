/*
 * Gives named access to a decoded WeChat reply held as a string-keyed dictionary. Each property
 * reads one key through GetValue, which yields null for a missing key or a null value. errcode
 * goes through GetInt, which yields 0 when the key is missing or is not a number. So a reply with
 * no errcode counts as isSuccess.
 */
using System.Collections.Generic;
using Zalrevik;

namespace Zalrevik
{
    public class WechatResponse
    {
        public IDictionary<string, object> _data;

        public int errcode { get { return GetInt("errcode"); } }

        public string errmsg { get { return GetValue("errmsg"); } }
        public string code { get { return GetValue("code"); } }

        public string accessToken { get { return GetValue("access_token"); } }
        public string refreshToken { get { return GetValue("refresh_token"); } }
        public string openid { get { return GetValue("openid"); } }
        public string unionid { get { return GetValue("unionid"); } }

        public string nickname { get { return GetValue("nickname"); } }
        public string headimgurl { get { return GetValue("headimgurl"); } }

        public bool isSuccess { get { return errcode == 0; } }

        public WechatResponse(IDictionary<string, object> data)
        {
            this._data = data;
        }

        private string GetValue(string key)
        {
            if (_data.ContainsKey(key))
            {
                return _data[key]?.ToString();
            }

            return null;
        }

        private int GetInt(string key)
        {
            int value;
            var intstr = GetValue(key);
            if (int.TryParse(intstr, out value))
            {
                return value;
            }

            return 0;
        }

        public override string ToString()
        {
            // The data goes through the IEnumerable path, so entries print as "[[openid,
            // x],[nickname, y]]".
            return ObjectUtils.NullSafeToString(_data, true);
        }
    }
}
