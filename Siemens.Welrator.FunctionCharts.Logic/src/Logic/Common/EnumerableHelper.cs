using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Provides helper methods for generic for use-cases that are unsppported by Linq.
    /// </summary>
    public static class EnumerableHelper
    {
        /// <summary>
        /// Determines the pairwise difference between elements of two dictionaries and provides an enumerator for the result.
        /// </summary>
        /// <param name="dictionary1">A dictionary with the same key type as <paramref name="dictionary2"/>.</param>
        /// <param name="dictionary2">A dictionary with the same key type as <paramref name="dictionary1"/>.</param>
        /// <returns>An enumerable yielding tuples in the form of (value1, value2, key). If one of the
        /// dictionaries does not contain a certain key from the other dictionary, its value will be
        /// <c>default(TValue)</c>.</returns>
        public static IEnumerable<Tuple<TValue, TValue, TKey>> Differences<TKey, TValue>(IDictionary<TKey, TValue> dictionary1, IDictionary<TKey, TValue> dictionary2)
            where TValue : class
        {
            // A null dictionary counts as empty. The body runs lazily, only when the result is
            // enumerated, and reads both dictionaries at that time.
            if (dictionary1 != null)
            {
                foreach (var item1 in dictionary1)
                {
                    TValue value2 = default(TValue);

                    // A key missing from dictionary2 yields (value1, null, key), so a null value
                    // in dictionary1 whose key is absent gives (null, null, key). Values are
                    // compared with object.Equals, so two nulls match. Keys present on both sides
                    // with equal values yield nothing.
                    if (dictionary2 == null || !dictionary2.TryGetValue(item1.Key, out value2) || !object.Equals(item1.Value, value2))
                    {
                        yield return new Tuple<TValue, TValue, TKey>(item1.Value, value2, item1.Key);
                    }
                }
            }

            if (dictionary2 != null)
            {
                foreach (var item2 in dictionary2)
                {
                    // Keys found only in dictionary2 yield (null, value2, key). Keys present in
                    // both dictionaries were already handled by the first loop.
                    if (dictionary1 == null || !dictionary1.ContainsKey(item2.Key))
                    {
                        yield return new Tuple<TValue, TValue, TKey>(default(TValue), item2.Value, item2.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Constructs an <see cref="IEnumerable{T}"/> that contains the pair-wise combination of keys and values.
        /// </summary>
        /// <typeparam name="TKey">The type of the <paramref name="keys"/> enumerable.</typeparam>
        /// <typeparam name="TValue">The type of the <paramref name="values"/> enumerable.</typeparam>
        /// <param name="keys">The enumerable with the keys in the resulting <seealso cref="IEnumerable{KeyValuePair{TKey,TValue}}"/>.</param>
        /// <param name="values">The enumerable with the values in the resulting <seealso cref="IEnumerable{KeyValuePair{TKey,TValue}}"/>.</param>
        /// <returns>An enumerable containing the pairwise combinations of the two enumerables.</returns>
        public static IEnumerable<KeyValuePair<TKey, TValue>> Pair<TKey, TValue>(this IEnumerable<TKey> keys, IEnumerable<TValue> values)
        {
            // Pairs up to the length of the longer sequence and fills the shorter side with
            // defaults; a null sequence counts as empty. Example: keys a, b, c with the int values
            // 1 yield (a, 1), (b, 0), (c, 0). Both enumerators are disposed when enumeration ends
            // or stops early.
            using (var keyEnumerator = (keys ?? Enumerable.Empty<TKey>()).GetEnumerator())
            using (var valueEnumerator = (values ?? Enumerable.Empty<TValue>()).GetEnumerator())
            {
                bool haveKey = keyEnumerator.MoveNext();
                bool haveValue = valueEnumerator.MoveNext();
                while (haveKey || haveValue)
                {
                    yield return new KeyValuePair<TKey, TValue>(
                        haveKey ? keyEnumerator.Current : default(TKey),
                        haveValue ? valueEnumerator.Current : default(TValue));
                    haveKey = keyEnumerator.MoveNext();
                    haveValue = valueEnumerator.MoveNext();
                }
            }
        }
    }
}
