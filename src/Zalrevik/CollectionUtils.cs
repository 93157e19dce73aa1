/*
 * Static helpers over generic and non-generic collections: an in-place random shuffle, bulk add,
 * conversion to typed arrays through ConvertUtils.ConvertTo, first-match search, element mapping
 * and bracketed string forms. Most methods answer a null collection with null, false, "null" or
 * the type default instead of throwing. Shuffle and the dictionary ToString do not check for null.
 * The IEnumerable ToString is the one ObjectUtils.NullSafeToString uses for any sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

namespace Zalrevik
{
    /// <summary>
    /// Utility methods for Collection
    /// </summary>
    public static class CollectionUtils
    {
        private const int SHUFFLE_THRESHOLD = 5;

        /// <summary>
        /// Shuffle
        /// Algorithm modified from Collections.Shuffle
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="rnd">rnd</param>
        public static void Shuffle(IList list, System.Random rnd = null)
        {
            if (rnd == null) rnd = new System.Random();

            // Walks i down from Count to 2 and swaps slot i-1 with a random index in [0, i), so
            // each slot is settled once. For three items, i=3 swaps slot 2 with Next(3), then i=2
            // swaps slot 1 with Next(2). A list of zero or one item is left as it is.
            for (int i = list.Count; i > 1; i--)
                Swap(list, i - 1, rnd.Next(i));
        }

        private static void Swap(IList list, int i, int j)
        {
            var o = list[i];
            list[i] = list[j];
            list[j] = o;
        }

        /// <summary>
        /// Adds every array element in order. Returns false only when either argument is null, and
        /// true for an empty array.
        /// </summary>
        public static bool AddAll<T, P>(ICollection<P> collection, T[] array) where T : P
        {
            if (collection == null || array == null)
            {
                return false;
            }

            foreach (var t in array)
            {
                collection.Add(t);
            }

            return true;
        }

        /// <summary>
        /// Sizes the array from collection.Count and fills it in enumeration order, passing each
        /// element through ConvertUtils.ConvertTo with T as the target type.
        /// </summary>
        public static T[] ToArray<T>(ICollection<T> collection)
        {
            if (collection == null)
            {
                return null;
            }

            var elementType = typeof(T);

            Array array = Array.CreateInstance(elementType, collection.Count);
            var idx = 0;
            foreach (var o in collection)
            {
                array.SetValue(ConvertUtils.ConvertTo(o, elementType), idx++);
            }

            return (T[]) array;
        }

        /// <summary>
        /// Fills the array the same way as the generic overload, but the element type is chosen at
        /// run time, so the array comes back typed as object.
        /// </summary>
        public static object ToArray(ICollection collection, Type elementType)
        {
            if (collection == null)
            {
                return null;
            }

            Array array = Array.CreateInstance(elementType, collection.Count);
            var idx = 0;
            foreach (var o in collection)
            {
                array.SetValue(ConvertUtils.ConvertTo(o, elementType), idx++);
            }

            return array;
        }

        /// <summary>
        /// Return first element in collection that match Predicate
        /// </summary>
        public static T Find<T>(IEnumerable<T> collection, Predicate<T> predicate)
        {
            if (collection == null)
            {
                return default(T);
            }

            // The predicate is checked only after the null-collection case, so a null collection
            // with a null predicate returns the default without throwing.
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            foreach (var item in collection)
            {
                if (predicate(item))
                {
                    return item;
                }
            }

            return default(T);
        }

        public static IList<O> Collect<I, O>(IEnumerable inputCollection, TransformerFunc<I, O> transformer)
        {
            if (inputCollection == null)
            {
                return null;
            }

            IList<O> outputCollection = new List<O>();
            foreach (var o in inputCollection)
            {
                outputCollection.Add(transformer((I) o));
            }

            return outputCollection;
        }


        /// <summary>
        /// No null check, unlike the IEnumerable overload; each entry is appended as key=value.
        /// </summary>
        public static string ToString(IDictionary o, string delimiter = ",")
        {
            var sb = new StringBuilder();
            sb.Append("[");
            foreach (DictionaryEntry o1 in o)
            {
                // The buffer holds more than "[" only after the first item, so the delimiter goes
                // between items only. For example {a:1,b:2} gives "[a=1,b=2]".
                if (sb.Length > 1)
                {
                    sb.Append(delimiter);
                }

                sb.Append(o1.Key).Append('=').Append(o1.Value);
            }

            sb.Append("]");
            return sb.ToString();
        }

        public static string ToString(IEnumerable o, string delimiter = ",")
        {
            if (o == null)
            {
                return "null";
            }

            var sb = new StringBuilder();
            sb.Append("[");
            foreach (var o1 in o)
            {
                // Uses the same delimiter rule as the dictionary overload. A first element that
                // appends nothing, such as null, leaves the length at 1, so [null, 2] prints as
                // "[2]".
                if (sb.Length > 1)
                {
                    sb.Append(delimiter);
                }

                sb.Append(o1);
            }

            sb.Append("]");
            return sb.ToString();
        }
    }
}
