using System.Globalization;
using LitJson;

namespace Zalrevik {
    public static class LitJsonUtils {
        /// <summary>
        /// Adds the conversions LitJson lacks: numbers written as strings in the data (read into
        /// number fields) and numbers read into string fields. Registering twice is harmless.
        /// </summary>
        public static void RegisterCustomImporter() {
            JsonMapper.RegisterImporter<string, int>(s => ConvertUtils.ConvertTo<int>(s));
            JsonMapper.RegisterImporter<string, long>(s => ConvertUtils.ConvertTo<long>(s));
            JsonMapper.RegisterImporter<string, float>(s => ConvertUtils.ConvertTo<float>(s));
            JsonMapper.RegisterImporter<string, double>(s => ConvertUtils.ConvertTo<double>(s));
            JsonMapper.RegisterImporter<long, double>(l => l);
            JsonMapper.RegisterImporter<int, string>(i => i.ToString(CultureInfo.InvariantCulture));
            JsonMapper.RegisterImporter<long, string>(l => l.ToString(CultureInfo.InvariantCulture));
            JsonMapper.RegisterImporter<double, string>(d => d.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A JSON value as a plain object: string, int, long, double or bool; an array or object
        /// becomes its JSON text; JSON null gives null.
        /// </summary>
        internal static object ToPlainValue(JsonData data) {
            if (data == null) return null;
            if (data.IsString) return (string) data;
            if (data.IsInt) return (int) data;
            if (data.IsLong) return (long) data;
            if (data.IsDouble) return (double) data;
            if (data.IsBoolean) return (bool) data;
            return data.ToJson();
        }
    }
}
