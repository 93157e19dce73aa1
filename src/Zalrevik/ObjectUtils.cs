/*
 * Provides equality and string helpers that accept null. NullSafeEquals and EqualsArray call each
 * other, so arrays, nested ones too, compare element by element rather than by reference.
 * NullSafeToString picks a text form by type and hands sequences to CollectionUtils.ToString.
 * ToStringReflection delegates to ReflectionToStringBuilder, which in turn formats each member
 * value through NullSafeToString.
 */
using System;

namespace Zalrevik
{
    public class ObjectUtils
    {
        private static string NullString = "null";

        public static bool NullSafeEquals(object o1, object o2)
        {
            if (o1 == null && o2 == null)
            {
                return true;
            }

            if (o1 == null || o2 == null)
            {
                return false;
            }

            // This branch runs only when both values are arrays. Two separate new int[]{1,2}
            // arrays are equal here, though Equals alone would compare references.
            if (o1.GetType().IsArray && o2.GetType().IsArray)
            {
                return EqualsArray((Array) o1, (Array) o2);
            }

            return o1.Equals(o2);
        }

        public static bool EqualsArray(Array o1, Array o2)
        {
            if (o1 == null && o2 == null)
            {
                return true;
            }

            if (o1 == null || o2 == null)
            {
                return false;
            }

            if (o1.Length != o2.Length)
            {
                return false;
            }

            for (int i = 0; i < o1.Length; i++)
            {
                if (!NullSafeEquals(o1.GetValue(i), o2.GetValue(i)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <param name="displayNullString">当值为null时 显示空默认显示null true</param>
        public static string NullSafeToString(object o, bool displayNullString = true)
        {
            if (o == null)
            {
                if (!displayNullString)
                {
                    return null;
                }

                return NullString;
            }

            // 相当于 if (o instanceof String)
            if (o is string s)
                return s;

            // 检查是否是基本类型 Primitive
            if (o.GetType().IsPrimitive)
            {
                return o.ToString();
            }

            // Strings were returned above because string is itself IEnumerable and would otherwise
            // print as a list of characters. A Dictionary reaches the IEnumerable overload, so its
            // entries print as KeyValuePair text, e.g. "[[a, 1],[b, 2]]".
            if (o is System.Collections.IEnumerable enumerable)
            {
                return CollectionUtils.ToString(enumerable);
            }

            return o.ToString();
        }

        /// <summary>
        /// Reflection ToString.
        /// </summary>
        public static string ToStringReflection(object o)
        {
            var reflectionToString = new ReflectionToStringBuilder(o);
            reflectionToString.Build();
            return reflectionToString.ToString();
        }
    }
}
