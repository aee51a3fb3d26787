namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs
{
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
    using System;
    using System.Runtime.CompilerServices;

    [CLSCompliant(false)]
    public class StepResultEventArgs : EventArgs
    {
        /// <summary>
        /// Gets StepResult.
        /// </summary>
        public StepExecutionResult StepResult { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepResultEventArgs"/> class.
        /// </summary>
        /// <param name="stepResult">stepResult</param>
        public StepResultEventArgs(StepExecutionResult stepResult)
        {
            // Null is rejected. The same result instance is stored, so later changes to it remain
            // visible to handlers.
            StepResult = stepResult ?? throw new ArgumentNullException(nameof(stepResult));
        }
    }
}
