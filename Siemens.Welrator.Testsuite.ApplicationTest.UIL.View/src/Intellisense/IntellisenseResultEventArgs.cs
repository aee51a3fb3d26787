using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Carries the picked suggestion to the SolutionSelected handlers.
    /// </summary>
    internal class IntellisenseResultEventArgs : EventArgs
    {
        public IntellisenseResultEventArgs(IAutoCompleteSolution solution)
        {
            Solution = solution;
        }

        public IAutoCompleteSolution Solution { get; }
    }
}
