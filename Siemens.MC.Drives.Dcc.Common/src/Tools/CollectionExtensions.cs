using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public static class  CollectionExtensions
    {
        /// <summary>
        /// A null destination throws and a null collection adds nothing. A duplicate key throws
        /// from Add, and pairs added before it stay in the dictionary.
        /// </summary>
        public static void AddAllElements<TKey, TValue> (this IDictionary<TKey, TValue> destination, IEnumerable<KeyValuePair<TKey, TValue>> collection)
        {
            if (destination == null)
            {
                throw new ArgumentException("Destination null","destination");
            }
            if (collection == null)
            {
                return;
            }
            foreach (KeyValuePair<TKey, TValue> pair in collection)
            {
                destination.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Gets the first item of the collection and detects whether there are more or less elements in the underlying collection.
        /// </summary>
        /// <typeparam name="T">The type of the collection.</typeparam>
        /// <param name="input">The collection to work with.</param>
        /// <param name="output">The first element, if the function returns <c>true</c>.</param>
        /// <returns><c>true</c> if and only if the input has exactly one element, returning that element as output.</returns>
        /// <remarks>The underlying enumerator only enumerates up to two elements to detect whether the collection contains only one element.</remarks>
        public static bool TryGetOnlyElement<T>(this IEnumerable<T> input, out T output)
        {
            if (input == null)
            {
                output = default(T);
                return false;
            }

            // Calls MoveNext at most twice, so long or endless sequences are fine. For example,
            // [7] gives true and 7, while [] and [7, 8] give false.
            using (IEnumerator<T> enumerator = input.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    output = enumerator.Current;
                    if (!enumerator.MoveNext())
                    {
                        return true;
                    }
                }
                output = default(T);
                return false;
            }
        }

        /// <summary>
        /// Reads at most count + 1 elements. For example, count 2 over five elements reads three
        /// and returns false. A negative count always gives false.
        /// </summary>
        public static bool CountEquals<T>(this IEnumerable<T> input, int count)
        {
            ArgumentForSQ.VerifyNotNull(input, "input");
            // enumerate up to count, not just count, but one more, to detect whether the count matches 'count'.
            return input.Take(count + 1).Count() == count;
        }

        /// <summary>
        /// Zero-based. A negative index or one past the end gives false with default(T). For
        /// example, index 2 on [a, b, c] gives c.
        /// </summary>
        public static bool TryGetElementAt<T> (this IEnumerable<T> input, int index, out T output)
        {
            IEnumerator<T> enumerator = input?.GetEnumerator();
            if (enumerator != null)
            {
                for (int i = 0; i <= index && enumerator.MoveNext(); ++i)
                {
                    if (i == index)
                    {
                        output = enumerator.Current;
                        return true;
                    }
                }
            }
            output = default(T);
            return false;
        }

        /// <summary>
        /// Because of &gt;=, ties go to the later item and a value of 0 still selects an item. For
        /// example, values 3, 5, 5 return the second 5 item. Empty input gives default(T).
        /// </summary>
        public static T WhereMax<T>(this IEnumerable<T> input, Func<T, uint> evaluator)
        {
            ArgumentForSQ.VerifyNotNull(input, "input");
            uint max = 0;
            T targetItem = default(T);
            foreach (T item in input)
            {
                uint itemValue = evaluator(item);
                if (itemValue >= max)
                {
                    max = itemValue;
                    targetItem = item;
                }
            }
            return targetItem;
        }

        /// <summary>
        /// Calls the two-selector Enumerable overload, so this does not recurse. Duplicate keys
        /// throw ArgumentException.
        /// </summary>
        public static IDictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> kvps)
        {
            return kvps.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Splits the input in one pass, keeping input order in both lists, and calls predicate
        /// exactly once per item.
        /// </summary>
        public static IList<T> Where<T>(this IEnumerable<T> input, Func<T, bool> predicate, out IList<T> nonMatchingClass)
        {
            ArgumentForSQ.VerifyNotNull(input, "input");
            IList<T> matching = new List<T>();
            nonMatchingClass = new List<T>();
            foreach (T o in input)
            {
                if (predicate(o))
                {
                    matching.Add(o);
                }
                else
                {
                    nonMatchingClass.Add(o);
                }
            }
            return matching;
        }

        /// <summary>
        /// Given a dictionary of type TValueLoose and a key.
        /// Try to cast the value to a TValueExpected and return whether it was successful.
        /// </summary>
        /// <typeparam name="TValueExpected">The expected type, db entity usually.</typeparam>
        /// <typeparam name="TKey">The Key type of the dictionary</typeparam>
        /// <typeparam name="TValueLoose">The type of the dictionary at dar ad kwargs are stored as object</typeparam>
        /// <param name="looselyTypedDictionary">The dictionary with a loosely typed value type, kwargs are stored as dictionary dar object.</param>
        /// <param name="key">The dictionary key</param>
        /// <param name="foundValue"></param>
        /// <returns></returns>
        public static bool TryGetValueAs<TValueExpected, TKey, TValueLoose> ( this IDictionary<TKey, TValueLoose> looselyTypedDictionary, TKey key, out TValueExpected foundValue) where TValueExpected : TValueLoose {
            // False both when the key is missing and when the stored value is null or of another
            // type.
            ArgumentForSQ.VerifyNotNull(looselyTypedDictionary, "looselyTypedDictionary");
            TValueLoose tmp;
            if (looselyTypedDictionary.TryGetValue(key, out tmp) && tmp is TValueExpected)
            {
                var res = (TValueExpected)tmp;
                foundValue = res;
                return true;
            }
            foundValue = default(TValueExpected);
            return false;
        }
    }
}
