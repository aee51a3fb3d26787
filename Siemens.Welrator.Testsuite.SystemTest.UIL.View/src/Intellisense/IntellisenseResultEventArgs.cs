/*
 * Event data that carries the completion entry chosen in the popup; the wrapper raises it through
 * SolutionSelected.
 */
#region using declarations

using System;
using Siemens.Automation.Basics.DataBinding;
#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal class IntellisenseResultEventArgs : EventArgs
    {
        public IAutoCompleteSolution Solution { get; private set; }

        public IntellisenseResultEventArgs(IAutoCompleteSolution solution)
        {
            Solution = solution;
        }
    }
}
