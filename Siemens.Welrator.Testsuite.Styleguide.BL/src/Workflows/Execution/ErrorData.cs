using System.Collections.Generic;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.Execution
{
    /// <summary>
    /// Structure to hold the error information.
    /// </summary>
    internal struct ErrorData
    {
        /// <summary>
        /// Attributes of the rule that produced the error.
        /// </summary>
        internal IDictionary<string, object> RuleAttributes;

        /// <summary>
        /// Scope of the audit.
        /// </summary>
        internal string ObjectSelector;

        /// <summary>
        /// Property of the audit which has produced the error.
        /// </summary>
        internal string Property;
    }
}
