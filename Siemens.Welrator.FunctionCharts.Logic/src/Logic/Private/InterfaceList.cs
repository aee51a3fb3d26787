using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// A (read-only) list which generically exposes a different element type than the original list type.
    /// </summary>
    /// <typeparam name="TInternal">The internal (original) type.</typeparam>
    /// <typeparam name="TPublic">The public (exposed) type.</typeparam>
    [DebuggerDisplay("Count = {Count}")]
    internal sealed class InterfaceList<TInternal, TPublic> : IList<TPublic>
        where TInternal : class, TPublic
        where TPublic : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceList{TInternal, TPublic}"/> class.
        /// </summary>
        /// <param name="original">The original list.</param>
        public InterfaceList(List<TInternal> original)
        {
            // The list is kept by reference, not copied, so later changes to Original show through
            // this view.
            Original = original;
        }

        /// <summary>
        /// Gets the original list.
        /// </summary>
        public List<TInternal> Original { get; }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public TPublic this[int index]
        {
            // Reading needs no cast because TInternal derives from TPublic. Writing always throws,
            // which matches IsReadOnly.
            get { return Original[index]; }
            set { throw Tools.NewCollectionReadOnlyException(); }
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count => Original.Count;

        /// <summary>
        /// Gets a value indicating whether this collection is read-only.
        /// </summary>
        public bool IsReadOnly => true;

        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(TPublic item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        public void Clear()
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        /// <summary>
        /// Determines whether an item is contained.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>A value indicating whether the item is contained.</returns>
        public bool Contains(TPublic item)
        {
            // An item that is not a TInternal becomes null through 'as'. The result then only
            // tells whether the original holds a null entry.
            return Original.Contains(item as TInternal);
        }

        /// <summary>
        /// Copies this collection into the specified array. 
        /// </summary>
        /// <param name="array">The array to copy into.</param>
        /// <param name="arrayIndex">The start index within the target array.</param>
        public void CopyTo(TPublic[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            // Both bounds are checked up front, so the array is left untouched on failure. For
            // example, length 5, index 3 and 3 items give 6 > 5, which throws.
            if (arrayIndex < 0 || (arrayIndex + Original.Count) > array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            for (int index = 0; index < Original.Count; index++)
            {
                array[arrayIndex + index] = Original[index];
            }
        }

        /// <summary>
        /// Gets an enumerator which enumerates over this collection.
        /// </summary>
        public IEnumerator<TPublic> GetEnumerator()
        {
            // The class constraints make the covariant conversion from IEnumerator<TInternal>
            // legal. Changing Original while enumerating makes the enumerator throw.
            return Original.GetEnumerator();
        }

        /// <summary>
        /// Gets the position of the specified item within this collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The position or -1.</returns>
        public int IndexOf(TPublic item)
        {
            // A foreign TPublic implementation is mapped to null, the same as in Contains.
            return Original.IndexOf(item as TInternal);
        }

        /// <summary>
        /// Inserts an item into this collection.
        /// </summary>
        /// <param name="index">The position of the new item.</param>
        /// <param name="item">The item.</param>
        public void Insert(int index, TPublic item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        /// <summary>
        /// Removes the specified item from this collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>A value indicating whether the item has been found.</returns>
        public bool Remove(TPublic item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        /// <summary>
        /// Removes the item at the specified position.
        /// </summary>
        /// <param name="index">The item's position.</param>
        public void RemoveAt(int index)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        /// <summary>
        /// Gets an enumerator which enumerates over this collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Original.GetEnumerator();
        }
    }
}
