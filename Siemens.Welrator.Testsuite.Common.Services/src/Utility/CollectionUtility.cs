using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.Utility
{
    /// <summary>
    /// IEnumerable extension class.
    /// </summary>
    public static class CollectionUtility
    {
        /// <summary>
        /// Convert IEnumerable to IList object.
        /// </summary>
        /// <typeparam name="TSource"> An IEnumerable Object.</typeparam>
        /// <param name="source">IEnumerable<TSource> object.</param>
        /// <returns>IList<TSource> object.</returns>
        public static IList<TSource> ConvertToList<TSource>(this IEnumerable<TSource> source)
        {
            // Null is rejected up front so the failure names the argument instead of surfacing
            // later.
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }

            return new Automation.Basics.Collections.Generic.PEList<TSource>(source);
        }

        /// <summary>
        /// Extension Method for ICollection
        /// </summary>
        /// <typeparam name="T">Generic Type of ICollection</typeparam>
        /// <param name="collection">List of generic type will be added to collection</param>
        /// <param name="sequence">Items list that has to be added to the ICollection</param>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> sequence)
        {
            if (collection == null)
            {
                throw new System.ArgumentNullException("collection");
            }

            if (sequence == null)
            {
                throw new System.ArgumentNullException("sequence");
            }

            // Items are added one at a time in sequence order. If Add throws partway, the items
            // already added stay in the collection.
            foreach (T item in sequence)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Returns the value of "valueGetter"-function. If the value for the parameter has been set, this value
        /// is simply returned. The valueStore-parameter must be a reference to the memory that holds the backing value (typically
        /// a field.
        /// Example:
        /// <code>
        /// public string Name
        /// {
        ///    get { return CollectionUtility.Get(ref m_Name, delegate{ return m_UnitProxy.Name; }); }
        /// }
        /// </code>
        /// </summary>
        /// <typeparam name="TValue">Type of the value.</typeparam>
        /// <param name="valueStore">Store the fetched value.</param>
        /// <param name="valueGetter">Lambda for fetching the value.</param>
        /// <returns>Returns the fetched value.</returns>
        public static TValue Get<TValue>(ref TValue valueStore, System.Func<TValue> valueGetter)
            where TValue : class
        {
            // A non-null stored value short-circuits, so the getter runs again only while the
            // store is still null. A getter that returns null is called again on every access.
            if (valueStore != null)
            {
                return valueStore;
            }

            // valueGetter is only checked when a fetch is needed, so a null getter goes unnoticed
            // while the store already holds a value.
            if (valueGetter == null)
            {
                throw new System.ArgumentNullException("valueGetter");
            }

            // Assigning through the ref keeps the fetched value in the caller's field for later
            // calls.
            return valueStore = valueGetter();
        }
    }
}
