using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Interface of all  <see cref="IAutoCompleteSolution"/>
    /// </summary>
    internal interface ISolution : IAutoCompleteSolution
    {
        /// <summary>
        /// Value that determines position in the autocompletion list
        /// </summary>
        string SortName { get; }

        /// <summary>
        /// The complete inserted text
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Sorting position of the solution if multiple entries qualify for position 1 and 0
        /// </summary>
        SortPosition SortPosition { get; }

        /// <summary>
        /// Determines wether the passed input matches this solution
        /// </summary>
        /// <param name="input">Expected start of the actual item, including all additional spaces in front and behind
        /// parameters and function names</param>
        /// <returns>true if the passed input matches this solution</returns>
        bool Matches(string input);
    }
}
