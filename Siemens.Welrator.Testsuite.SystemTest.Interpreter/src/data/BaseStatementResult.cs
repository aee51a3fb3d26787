namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.data
{
    using System;
    using System.Runtime.CompilerServices;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// Common shape of the entries in StepExecutionResult.StatementResults. For assignment entries,
    /// RuntimeErrorCode is the ErrorCode of the caught runtime exception.
    /// </summary>
    [CLSCompliant(false)]
    public class BaseStatementResult
    {
        /// <summary>
        /// Gets or sets MemberName.
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Gets or sets Node.
        /// </summary>
        public IPLINode Node { get; set; }

        /// <summary>
        /// Gets or sets StatementExecutionStatus.
        /// </summary>
        public StatementExecutionStatus StatementExecutionStatus { get; set; }

        /// <summary>
        /// Gets or sets RuntimeErrorCode.
        /// </summary>
        public string RuntimeErrorCode { get; set; }
    }
}
