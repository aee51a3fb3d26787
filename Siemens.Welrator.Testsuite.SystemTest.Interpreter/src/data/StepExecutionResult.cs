namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.data
{
    using System;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Collects one step's statement results. StepNode and StepName stay null until the end-step
    /// statement fills them.
    /// </summary>
    [CLSCompliant(false)]
    public class StepExecutionResult
    {
        /// <summary>
        /// Gets or sets StepNode.
        /// </summary>
        public IPLINode StepNode { get; set; }

        /// <summary>
        /// Gets or sets StatementResults.
        /// </summary>
        public IList<BaseStatementResult> StatementResults { get; set; }

        /// <summary>
        /// Gets or sets StepName.
        /// </summary>
        public string StepName { get; set; }

        /// <summary>
        /// Gets or sets StepExecutionStatus.
        /// </summary>
        public StepExecutionStatus StepExecutionStatus { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepExecutionResult"/> class.
        /// </summary>
        public StepExecutionResult()
        {
            StatementResults = new List<BaseStatementResult>();
            // A step starts as OK with no entries; the assignment interpreter only ever sets it to
            // Fail, never back.
            StepExecutionStatus = StepExecutionStatus.OK;
        }
    }
}
