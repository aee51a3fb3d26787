/*
 * Orders intellisense solutions: null solutions first, then by SortPosition, then by SortName
 * through a culture-aware natural-order string comparer, with null names again first. One lazily
 * created instance is shared through Instance; in this document MergeSolutionCollection uses it to
 * pick the next solution among its collections' heads.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System.Collections.Generic;
    using System.Globalization;
    using Siemens.Automation.Basics.Collections;

    /// <summary>
    /// handels the sorting of the intellisense solutions 
    /// </summary>
    internal class NaturalOrderSolutionComparer : IComparer<ISolution>
    {
        /// <summary>
        /// Created once, with the culture current when the type is initialized; later culture
        /// changes do not affect it.
        /// </summary>
        private static readonly IComparer<string> s_NaturalStringComparer =
          new NaturalOrderStringComparer(CultureInfo.CurrentCulture);

        private static NaturalOrderSolutionComparer s_Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="NaturalOrderSolutionComparer"/> class.
        /// </summary>
        private NaturalOrderSolutionComparer()
        {
        }

        /// <summary>
        /// Gets the comparer instance.
        /// </summary>
        /// <value>The comparer instance.</value>
        public static NaturalOrderSolutionComparer Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (s_Instance == null)
                {
                    s_Instance = new NaturalOrderSolutionComparer();
                }

                return s_Instance;
            }
        }

        #region IComparer<ISolution> Members

        /// <summary>
        /// Compares two solutions.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public int Compare(ISolution x, ISolution y)
        {
            // Null solutions sort before non-null ones, and two nulls count as equal.
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Position decides before any name is read, so a lower SortPosition wins whatever the
            // names are.
            if (x.SortPosition < y.SortPosition)
            {
                return -1;
            }

            if (x.SortPosition > y.SortPosition)
            {
                return 1;
            }

            // Each SortName is read once into a local for the null checks and the final
            // comparison.
            var xSortName = x.SortName;
            var ySortName = y.SortName;

            if (xSortName == null && ySortName == null)
            {
                return 0;
            }

            if (xSortName == null)
            {
                return -1;
            }

            if (ySortName == null)
            {
                return 1;
            }

            // Only reached when both positions are equal and both names are non-null.
            return s_NaturalStringComparer.Compare(xSortName, ySortName);
        }
        #endregion
    }
}
