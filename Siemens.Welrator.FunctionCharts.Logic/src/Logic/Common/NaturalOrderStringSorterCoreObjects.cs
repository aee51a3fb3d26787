/*
 * Orders key/core-object pairs by their string key and passes non-null keys to a
 * NaturalOrderStringComparer built for the invariant culture. In ascending order, null keys sort
 * after all non-null keys, and two null keys compare as equal.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Sorting strings that are based on a string in "natural order" (numbers count).
    /// </summary>
    /// <remarks>
    /// Used as sorter-callback with sorting-method as described in P1467
    /// </remarks>
    public class NaturalOrderStringSorterCoreObjects : IComparer<KeyValuePair<string, ICoreObject>>
    {
        private SortDirection m_SortDirection;
        public NaturalOrderStringSorterCoreObjects(SortDirection sortDirection)
        {
            m_SortDirection = sortDirection;
        }

        private NaturalOrderStringComparer m_Comparer = new NaturalOrderStringComparer(System.Globalization.CultureInfo.InvariantCulture);

        public int Compare(KeyValuePair<string, ICoreObject> x, KeyValuePair<string, ICoreObject> y)
        {
            int result = 0;
            // With x null and y "B", result becomes 1 and the y check leaves it alone, so x sorts
            // last. With only y null, the result is -1.
            if (x.Key == null)
            {
                if (y.Key == null)
                    return 0;
                else
                    result = 1;
            }
            if (y.Key == null)
                result = -1;
            if (result == 0)
                result = m_Comparer.Compare(x.Key, y.Key);
            // Descending order negates every result, including where nulls go, so null keys then
            // come first.
            if (m_SortDirection == SortDirection.Descending)
                result = -result;
            return result;
        }
    }
}
