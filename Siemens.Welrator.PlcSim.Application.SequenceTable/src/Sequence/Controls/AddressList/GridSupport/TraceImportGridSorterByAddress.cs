using System.Collections;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    /// Orders trace rows by address text using ordinal character codes, not numbers, so "IB10"
    /// sorts before "IB2".
    /// </summary>
    internal class TraceImportGridSorterByAddress : IBrowsingSorter, IComparer
    {
        private readonly SortDirection SortDirection;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TraceImportGridSorterByAddress" /> class.
        /// </summary>
        /// <param name="sortDirection">The sort direction.</param>
        public TraceImportGridSorterByAddress(SortDirection sortDirection)
        {
            SortDirection = sortDirection;
        }

        /// <summary>
        ///     Clones this instance.
        /// </summary>
        public IBrowsingSorter Clone()
        {
            return new TraceImportGridSorterByAddress(SortDirection);
        }

        /// <summary>
        ///     Gets the sort orders.
        /// </summary>
        public SortOrder[] GetSortOrders()
        {
            return new[]
            {new SortOrder("Address", SortDirection)};
        }

        /// <summary>
        ///     Compares the specified item1.
        /// </summary>
        /// <param name="x">The item1.</param>
        /// <param name="y">The item2.</param>
        public int Compare(object x, object y)
        {
            // Objects that are not TraceItem compare as a null address, and CompareOrdinal places
            // null before any string.
            var value1 = x as TraceItem;
            var value2 = y as TraceItem;

            // Descending order negates the ordinal result.
            var dir = SortDirection == SortDirection.Ascending ? 1 : -1;

            return string.CompareOrdinal(value1?.Address, value2?.Address) * dir;
        }
    }
}
