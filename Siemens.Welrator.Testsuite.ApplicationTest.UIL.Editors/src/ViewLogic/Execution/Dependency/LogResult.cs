using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>
    /// Groups the assert results of one step. AssertResults is a list reference, so a default
    /// instance holds null.
    /// </summary>
    internal struct LogResult
    {
        /// <summary>
        /// StepName as in step header line
        /// </summary>
        internal string StepName;

        /// <summary>
        /// LineNumber of stepname as in step header line
        /// </summary>
        internal int StepLineNumber;
        
        /// <summary>
        /// Assert result list of particular step
        /// </summary>
        internal List<AssertResult> AssertResults;
    }
}
