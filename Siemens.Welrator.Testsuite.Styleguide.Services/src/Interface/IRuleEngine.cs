using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// The rule engine the styleguide workflows (017) check and run rules with.
    /// </summary>
    public interface IRuleEngine
    {
        /// <summary>Checks a rule's attributes; on import the missing ones are filled in.</summary>
        ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes, bool isImport = false);

        /// <summary>Runs a valid rule on the target data in its attributes.</summary>
        ExecutionErrorCode ExecuteRule(IDictionary<string, object> ruleAttributes);
    }
}
