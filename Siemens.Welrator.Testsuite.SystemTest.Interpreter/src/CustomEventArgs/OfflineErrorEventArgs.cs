namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs
{
    using Siemens.Welrator.Testsuite.Common.NodeCreator;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Carries offline check failures. Neither argument is checked, so TestDefinitionError may be
    /// null.
    /// </summary>
    [CLSCompliant(false)]
    public class OfflineErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets TestDefinitionErrors.
        /// </summary>
        public IList<ErrorMessage> TestDefinitionError { get; private set; }

        /// <summary>
        /// Gets ScopeError.
        /// </summary>
        public string ScopeError { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflineErrorEventArgs"/> class.
        /// </summary>
        /// <param name="testDefinitionError">testDefinitionError</param>
        /// <param name="scopeError">scopeError</param>
        public OfflineErrorEventArgs(IList<ErrorMessage> testDefinitionError, string scopeError = "")
        {
            TestDefinitionError = testDefinitionError;
            // ScopeError is an empty string when the caller omits it.
            ScopeError = scopeError;
        }
    }
}
