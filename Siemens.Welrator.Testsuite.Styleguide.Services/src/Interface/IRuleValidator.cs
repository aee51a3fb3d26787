using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// Interface for rule validator
    /// </summary>
    internal interface IRuleValidator
    {
        /// <summary>
        /// Method Used for the process of validation
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns></returns>
        ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes);
    }
}
