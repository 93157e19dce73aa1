using System;
using System.Globalization;

namespace Zalrevik {
    /// <summary>
    /// Converts property values, shell arguments and array elements to the type asked for. Strings
    /// are read with the invariant culture; enums by name (any case) or number, bools also as 0 or 1.
    /// </summary>
    public static class ConvertUtils {
        public static T ConvertTo<T>(object value) {
            return (T) ConvertTo(value, typeof(T));
        }

        /// <summary>
        /// Null gives null, or the default of a value type. A value that cannot be converted throws.
        /// </summary>
        public static object ConvertTo(object value, Type targetType) {
            if (value == null) {
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }
            if (targetType.IsInstanceOfType(value)) {
                return value;
            }
            if (targetType == typeof(string)) {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            var s = value as string;
            if (targetType.IsEnum) {
                return s != null ? Enum.Parse(targetType, s, true) : Enum.ToObject(targetType, value);
            }
            if (targetType == typeof(bool) && (s == "0" || s == "1")) {
                return s == "1";
            }
            return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }
}
