using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Interface of the solution contributor. Solution contributor represents a single entry in the intellisense list
    /// </summary>
    internal interface ISolutionContributor : IEnumerable<ISolution>
    {
        /// <summary>
        /// The set of solutions within a solution cluster. Directly available.
        /// </summary>
        ISolutionCollection Solutions { get; }

        /// <summary>
        /// Gets a value that determines whether a request was successful.
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// Load the list containing intellisense to display
        /// </summary>
        /// <param name="context">Contains all the necessary information for the intellisense wrapper in order to be able
        ///  to determine the solution provider and its task. Must not be null.</param>
        /// <param name="text">The current text to filter the solutions. May be null or empty.</param>
        void Filter(AutoCompletionOptions context, string text);

        /// <summary>
        /// Frees all resources of this object
        /// </summary>
        void FreeResources();
    }
}
