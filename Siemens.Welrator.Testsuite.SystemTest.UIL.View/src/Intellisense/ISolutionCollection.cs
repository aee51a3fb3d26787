using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Provides the directly available set of solutions within a solution cluster.
    /// </summary>
    internal interface ISolutionCollection : IEnumerable<ISolution>
    {
        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">zero based index</param>
        /// <returns>Solution or null, if the passed index was not found.</returns>
        ISolution this[int index] { get; }

        /// <summary>
        /// Frees all resources of this object
        /// </summary>
        void FreeResources();
    }
}
