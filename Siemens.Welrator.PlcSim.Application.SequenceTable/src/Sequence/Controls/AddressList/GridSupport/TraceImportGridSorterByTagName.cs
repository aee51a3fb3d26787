/*
 * Orders trace rows by tag name for the grid, either ascending or descending, with the direction
 * fixed at construction.
 */
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;

using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    class TraceImportGridSorterByTagName: IBrowsingSorter, IComparer
    {
        private readonly SortDirection SortDirection;


        /**************************************
         **        Public Methods
         **************************************/

        public TraceImportGridSorterByTagName(SortDirection sortDirection)
        {
            SortDirection = sortDirection;
        }

        
        public IBrowsingSorter Clone()
        {
            return new TraceImportGridSorterByTagName(SortDirection);
        }

        public SortOrder[] GetSortOrders()
        {
            // Reports a single sort order on Name with the fixed direction.
            return new[]
            {
                 new SortOrder("Name", SortDirection),
            };
        }

        
        public int Compare(object x, object y)
        {
            var itemOne = x as TraceItem;
            var itemTwo = y as TraceItem;

            var direction = SortDirection == SortDirection.Ascending ? 1 : -1;
            // Objects that are not TraceItems compare as null, and CompareOrdinal puts null before
            // any string. Example: the names "A" and "B" give a negative result, which becomes
            // positive when descending.
            var comparingResult = string.CompareOrdinal(itemOne == null ? null : itemOne.Name, itemTwo == null ? null : itemTwo.Name);
            return comparingResult * direction;
        }
    }
}
