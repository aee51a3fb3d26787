using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>
    /// Outcome of one assert statement in a step, held as strings for feedback messages.
    /// ExpectedValue is an array so several expected values fit. Being a struct, a copy read from a
    /// list does not change the stored entry.
    /// </summary>
    internal struct AssertResult
    {
        /// <summary>
        /// LocationNavigator to navigate to assert statement in step
        /// </summary>
        internal ILocationNavigator LocationNavigator;

        /// <summary>
        /// Holds the comparison evaluated string value.
        ///     1) Plc value which is updated instantly as part of method handling, 
        ///     2) TimeOutValue defined as part of assert statement optionally in step
        /// </summary>
        internal string ActualValue;

        /// <summary>
        /// Expected value defined as part of step
        /// </summary>
        internal string[] ExpectedValue;

        /// <summary>
        /// Plc member name as defined in assert statement in step
        /// </summary>
        internal string PlcMemberName;

        /// <summary>
        /// MessageId used for build feedback message
        /// </summary>
        internal string FeedbackMessageId;

        /// <summary>
        /// Comparison operator as expected from assert statement.
        /// </summary>
        internal AssertTypes AssertType;

        /// <summary>
        /// Status of assert, whether the comparison is success or failure
        /// </summary>
        internal AssertStatus AssertStatus;
    }
}
