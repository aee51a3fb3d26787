using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.PlatformEntity
{
    using System.Collections.Generic;

    /// <summary>
    /// Event data describing a modified collection of testcase browsables.
    /// </summary>
    public class CollectionModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the testcase browsables.
        /// </summary>
        /// <value>The testcase browsables.</value>
        public List<IBrowsable> TestcaseBrowsables { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is single selection.
        /// </summary>
        /// <value><c>true</c> if this instance is single selection; otherwise, <c>false</c>.</value>
        public bool IsSingleSelection { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionModifiedEventArgs"/> class.
        /// </summary>
        /// <param name="testcaseBrowsables">The testcase browsables.</param>
        /// <param name="singleSelection">if set to <c>true</c> [single selection].</param>
        /// <exception cref="System.ArgumentNullException">testcaseBrowsables</exception>
        public CollectionModifiedEventArgs(List<IBrowsable> testcaseBrowsables, bool singleSelection)
        {
            // A null list is rejected here so subscribers can read TestcaseBrowsables without a
            // null check. An empty list is still accepted.
            if (testcaseBrowsables == null)
            {
                throw new ArgumentNullException(nameof(testcaseBrowsables));
            }

            // The caller's list reference is stored without copying. Changes made later by the
            // raiser or any subscriber are therefore seen by every holder of these event args.
            TestcaseBrowsables = testcaseBrowsables;
            IsSingleSelection = singleSelection;
        }
    }
}
