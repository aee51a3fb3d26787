/*
 * Maps a sort column name to a sorter when the grid asks for one. "Address" gives an address
 * sorter and "Name" gives a tag name sorter, each with the requested direction.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    internal class TraceImportGridSorter : ISortingSupport
    {
        /// <summary>
        ///     Creates the browsing sorter.
        /// </summary>
        /// <param name="columnSupport">The column support.</param>
        /// <param name="sortColumn">The sort column.</param>
        /// <param name="sortDirection">The sort direction.</param>
        public IBrowsingSorter CreateBrowsingSorter(IColumnSupport columnSupport, string sortColumn,
            SortDirection sortDirection)
        {
            switch (sortColumn)
            {
                case "Address":
                {
                    return new TraceImportGridSorterByAddress(sortDirection);
                }

                case "Name":
                {
                    return new TraceImportGridSorterByTagName(sortDirection);
                }
            }
            // Any other column name, including null, yields null, so no sorter is created for that
            // column.
            return null;
        }
    }
}
