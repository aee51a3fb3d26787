/*
 * Orders sequence rows by time for sorting. When both rows have an empty InvalidTime, their Time
 * values are compared; otherwise the InvalidTime strings decide, and that path ignores
 * SortDirection.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Sorters
{
    public class TimeComparer : IComparer<ISequenceRow>, IComparer<string>, IComparer<int>
    {
        public TimeComparer(SortDirection sortDirection = SortDirection.Ascending)
        {
            SortDirection = sortDirection;
        }

        public SortDirection SortDirection { get; }

        public int Compare(ISequenceRow x, ISequenceRow y)
        {
            return string.IsNullOrEmpty(x.InvalidTime) && string.IsNullOrEmpty(y.InvalidTime) ? Compare(x.Time, y.Time) : CompareInvalidTime(x.InvalidTime, y.InvalidTime);
        }

        public int Compare(string x, string y)
        {
            // If either string does not parse as an integer, the result is 1, so x goes after y.
            // For example, "5" against "abc" gives 1.
            return int.TryParse(x, out var ix) && int.TryParse(y, out var iy) ? Compare(ix, iy) : 1;
        }

        // time is sorted ascending, descending reverses the result
        public int Compare(int x, int y)
        {
            if (x < y)
            {
                return SortDirection == SortDirection.Ascending ? -1 : 1;
            }

            if (x > y)
            {
                return SortDirection == SortDirection.Ascending ? 1 : -1;
            }

            return 0;
        }

        private int CompareInvalidTime(string x, string y)
        {
            // An empty InvalidTime sorts before a non-empty one. Two non-empty values fall back to
            // culture-sensitive string.Compare.
            if (string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(y))
            {
                return -1;
            }

            if (!string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y))
            {
                return 1;
            }

            return string.Compare(x, y);
        }
    }
}
