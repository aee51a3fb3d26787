using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// Interface for validation Engine
    /// </summary>
    public interface IValidationEngine
    {
        /// <summary>
        /// Mthod used for the process of validation of rule attributes 
        /// </summary>
        /// <param name="ruleAttributes"></param>
        /// <returns>Object containing the valid and missing attributes</returns>
        ValidationResult ValidateRule(IDictionary<string, object> ruleAttributes, bool injectMissingInfo = false);
    }
}
