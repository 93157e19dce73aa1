using System.Reflection;
using UnityEngine;

namespace Zalrevik
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Returns only the first matching attribute, or default when none exists.
        /// </summary>
        public static T GetCustomAttribute<T>(MemberInfo member, bool inherit = false)
        {
            var attributes = member.GetCustomAttributes(typeof(T), inherit);
            if (attributes != null && attributes.Length > 0)
            {
                return (T) attributes[0];
            }

            return default(T);
        }

        /// <summary>
        /// 查询类所有方法 遍历方法
        /// </summary>
        public static void DoWithMethods(System.Type type, MethodCallback callback, MethodFilter filter)
        {
            // GetMethods returns only public methods, inherited ones included; filter must not be
            // null.
            foreach (var method in type.GetMethods())
            {
                if (filter(method))
                {
                    callback(method);
                }
            }
        }

        /**
         * Invoke the given callback on all public fields of the target type.
         * @param type the target type to analyze
         * @param callback the callback to invoke for each field
         * @param filter the filter that determines the fields to apply the callback to
         */
        public static void DoWithFields(
            System.Type type,
            FieldCallback callback,
            FieldFilter filter = null)
        {
            foreach (var fieldInfo in type.GetFields())
            {
                // A null filter means every public field is visited.
                if (filter == null || filter(fieldInfo))
                {
                    callback(fieldInfo);
                }
            }
        }

        /**
         * Callback optionally used to filter methods to be operated on by a method callback.
         */
        public delegate bool MethodFilter(MethodInfo methodInfo);


        /**
         * Callback invoked on each method.
         */
        public delegate void MethodCallback(MethodInfo methodInfo);

        /**
         * Callback invoked on each field.
         */
        public delegate void FieldCallback(FieldInfo fieldInfo);

        public delegate bool FieldFilter(FieldInfo fieldInfo);
    }
}
