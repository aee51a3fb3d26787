namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel
{
    using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;

    /// <summary>
    /// The outcome of one test step: whether all its asserts passed and, for a step that ran until a condition, the
    /// condition, how it ended and the member's value at the end.
    /// </summary>
    public class StepExecutionResult
    {
        public StepExecutionResult(bool allAssertPassed, RunConditionalParams runParams, ConditionalExecutionStatus conditionalExecStatus)
        {
            this.AllAssertPassed = allAssertPassed;
            this.RunParams = runParams;
            this.ConditionalExecStatus = conditionalExecStatus;
        }

        public bool AllAssertPassed { get; set; }

        public RunConditionalParams RunParams { get; }

        public ConditionalExecutionStatus ConditionalExecStatus { get; }

        public object ActualValue { get; set; }
    }
}
