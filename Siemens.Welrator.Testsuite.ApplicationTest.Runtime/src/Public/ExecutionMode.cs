using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public
{
    /// <summary>
    /// Struct to store the execution mode and parameters for controlling.
    /// </summary>
    public struct ExecutionMode
    {
        /// <summary>
        /// Gets or sets the execution mode.
        /// </summary>
        public RunMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the parameter value. A mode-specific parameter like a number.
        /// </summary>
        public string Value { get; set; }
    }
}
