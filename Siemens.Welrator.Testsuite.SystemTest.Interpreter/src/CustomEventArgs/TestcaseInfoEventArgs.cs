namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs
{
    using Siemens.Automation.Basics.Browsing;
    using System;
    /// <summary>
    /// Event Argument holder for Testcase.
    /// </summary>
    public class TestcaseInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Testcase.
        /// </summary>
        public IBrowsable Testcase { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestcaseInfoEventArgs"/> class.
        /// </summary>
        /// <param name="testcase">testcase</param>
        public TestcaseInfoEventArgs(IBrowsable testcase)
        {
            // Stored without a null check, so Testcase can be null.
            Testcase = testcase;
        }
    }
}
