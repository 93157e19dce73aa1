/*
 * Turns text into enum values of type T, either by number or by name ignoring case. Parse throws
 * on bad input, while TryParse reports failure.
 */
using System;

namespace Zalrevik
{
    public class EnumUtils
    {
        public static T Parse<T>(object param)
        {
            T result = default(T);
            // param must be a string, or the cast throws. A numeric string such as "99" becomes
            // that value even if no member has it.
            if (int.TryParse((string) param, out int val))
            {
                result = (T) Enum.ToObject(typeof(T), val);
            }
            else
            {
                string name = (string) param;
                result = (T) Enum.Parse(typeof(T), name, true);
            }

            return result;
        }

        public static bool TryParse<T>(object param, out T returnVal) where T : struct
        {
            string s = param?.ToString();
            returnVal = default;
            if (s == null)
            {
                return false;
            }

            // A number counts only when a member is defined with it, so "99" fails here where
            // Parse would accept it.
            if (int.TryParse(s, out int val))
            {
                if (Enum.IsDefined(typeof(T), val))
                {
                    returnVal = (T) Enum.ToObject(typeof(T), val);
                    return true;
                }
            }
            else
            {
                if (Enum.TryParse(s, true, out T parsed))
                {
                    returnVal = parsed;
                    return true;
                }
            }

            return false;
        }
    }
}
