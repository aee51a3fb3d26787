namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.data
{
    using System;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Assertion entry among a step's statement results; several expected values can be held
    /// against the single actual value.
    /// </summary>
    [CLSCompliant(false)]
    public class AssertStatementResult : BaseStatementResult
    {
        /// <summary>
        /// Gets or sets Expected Value.
        /// </summary>
        public string[] ExpectedValue { get; set; }

        /// <summary>
        /// Gets or sets Actual Value.
        /// </summary>
        public string ActualValue { get; set; }

        /// <summary>
        /// Gets or sets AssertionType.
        /// </summary>
        public AssertTypes AssertionType { get; set; }
    }
}
