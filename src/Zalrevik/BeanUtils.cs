using System;
using System.Reflection;
using LitJson;

namespace Zalrevik {
    public static class BeanUtils {
        /// <summary>
        /// Copies each key of a JSON object onto the public field or property of the same name
        /// (any case), converted to its type. With ignoreUnknown a key without such a member is
        /// skipped, else it throws.
        /// </summary>
        public static void CopyProperties(JsonData source, object target, bool ignoreUnknown) {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var type = target.GetType();
            foreach (var key in source.Keys) {
                var field = type.GetField(key, flags);
                var property = field == null ? type.GetProperty(key, flags) : null;
                if (field == null && (property == null || !property.CanWrite)) {
                    if (ignoreUnknown) continue;
                    throw new ArgumentException(string.Format("[BeanUtils] {0} has no member '{1}'", type.Name, key));
                }
                var memberType = field != null ? field.FieldType : property.PropertyType;
                var value = ConvertUtils.ConvertTo(LitJsonUtils.ToPlainValue(source[key]), memberType);
                if (field != null) field.SetValue(target, value);
                else property.SetValue(target, value);
            }
        }
    }
}
