using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    /// <summary>
    /// A <c>BrowsableCollection</c> implementation that fixes one element with type <typeparamref name="T"/> 
    /// to be always the last element of the collection. It does this by hiding it as long as maxRows are there, 
    /// and adding it to the tail otherwise.
    /// </summary>
    /// <typeparam name="T">Type of the empty row element.</typeparam>
    public class LastEmptyRowCollection<T> : StandardBrowsableCollection where T : IBrowsable
    {
        /// <summary>
        /// Gets the max number of non-empty rows allowed.
        /// </summary>
        private readonly int MaxRows;

        /// <summary>
        /// Initializes a new instance of the <see cref="LastEmptyRowCollection{T}"/> class.
        /// </summary>
        /// <param name="emptyRow">the empty row element that should be handled.</param>
        /// <param name="maxRows">The max number of rows that this collection can contain.</param>
        public LastEmptyRowCollection(T emptyRow, int maxRows = int.MaxValue)
        {
            EmptyRow = emptyRow;
            MaxRows = maxRows;
            // Added through the base, so the empty row is present from the start regardless of
            // MaxRows.
            base.Add(EmptyRow);
        }

        /// <summary>
        /// Gets the actual number of non-empty rows in this collection.
        /// </summary>
        private int CountExcludingEmptyRow => this.OfType<IBrowsable>().Count(row => !ReferenceEquals(row, EmptyRow));

        /// <summary>
        /// Gets the empty row element of this collection.
        /// </summary>
        public T EmptyRow { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is full of non-empty rows.
        /// </summary>
        public bool IsFull => CountExcludingEmptyRow >= MaxRows;

        /// <summary>
        /// Adds an item to the collection. The empty row will always be the last element.
        /// </summary>
        public override void Add(IBrowsable obj)
        {
            // While the empty row sits last, the non-empty count is its index. With A, B, Empty
            // the count is 2, so X lands as A, B, X, Empty.
            Insert(CountExcludingEmptyRow, obj);
        }
        
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <remarks>
        /// If the collection is already full, the insertion does not take effect.
        /// </remarks>
        public override void Insert(int index, IBrowsable obj)
        {
            if (IsFull)
            {
                return;
            }

            // index must not exceed the non-empty count, or the item would land after the empty
            // row.
            base.Insert(index, obj);

            // Reaching MaxRows hides the empty row. The overridden Remove keeps it out because the
            // collection is then full.
            if (IsFull && Contains(EmptyRow))
            {
                Remove(EmptyRow);
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        public override bool Remove(IBrowsable obj)
        {
            bool result = base.Remove(obj);
            if (!IsFull && !Contains(EmptyRow))
            {
                // Once below MaxRows again, the empty row comes back, always at the end.
                base.Add(EmptyRow);
            }

            return result;
        }
    }
}
