namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.data
{
    using System;
    using System.Runtime.CompilerServices;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// Standalone assertion outcome, not derived from BaseStatementResult. Its node is named
    /// AssertNode, it carries an error message rather than a code, and its status uses
    /// StepExecutionStatus rather than StatementExecutionStatus.
    /// </summary>
    [CLSCompliant(false)]
    public class AssertResult
    {
        /// <summary>
        /// Gets or sets MemberName.
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Gets or sets ExpectedValue.
        /// </summary>
        public string[] ExpectedValue { get; set; }

        /// <summary>
        /// Gets or sets ActualValue.
        /// </summary>
        public string ActualValue { get; set; }

        /// <summary>
        /// Gets or sets AssertNode.
        /// </summary>
        public IPLINode AssertNode { get; set; }

        /// <summary>
        /// Gets or sets AssertionType.
        /// </summary>
        public AssertTypes AssertionType { get; set; }

        /// <summary>
        /// Gets or sets AssertionStatus.
        /// </summary>
        public StepExecutionStatus AssertionStatus { get; set; }

        /// <summary>
        /// Gets or sets RuntimeErrorMessage.
        /// </summary>
        public string RuntimeErrorMessage { get; set; }
    }
}
